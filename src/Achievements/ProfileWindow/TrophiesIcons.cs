/*
 * Looks up a trophy sprite by achievement id and stage index, checking the first three stage
 * entries of each matching TrophyData; a miss logs an error and returns null.
 */
using UnityEngine;

namespace Achievements.ProfileWindow
{
	[CreateAssetMenu(menuName = "TrophiesIcons")]
	public class TrophiesIcons : ScriptableObject
	{
		public TrophyData[] AllIcons;

		public Sprite GetIcon(AchievementIds id, int stageIndex)
		{
			for (byte i = 0; i < AllIcons.Length; ++i)
			{
				if (AllIcons[i].Id == id)
				{
					for (byte j = 0; j < 3; ++j)
					{
						if (AllIcons[i].StageIndex[j] == stageIndex) return AllIcons[i].Icon[j];
					}
				}
			}

			Debug.LogError("Icon not found for " + id + " in index " + stageIndex);
			return null;
		}
	}
}
