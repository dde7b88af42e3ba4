/*
 * Identifiers for the game's businesses. Members take implicit values 0 to 19 in declared order,
 * so reordering or inserting a member shifts every later value.
 */
namespace WildWestSaga.Businesses
{
    public enum BusinessIds
    {
        /// <summary>
        /// Outhouse is 0, the default value.
        /// </summary>
        Outhouse,
        BarberShop,
        ChineseLaundry_Ironing,
        General_Store,
        Livery_Stable_WildWestParking,
        Saloon,
        Blacksmith_Farrier_Gunsmith,
        Hotel,
        Undertaker,
        SnakeOilSalesman,
        CattleBaron_Rancher,
        BountyHunter,
        PonyExpress,
        TelegraphOffice,
        Stagecoach_WellsFargo,
        Steamboats,
        Casino,
        Bank,
        DrakeWell,
        GoldMine_GoldFever
    }
}
