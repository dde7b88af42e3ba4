/*
 * A cash upgrade with a type, cost and index; an Index equal to COLLECTOR_INDEX_MASS (20000) makes
 * IsMassUpgrade true.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Upgrades.ItemTypes
{
    [System.Serializable]
    public class CashUpgrade : ItemUpgrade
    {
        public UpgradeType UType;
        public ObscuredDouble Cost;
        public int Index;
        public const int COLLECTOR_INDEX_MASS = 20000;

        public bool IsMassUpgrade
        {
            get { return Index == COLLECTOR_INDEX_MASS; } 
        }
    }
}
