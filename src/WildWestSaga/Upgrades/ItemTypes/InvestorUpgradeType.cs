/*
 * Three upgrade kinds, valued zero to two in the order they are declared.
 */
namespace WildWestSaga.Upgrades.ItemTypes
{
    public enum InvestorUpgradeType
    {
        Profit_Multiplier,
        Extra_Shops,
        Investor_Effectiveness
    }
}
