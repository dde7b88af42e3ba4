namespace WildWestSaga
{
    /// <summary>
    /// In card id order: within each block of eight ids, (id - 1) % 8 is the value.
    /// </summary>
    public enum CardQuality
    {
        Leader,
        Iron,
        Steel,
        Bronze,
        Silver,
        Gold,
        Diamond,
        Titanium
    }
}
