/*
 * Six upgrade kinds, valued zero to five in the order they are declared.
 */
namespace WildWestSaga.Upgrades.ItemTypes
{
    public enum GoldUpgradeType
    {
        Multiplier,
        ClaimInvestors,
        TimeWarp,
        Flux,
        InvestorEffectiveness,
        Ads
    }
}
