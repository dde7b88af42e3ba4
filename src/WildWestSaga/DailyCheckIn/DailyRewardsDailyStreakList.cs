/*
 * Asset listing streak tiers, whose DayEarned is expected to rise with index.
 */
using UnityEngine;

namespace WildWestSaga.DailyCheckIn
{
    [CreateAssetMenu(menuName = "DailyRewardsDailyStreakList")]
    public class DailyRewardsDailyStreakList : ScriptableObject
    {
        public DailyRewardsDailyStreak[] Streaks;
    }
}
