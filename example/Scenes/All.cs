using UnityEngine;

namespace Example.Scenes
{
    /// <summary>
    /// One builder per scene, under the names the game loads.
    /// </summary>
    public static class All
    {
        public static void Register()
        {
            Host.RegisterScene("Logo", LogoScene.Build);
            Host.RegisterScene("Login", LoginScene.Build);
            Host.RegisterScene("Loading", LoadingScene.Build);
            Host.RegisterScene("Main", MainScene.Build);
            Host.RegisterScene("MapEditor", MapEditorScene.Build);
        }
    }
}
