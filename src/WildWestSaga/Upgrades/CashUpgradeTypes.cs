using UnityEngine;

namespace WildWestSaga.Upgrades
{
    /// <summary>
    /// Groups the cash upgrade sets of all areas, one set per type.
    /// </summary>
    [CreateAssetMenu(menuName = "Upgrades/CashUpgradeTypes")]
    public class CashUpgradeTypes : ScriptableObject
    {
        public AllAreasCashUpgrades[] Types;
    }
}
