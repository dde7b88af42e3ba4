namespace WildWestSaga
{
    /// <summary>
    /// Whether a card is a single card or a triple card.
    /// </summary>
    public enum CardSlots
    {
        Normal,
        Triple
    }
}
