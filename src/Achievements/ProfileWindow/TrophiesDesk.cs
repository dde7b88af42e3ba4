/*
 * Fills a fixed row of trophy image slots from a list of up to TROPHIES_IN_DESK trophies, showing
 * one slot per trophy with its icon; Awake subscribes every slot's click to a handler that looks
 * up the clicked achievement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Achievements;

namespace Achievements.ProfileWindow
{
	public class TrophiesDesk : MonoBehaviour
	{
		[SerializeField]
		private TrophiesIcons trophyIcons;
		[SerializeField]
		private Image[] trophies;

		public const int TROPHIES_IN_DESK = 5;

		private void Awake()
		{
			foreach (Image trophy in trophies)
			{
				trophy.GetComponent<TrophyDesk>().TrophyClickedEvent += onTrophyClicked;
			}
		}

		private void onTrophyClicked(TrophyInfo trophyRef)
		{
			IAchievementData achData = AchievementsManager.Instance.GetAchievement(trophyRef.Id);
		}

		public void SetTrophies(List<TrophyInfo> toAddTrophies)
		{
			// Walks every slot rather than the list, so slots past the list's end are hidden and
			// list entries past the slot count are not shown.
			for (byte i = 0; i < trophies.Length; ++i)
			{
				if (i < toAddTrophies.Count)
				{
					trophies[i].GetComponent<TrophyDesk>().SetTrophy(toAddTrophies[i], trophyIcons.GetIcon(toAddTrophies[i].Id, toAddTrophies[i].StageIndex));
					if (!trophies[i].gameObject.activeSelf)
						trophies[i].gameObject.SetActive(true);
				}
				else if (trophies[i].gameObject.activeSelf)
				{
					trophies[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
