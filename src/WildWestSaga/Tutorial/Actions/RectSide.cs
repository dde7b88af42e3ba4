/*
 * Side of a rectangle, numbered 0 Top, 1 Bottom, 2 Left, 3 Right.
 */
namespace WildWestSaga.Tutorial.Actions
{
    public enum RectSide
    {
        Top, Bottom, Left, Right
    }
}
