using WildWestSaga.SaveLoadData;

namespace WildWestSaga.Cards
{
    public static class ShopPack
    {
        /// <summary>
        /// Purchases made today, one counter per paid pack.
        /// </summary>
        public static int[] DailyPurchases = new int[4];

        /// <summary>
        /// One cost multiplier per entry, matching the four daily counters.
        /// </summary>
        public static float[] CARD_COSTS_MODIFIERS = new float[] { 1.5f, 1.888f, 1.75f, 1.666f };

        /// <summary>
        /// Return the title we can use for a card pack
        /// </summary>
        /// <param name="pack">Pack we want to get the title from.</param>
        public static string GetTitleFromCardPack(CardShopPack pack)
        {
            string title = "Get a ";
            switch (pack)
            {
                case CardShopPack.Basic:
                    title += "\"Cowboy\"";
                    break;
                case CardShopPack.Silver:
                    title += "\"Giddy-up\"";
                    break;
                case CardShopPack.Gold:
                    title += "\"Maverick\"";
                    break;
                case CardShopPack.Platinum:
                    title += "\"Big Bang\"";
                    break;
                case CardShopPack.Legendary:
                    title += "\"Titanium\"";
                    break;
                default:
                    break;
            }
            // An unknown pack still gives a title, just without a pack name.
            title += " card pack!";
            return title;
        }

        /// <summary>
        /// Return the description we can use for a card pack
        /// </summary>
        /// <param name="pack">Pack we want to get the description from.</param>
        public static string GetDescriptionFromCardPack(IntegerList[] chances, CardShopPack pack)
        {
            // Expects five percentages per pack in CardQualityType order: Master, Plain, Special,
            // Unique, Multi.
            var idx = (int)pack;
            string description = string.Empty;
            description += chances[idx].Numbers[0] + "% chance for a Master patent card\n";
            description += chances[idx].Numbers[1] + "% chance for a Plain patent card\n";
            description += chances[idx].Numbers[2] + "% chance for a Special patent card\n";
            description += chances[idx].Numbers[3] + "% chance for a Unique patent card\n";
            description += chances[idx].Numbers[4] + "% chance for a Multi patent card";
            return description;
        }

        public static void ResetDailyPurchases()
        {
            DailyPurchases = new int[4];
        }
    }
}
