using System;

namespace Achievements
{
    /// <summary>
    /// Used to provide more complicated logic for achievements that need more than linear calculations for their progress.
    /// </summary>
    [Serializable]
    public class AchievementHelperData
    {
        public bool[] BusinessesUnlocked;
        
        public AchievementHelperData(int businessesAmount)
        {
            BusinessesUnlocked = new bool[businessesAmount];
        }

        /// <summary>
        /// The id must be within the array length given to the constructor, or indexing throws.
        /// </summary>
        public void UnlockBusiness(int id)
        {
            // Unlocking the same business twice counts only once towards the Businessman
            // achievement.
            if (!BusinessesUnlocked[id])
            {
                BusinessesUnlocked[id] = true;
                AchievementsManager.Instance.GetAchievement(AchievementIds.Businessman).IncrementByOne();
            }
        }
    }
}
