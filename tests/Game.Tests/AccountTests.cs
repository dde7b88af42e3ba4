using System.IO;
using Belritia.Kongregate;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Kongregate;
using WildWestSaga.ScriptManagers;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The first scenes, signing in, linking an account in the game, and the platforms.
    /// </summary>
    public class AccountTests
    {
        static string Scene()
        {
            return SceneManager.GetActiveScene().name;
        }

        static ShopManager Shop()
        {
            return GameManager.Instance.GetShopManager();
        }

        /// <summary>
        /// From the logo through Login (the given choice; none on a later start) and Loading to a
        /// started Main scene.
        /// </summary>
        static void StartAs(string choice)
        {
            // These handlers are static and outlive a test; they are cleared so this start has
            // Loading set them again (the Loading test waits on them).
            GameManager.AssetBundleMapHandler = null;
            GameManager.AssetBundleCardHandler = null;
            SceneManager.LoadScene("Logo");
            // 6.5 s gets past the logo, which still shows at 5.5 s in the first test.
            Host.Run(6.5f);
            if (choice != null)
            {
                Host.SendMessage("LoginScene", choice, null);
            }
            // Main alone is not enough: the steps after this read progressData, so the wait also
            // covers its load.
            Play.Until(() => Scene() == "Main" && GameManager.Instance != null && GameManager.Instance.progressData != null);
            Host.Run(3f);
        }

        /// <summary>
        /// The server stand-in's state (null while its file is being written).
        /// </summary>
        internal static JObject ServerState()
        {
            try
            {
                // A file caught mid-write fails to parse; returning null lets a Play.Until
                // condition using ?. keep polling instead of failing.
                return JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "gameserver.json")));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        [Fact]
        public void LogoLoadsLoginOnAFirstStartAndLoadingAfterwards()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                SceneManager.LoadScene("Logo");
                Host.Run(5.5f);
                Assert.Equal("Logo", Scene());
                // Facebook is initialised while the logo is still up.
                Assert.True(Facebook.Unity.FB.IsInitialized);
                Host.Run(1f);
                Assert.Equal("Login", Scene());
                Host.SendMessage("LoginScene", "PlayGuest", null);
                Host.Run(0.1f);
                Assert.Equal("Loading", Scene());

                // A second start, after the choice made above, goes from the logo straight to
                // Loading without Login.
                Host.Reset();
                SceneManager.LoadScene("Logo");
                Host.Run(6.1f);
                Assert.Equal("Loading", Scene());
                Play.NoErrors();
            }
        }

        [Fact]
        public void LoginSceneSignsInWithAnAccountAndShowsTheServersErrors()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                SceneManager.LoadScene("Logo");
                Host.Run(6.5f);
                string registered = null;
                // The account is made through the controller, then signed out so the scene has to
                // sign it in again; its id is kept to compare after login.
                BelritiaUserController.Instance.Register((ok, message) => registered = message, "ada@example.com", "secret1");
                Play.Until(() => registered != null);
                string id = BelritiaUserController.Instance.userID;
                BelritiaUserController.Instance.Logout(ok => { });

                Host.SendMessage("emailForgotPasswordField", "set_text", "bob@example.com");
                Host.SendMessage("LoginScene", "ForgotPassword", null);
                Play.Until(() => GameObject.Find("belritiaForgotPasswordMessageText") != null);
                Assert.Equal("No account is registered with this e-mail.", Play.TextOf("belritiaForgotPasswordMessageText"));

                Host.SendMessage("LoginScene", "Selection_LoginBelritia", null);
                Host.SendMessage("usernameField", "set_text", "ada@example.com");
                Host.SendMessage("passwordField", "set_text", "wrong!");
                Host.SendMessage("LoginScene", "ValidateLogin", null);
                Play.Until(() => GameObject.Find("belritiaPanelFailText") != null);
                Assert.Equal("Wrong e-mail or password.", Play.TextOf("belritiaPanelFailText"));
                // A refused login leaves the user signed out.
                Assert.False(BelritiaUserController.Instance.userIsLoggedIn);

                Host.SendMessage("passwordField", "set_text", "secret1");
                Host.SendMessage("LoginScene", "ValidateLogin", null);
                Play.Until(() => Scene() == "Loading");
                // The login from the scene gives back the same id that registering produced.
                Assert.StartsWith("B", id);
                Assert.Equal(id, BelritiaUserController.Instance.userID);
                Assert.Equal(1, PlayerPrefs.GetInt("UserSelectedProgress"));
            }
        }

        [Fact]
        public void LoadingBringsTheBundlesFromTheAssetsHostThenMain()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                GameManager.AssetBundleMapHandler = null;
                GameManager.AssetBundleCardHandler = null;
                SceneManager.LoadScene("Loading");
                Host.Run(0.1f);
                // A quote shows within the first tenth of a second, before any bundle is in.
                Assert.NotEqual("", Play.TextOf("quoteText"));
                Play.Until(() => Scene() == "Main" && GameManager.AssetBundleMapHandler.Loaded && GameManager.AssetBundleCardHandler.Loaded);
                Play.NoErrors();
            }
        }

        [Fact]
        public void AnAccountLinkedInTheGameBringsItsSaveToAnotherDevice()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                StartAs("PlayGuest");
                // 500 gold marks this device's save, so it can be recognised on the server and on
                // the second device.
                Shop().GrantFreeGold(500);
                Host.SendMessage("Settings", "OpenCrossPlatformPopUp", null);
                Host.SendMessage("emailRegisterField", "set_text", "ada@example.com");
                Host.SendMessage("passwordRegisterField", "set_text", "secret1");
                Host.SendMessage("CrossPlatformPopUp", "ValidateRegister", null);
                Play.Until(() => BelritiaUserController.Instance.userIsLoggedIn);

                // Logging out sends the save first.
                Host.SendMessage("CrossPlatformPopUp", "Logout", null);
                Assert.Equal("Logged out", Play.TextOf("Canvas/PopUps/PopUp/titleText"));
                // A file caught mid-write or a save without gold yet gives null, which is not 500,
                // so the wait goes on.
                Play.Until(() => (int?)ServerState()?["players"][SystemInfo.deviceUniqueIdentifier]["save"]?["gold"] == 500);

                // A taken e-mail shows the server's error.
                Host.SendMessage("Settings", "OpenCrossPlatformPopUp", null);
                Host.SendMessage("emailRegisterField", "set_text", "ada@example.com");
                Host.SendMessage("passwordRegisterField", "set_text", "secret2");
                Host.SendMessage("CrossPlatformPopUp", "ValidateRegister", null);
                Play.Until(() => Play.TextOf("Canvas/PopUps/PopUp/descriptionText") == "This e-mail is already registered.");
                Play.NoErrors();

                // Another device, the same server.
                Play.Fresh();
                StartAs("PlayGuest");
                // The new device starts as a fresh guest with no gold.
                Assert.Equal(0, (int)Shop().CurrentGold);
                Host.SendMessage("Settings", "OpenCrossPlatformPopUp", null);
                Host.SendMessage("usernameLoginField", "set_text", "ada@example.com");
                Host.SendMessage("passwordLoginField", "set_text", "secret1");
                Host.SendMessage("CrossPlatformPopUp", "ValidateLogin", null);
                Play.Until(() => Play.TextOf("Canvas/PopUps/PopUp/titleText") == "Account Linked");
                // Linking alone leaves gold at 0; this button brings in the linked account's save,
                // and its 500 gold.
                Host.SendMessage("CrossPlatformPopUp", "FBlogin", null);
                Play.Until(() => (int)Shop().CurrentGold == 500);
                Assert.True(ObscuredPrefs.HasKey("facebookId"));
            }
        }

        [Fact]
        public void FacebookLoginRecordsThePlatformAndGrantsItsGoldOnce()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                StartAs("PlayGuest");
                // A guest records no platform and gets no gold.
                Assert.Null(GameManager.Instance.progressData.Platform);
                Assert.Equal(0, (int)Shop().CurrentGold);

                Play.Fresh();
                StartAs("PlayFacebook");
                Assert.Equal("facebook", GameManager.Instance.progressData.Platform);
                // A Facebook start grants 250 gold and keeps the id "fb-" plus the device id.
                Assert.Equal("250", Play.TextOf("canvasGoldText"));
                Assert.Equal("fb-" + SystemInfo.deviceUniqueIdentifier, ObscuredPrefs.GetString("facebookId"));
                Host.Quit();

                // The next start loads the bonus, and grants none again.
                Host.Reset();
                // No choice: a later start skips Login. Gold staying at 250 shows the bonus is
                // granted only once.
                StartAs(null);
                Assert.Equal(250, (int)Shop().CurrentGold);
                Play.NoErrors();
            }
        }

        [Fact]
        public void KongregateStaysDisabledWithoutItsHost()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                StartAs("PlayGuest");
                // Without the Kongregate host the handler still exists but has no items, keeps no
                // user id, and the Kongregate price stays hidden.
                Assert.False(KongregateControl.Instance.IsEnabled);
                Assert.NotNull(KongregateControlWWS.WWSInstance);
                Assert.Null(KongregateControlWWS.WWSInstance.Items);
                Assert.False(ObscuredPrefs.HasKey(KongregateControl.USER_ID_PREF));
                Assert.NotEqual("kongregate", GameManager.Instance.progressData.Platform);
                Assert.False(GameObject.Find("Shop_gold_100").GetComponent<WildWestSaga.IAP.IAPCell>().KongCostGO.activeSelf);
            }
        }
    }
}
