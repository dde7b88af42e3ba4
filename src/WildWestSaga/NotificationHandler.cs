/*
 * Slides an achievement banner into view whenever the AchievementsManager raises
 * StageChangedEvent, which is subscribed in Awake. The message combines the deed's past title with
 * its stage count. Show fills the text and icon and tweens the panel to y = 0. When that tween
 * completes, Hide waits CLOSE_DELAY seconds and tweens it back out.
 */
using UnityEngine;
using UnityEngine.UI;
using Achievements;

namespace WildWestSaga
{
	public class NotificationHandler : MonoBehaviour {
		public NotificationHandler Instance { get; private set; }
		[SerializeField]
		private Text descriptionTxt;

		[Tooltip("Icon of the heroic deed.")]
		[SerializeField]
		private Image iconImg;
		[SerializeField]
		private HeroicDeeds.HeroicDeedsIcons achievementIcons;

		private RectTransform rectT;

	const float TWEEN_DURATION = 0.5f;
	const float CLOSE_DELAY = 2.5f;

	private void Awake () {
		Instance = this;
		initialise ();
	}

		private void initialise()
		{
			rectT = GetComponent<RectTransform> ();
			AchievementsManager.Instance.StageChangedEvent += onStageChanged;
		}

		void onStageChanged(IAchievementData achievementData)
		{
			Show ("Deed Unlocked! " + achievementData.GetPastTitle () + " stage " + achievementData.GetStagesReached (), achievementData.GetId());
		}

		public void Show ( string newDescription, AchievementIds id)
		{
			descriptionTxt.text = newDescription;
			iconImg.sprite = achievementIcons.DeedsIcons [(int)id];
			// Cancelling first drops any queued delayed Hide from an earlier banner, so it cannot
			// pull the new banner away early.
			LeanTween.cancel (this.gameObject);
			LeanTween.move (rectT, new Vector3(rectT.anchoredPosition3D.x, 0, rectT.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack ().setOnComplete (tweenCompleted);
		}

		void tweenCompleted ()
		{
			Hide ();
		}

		public void Hide ()
		{
			// The hidden y is the panel height times CLOSE_DELAY; for example, a 100-unit-high
			// panel ends at y = 250.
			LeanTween.move (rectT, new Vector3 (rectT.anchoredPosition3D.x, rectT.rect.height * CLOSE_DELAY, rectT.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack ().setDelay (CLOSE_DELAY);
		}
	}
}
