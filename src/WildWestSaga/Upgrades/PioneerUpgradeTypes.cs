/*
 * An asset grouping several all-area investor upgrade sets, one for each type.
 */
using UnityEngine;

namespace WildWestSaga.Upgrades
{
    [CreateAssetMenu(menuName = "Upgrades/PioneerUpgradeTypes")]
    public class PioneerUpgradeTypes : ScriptableObject
    {
        public AllAreasPioneersUpgrades[] Types;
    }
}
