/*
 * Holds one achievement's icons, where Icon[j] belongs to stage StageIndex[j].
 */
using UnityEngine;

namespace Achievements.ProfileWindow
{
	[System.Serializable]
	public class TrophyData
	{
		public AchievementIds Id;
		public int[] StageIndex;
		public Sprite[] Icon;
	}
}
