/*
 * Card boost pack kinds, implicitly numbered 0 (Basic) to 4 (Gold).
 */
namespace WildWestSaga.CardsBoost
{
    public enum PackTypes
    {
        Basic,
        Normal,
        Power,
        Unique,
        Gold
    }
}
