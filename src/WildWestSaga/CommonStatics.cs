namespace WildWestSaga
{
    /// <summary>
    /// Values shared by several scripts.
    /// </summary>
    public static class CommonStatics
    {
        public const float STANDARD_ANIMATION_TIME = 0.3f;
    }
}
