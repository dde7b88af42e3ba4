using WildWestSaga;
using WildWestSaga.Kongregate;
using WildWestSaga.LogoScreen;

namespace Example.Scenes
{
    /// <summary>
    /// The logo video with the SDK start-up, and the objects that live on through every later scene
    /// (each keeps itself with DontDestroyOnLoad).
    /// </summary>
    public static class LogoScene
    {
        public static void Build()
        {
            Scenes.Build.Object<LoadLoadingScreen>("Logo");
            Scenes.Build.Object<BelritiaUserController>("BelritiaUserController");
            Scenes.Build.Object<FacebookController>("FacebookController");
            Scenes.Build.Object<DeepLinksHandler>("DeepLinksHandler");
            Scenes.Build.Object<KongregateControlWWS>("KongregateControl");
            // AppsFlyer.init names this object as the receiver of its callbacks.
            Scenes.Build.Object<CustomAppsFlyerTrackerCallbacks>("AppsFlyerTrackerCallbacks");
        }
    }
}
