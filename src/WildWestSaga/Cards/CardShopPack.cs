/*
 * Card shop pack tiers, implicitly numbered 0 (Basic) to 4 (Legendary).
 */
namespace WildWestSaga.Cards
{
    public enum CardShopPack
    {
        Basic,
        Silver,
        Gold,
        Platinum,
        Legendary
    }
}
