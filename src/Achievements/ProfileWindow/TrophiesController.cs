using System.Collections.Generic;
using UnityEngine;
using Achievements;

namespace Achievements.ProfileWindow
{
	/// <summary>
	/// Keeps one desk per five earned trophies under parentT and rebuilds the shelf each time the
	/// object is enabled and each time a stage is claimed while it is shown.
	/// </summary>
	public class TrophiesController : MonoBehaviour
	{
		[Tooltip("Parent of the trophies desks that will be added.")]
		[SerializeField]
		private RectTransform parentT;
		[Tooltip("Desk to add for trophies.")]
		[SerializeField]
		private GameObject trophiesDeskGo;
		[SerializeField]
		private AchievementsManager achievementsMan;
		private List<TrophiesDesk> trophiesDesks;

		private void OnEnable()
		{
			AchievementsManager.Instance.StageClaimedEvent += onEarnedTrophy;
			UpdateTrophies();
		}

		private void OnDisable()
		{
			AchievementsManager.Instance.StageClaimedEvent -= onEarnedTrophy;
		}

		private void onEarnedTrophy(IAchievementData achievement)
		{
			UpdateTrophies();
		}

		public void UpdateTrophies()
		{
			setTrophies(AchievementsManager.Instance.GetTrophiesEarned());
		}

		/// <summary>
		/// Add trophies to the controller.
		/// </summary>
		private void setTrophies(List<TrophyInfo> trophies)
		{
			if (trophiesDesks == null)
			{
				trophiesDesks = new List<TrophiesDesk>();
			}

			// Desks needed, rounded up: 12 trophies give 3 desks, the last holding 2. No trophies
			// give no desks.
			int desksCount = Mathf.CeilToInt(trophies.Count / (float)TrophiesDesk.TROPHIES_IN_DESK);
			// Check if we already have some trophies added extra to remove.
			while (trophiesDesks.Count > desksCount)
			{
				// Destroy only takes effect at the end of the frame, so the desk is also dropped
				// from the list here to keep this loop's count exact.
				Destroy(trophiesDesks[trophiesDesks.Count - 1].gameObject);
				trophiesDesks.Remove(trophiesDesks[trophiesDesks.Count - 1]);
			}

			// Check if we need to add more trophies.
			while (trophiesDesks.Count < desksCount)
			{
				trophiesDesks.Add(addTrophiesDesk());
			}

			byte trophyIndex = 0;
			byte deskIndex = 0;
			while (trophyIndex < trophies.Count)
			{
				// Passes at most five trophies. The last desk gets only the remainder, e.g. 2 of
				// 12.
				trophiesDesks[deskIndex].SetTrophies(trophies.GetRange(trophyIndex, trophyIndex + TrophiesDesk.TROPHIES_IN_DESK > trophies.Count ? trophies.Count - trophyIndex : TrophiesDesk.TROPHIES_IN_DESK));
				trophyIndex += TrophiesDesk.TROPHIES_IN_DESK;
				++deskIndex;
			}
		}

		/// <summary>
		/// Add a new slot for trophies.
		/// </summary>
		private TrophiesDesk addTrophiesDesk()
		{
			GameObject trophiesDesk = Instantiate(trophiesDeskGo);
			// SetParent keeps the world transform, so scale and position are reset afterwards to
			// fit the layout.
			trophiesDesk.transform.SetParent(parentT);
			trophiesDesk.transform.localScale = Vector3.one;
			trophiesDesk.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			return trophiesDesk.GetComponent<TrophiesDesk>();
		}
	}
}
