/*
 * An editor-created asset that holds one investor upgrade list for each area.
 */
using WildWestSaga.Upgrades.ItemTypes;

using UnityEngine;

namespace WildWestSaga.Upgrades
{
    [CreateAssetMenu(menuName = "Upgrades/AllAreasPioneersUpgrades")]
    public class AllAreasPioneersUpgrades : ScriptableObject
    {
        public InvestorUpgradeList[] Areas;
    }
}
