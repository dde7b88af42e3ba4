/*
 * Four upgrade effects take the values zero to three.
 */
using UnityEngine;

namespace WildWestSaga.Upgrades.ItemTypes
{
    public enum UpgradeType
    {
        Profit_Increase,
        Time_Reduce,
        Levels_Increase,
        Investor_Effectiveness,
        /// <summary>
        /// Set explicitly to ten, so the values four through nine are not used.
        /// </summary>
        Nothing = 10
        
    }

}
