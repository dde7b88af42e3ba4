namespace WildWestSaga
{
    /// <summary>
    /// What a card boosts: ALL is every business and is 0, E1 to E20 are businesses 0 to 19 (value
    /// minus one). Ex, Ey and Ez only name the triple card formula rows in EXPORT_NUMBERS.
    /// </summary>
    public enum CardType
    {
        ALL,
        E1,
        E2,
        E3,
        E4,
        E5,
        E6,
        E7,
        E8,
        E9,
        E10,
        E11,
        E12,
        E13,
        E14,
        E15,
        E16,
        E17,
        E18,
        E19,
        E20,
        Ex,
        Ey,
        Ez
    }
}
