using WildWestSaga.Welcome;

namespace Example.Scenes
{
    /// <summary>
    /// The loading screen: maps and cards bundles, a quote, then Main.
    /// </summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            Scenes.Build.Object<WelcomeManager>("Loading");
        }
    }
}
