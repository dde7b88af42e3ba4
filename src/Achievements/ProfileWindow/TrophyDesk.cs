/*
 * One trophy slot that keeps the trophy it shows, raises TrophyClickedEvent with that trophy when
 * DispatchClicked is called, and plays a shine at a random offset while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Achievements;

namespace Achievements.ProfileWindow
{
	public class TrophyDesk : MonoBehaviour
	{
		private TrophyInfo trophy;
		public delegate void Action(TrophyInfo trophyRef);
		private Image icon;
		[Tooltip("Reference to the shine animator.")]
		[SerializeField]
		private Animator shineAnim;

		private void Awake()
		{
			icon = GetComponent<Image>();
		}

		private void OnEnable()
		{
			schedulePlayShine();
		}

		private void OnDisable()
		{
			CancelInvoke();
		}

		private void schedulePlayShine()
		{
			// The first shine comes 1 to 120 seconds after enabling, each shine schedules the next
			// wait 3 seconds later, and OnDisable cancels the loop.
			Invoke("playShine",Random.Range(1f,120f));
		}

		private void playShine()
		{
			shineAnim.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-25f, 25f), Random.Range(-25f, 25f));
			shineAnim.SetTrigger("shine");
			Invoke("schedulePlayShine", 3f);
		}

		public event Action TrophyClickedEvent;

		public void SetTrophy(TrophyInfo newTrophy, Sprite newIcon)
		{
			trophy = newTrophy;
			icon.sprite = newIcon;
		}

		public void DispatchClicked()
		{
			TrophyClickedEvent?.Invoke(trophy);
		}
	}
}
