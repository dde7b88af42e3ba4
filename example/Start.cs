using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The host's part before the first frame: the game server stand-in on a loopback port, the
    /// game's URL settings pointed at it, and one builder per scene.
    /// </summary>
    public static class Start
    {
        public static GameServer.Server Prepare()
        {
            GameServer.Server server = GameServer.Server.Start(Application.persistentDataPath);
            WildWestSaga.GameManager.BASE_URL = server.Url;
            WildWestSaga.GameManager.BASE_ASSETS_URL = server.AssetsUrl;
            WildWestSaga.LoginScene.LoginSceneController.BASE_URL = server.Url;
            WildWestSaga.LoginScene.LoginSceneController.BASE_ASSETS_URL = server.AssetsUrl;
            Scenes.All.Register();
            return server;
        }
    }
}
