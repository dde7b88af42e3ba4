/*
 * Daily check-in reward kinds, numbered 0 (Cards) to 4 (Dancer).
 */
namespace WildWestSaga.DailyCheckIn
{
    public enum RewardType
    {
        Cards,
        Gold,
        Cash,
        Piano,
        Dancer
    }
}
