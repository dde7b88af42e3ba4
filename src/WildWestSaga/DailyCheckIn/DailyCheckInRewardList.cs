/*
 * Asset listing the rewards in day order, where element i is day i + 1.
 */
using UnityEngine;

namespace WildWestSaga.DailyCheckIn
{
    [CreateAssetMenu(menuName = "DailyCheckInRewardList")]
    public class DailyCheckInRewardList : ScriptableObject
    {
        public DailyCheckInReward[] Rewards;
    }
}
