/*
 * A value type that describes one trophy stage: the achievement, its stage index, its completion
 * flag and a type string.
 */
namespace Achievements
{
	public struct TrophyInfo
	{
		public AchievementIds Id;
		public int StageIndex;
		public bool IsCompleted;
		public string type;

		public TrophyInfo(AchievementIds newId, int newStageIndex, bool newIsCompleted, string newType)
		{
			Id = newId;
			StageIndex = newStageIndex;
			IsCompleted = newIsCompleted;
			type = newType;
		}
	}
}
