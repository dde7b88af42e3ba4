/*
 * Holds one day's check-in reward as inspector data: its type, amount, card counts per quality,
 * card sprite index and a special flag. The window handler uses the special flag to choose the
 * special border. All values are exposed read-only.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.DailyCheckIn
{
    [System.Serializable]
    public class DailyCheckInReward
    {
        [SerializeField]
        private RewardType reward;
        [SerializeField, Tooltip("Amount of the reward given. The amount may be in percentage and it gets added.")]
        private float amount;
        /// <summary>
        /// Indexed by the int value of CardQualityType.
        /// </summary>
        [SerializeField, Tooltip("Amount of cards for each CardQualityType [Master, Plain, Special, Unique]")]
        private ObscuredInt[] cardAmounts;
        [SerializeField]
        private int cardSpriteIndex;
        [SerializeField]
        private bool isSpecial;

        public RewardType Reward { get { return reward; } }
        public float Amount { get { return amount; } }
        public ObscuredInt[] CardAmounts { get { return cardAmounts; } }
        public int CardSpriteIndex { get { return cardSpriteIndex; } }
        public bool IsSpecial { get { return isSpecial; } }

        public static int MAX_CONSECUTIVE_DAYS = 30;
    }
}
