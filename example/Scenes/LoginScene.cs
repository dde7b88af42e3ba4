using Belritia.Tools;
using UnityEngine;
using WildWestSaga.LoginScene;

namespace Example.Scenes
{
    /// <summary>
    /// The first-run choice: guest, account or Facebook. The panels, fields and texts are the blank
    /// children the stand-in makes, named after the controller's fields (e.g. usernameField).
    /// </summary>
    public static class LoginScene
    {
        public static void Build()
        {
            GameObject root = Scenes.Build.Object("LoginScene");
            LoadingOverlay overlay = Scenes.Build.Object<LoadingOverlay>("LoadingOverlay", root);
            LoginSceneController login = root.AddComponent<LoginSceneController>();
            login.Set("loadingOverlayNetwork", overlay);
            // The message texts show with their panels.
            login.belritiaPanelFailText.transform.SetParent(login.loginBelritiaFailPanel, false);
            login.belritiaForgotPasswordMessageText.transform.SetParent(login.belritiaForgotPasswordMessagePanel, false);
        }
    }
}
