/*
 * An editor-created asset that holds one cash upgrade list for each area.
 */
using WildWestSaga.Upgrades.ItemTypes;

using UnityEngine;

namespace WildWestSaga.Upgrades
{
    [CreateAssetMenu(menuName = "Upgrades/AllAreasCashUpgrades")]
    public class AllAreasCashUpgrades : ScriptableObject
    {
        public CashUpgradeList[] Areas;
    }
}
