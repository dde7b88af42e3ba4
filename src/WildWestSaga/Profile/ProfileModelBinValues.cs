/*
 * Profile enums for help topic ids and Male or Female style; Male is the default.
 */
namespace WildWestSaga.Profile
{
    public enum HelpIds
    {
        Businesses,
        Profit_Multipliers,
        Outlaws,
        Upgrades,
        Deeds_N_DailyLogIn,
        Family
    }

    public enum Styles
    {
        Male,
        Female
    }
}
