/*
 * Holds one streak tier: the consecutive-login day that unlocks it and its profit multiplier,
 * where 1.5 is shown as +50%.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.DailyCheckIn
{
    [System.Serializable]
    public class DailyRewardsDailyStreak
    {
        [SerializeField, Tooltip("Day which the new streak bonus will unlock")]
        private int dayEarned;
        [SerializeField, Tooltip("Profits Multiplier for the specific bonus")]
        private float profitsMultiplier;

        public int DayEarned { get { return dayEarned; } }
        public float ProfitsMultiplier { get { return profitsMultiplier; } }
    }

}
