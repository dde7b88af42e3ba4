/*
 * An investor upgrade that does not derive from ItemUpgrade, so it declares its own name and an
 * obscured float value. A Business equal to COLLECTOR_INDEX_MASS (20000) makes
 * AffectsAllBusinesses true.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

namespace WildWestSaga.Upgrades.ItemTypes
{
    [System.Serializable]
    public class InvestorUpgrade
    {
        [Tooltip("Name of the upgrade.")]
        public string Name;
        [Tooltip("Cost of this upgrade.")]
        public ObscuredDouble Cost;
        [Tooltip("Indicates which business is affected. A value of 20000 means all businesses.")]
        public int Business;
        [Tooltip("Indicates the type of the upgrade.")]
        public InvestorUpgradeType IUType;
        [Tooltip("Modifier value.")]
        public ObscuredFloat Value;
        public const int COLLECTOR_INDEX_MASS = 20000;

        public bool AffectsAllBusinesses
        {
            get { return Business == COLLECTOR_INDEX_MASS; }
        }
    }
}
