/*
 * Keeps the reset button disabled until every listed business is unlocked. The button starts
 * non-interactive, and when any of these businesses fires its level-up event with a count of 1,
 * all of them are checked again. CheckIfAllUnlocked is public and may be called from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Businesses;

namespace WildWestSaga
{
	public class ResetButtonHandler : MonoBehaviour
	{
		[SerializeField]
		private BusinessHandler[] collectorsToUnlock;

		private Button resetBtn;

		private void Awake()
		{
			resetBtn = GetComponent<Button>();
			resetBtn.interactable = false;
			for (int index = 0; index < collectorsToUnlock.Length; index++)
			{
				collectorsToUnlock[index].LevelUpEvent += onCollectorLeveledUp;
			}
		}

		private void onCollectorLeveledUp(BusinessHandler self, int count, ObscuredDouble amount)
		{
			// Only a count of 1 triggers the check; other counts are ignored here.
			if (count == 1)
			{
				CheckIfAllUnlocked();
			}
		}

		public void CheckIfAllUnlocked()
		{
			bool allUnlocked = true;
			for (int index = 0; index < collectorsToUnlock.Length; index++)
			{
				if (!collectorsToUnlock[index].Unlocked)
				{
					allUnlocked = false;
					break;
				}
			}
			resetBtn.interactable = allUnlocked;
		}
	}
}
