namespace WildWestSaga
{
    /// <summary>
    /// Indexes chance tables and card amounts, so the order matters. Multi and Exotic are one value,
    /// the slot of the triple cards.
    /// </summary>
    public enum CardQualityType
    {
        Master,
        Plain,
        Special,
        Unique,
        Multi,
        Exotic = Multi
    }
}
