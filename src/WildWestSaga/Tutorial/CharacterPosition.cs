/*
 * Tutorial character side; Left is 0 and thus the default.
 */
namespace WildWestSaga.Tutorial
{
    public enum CharacterPosition
    {
        Left, Right
    }
}
