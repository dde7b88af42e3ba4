/*
 * A gold upgrade with an obscured integer cost, its type and a constant multiplier.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Upgrades.ItemTypes
{
    [System.Serializable]
    public class GoldUpgrade : ItemUpgrade
    {
        public ObscuredInt Cost;
        public GoldUpgradeType GUType;
        public const float FLUX_CAPITALOR_MULTIPLIER = 1.21f;
    }
}
