/*
 * Cost currency kinds, plus an interface reporting whether something requires attention.
 */
namespace WildWestSaga
{
    public enum CostType
    {
        Cash,
        Investors,
        Gold
    }

    public interface INeedAttention
    {
        bool RequiresAttention();
    }
}
