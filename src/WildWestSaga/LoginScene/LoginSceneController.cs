/*
 * Controls the login scene's panels and its three entry paths: guest, account, and Facebook. Awake
 * builds NetworkRequests around the server base URL and the network loading overlay, then gives
 * its player requests to BelritiaUserController. ShowWindow hides every known panel before showing
 * one, so a single panel is visible. Every successful path ends in loadLoadingScreen, which
 * records a PlayerPrefs key that the logo scene reads to skip this scene later.
 */
using Belritia.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using Belritia.Tools;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Network;
using Newtonsoft.Json.Linq;

namespace WildWestSaga.LoginScene
{
    public class LoginSceneController : MonoBehaviour
    {
        public static string BASE_URL = "https://www.game-server.example/wildwest/frontend/web/";

        public static string BASE_ASSETS_URL = "https://www.game-server.example/WildWestAssets/";

        /// <summary>
        /// The logo scene only checks whether this key exists. The stored value 1 is never read in
        /// this code.
        /// </summary>
        public const string USER_SELECTED_PROGRESS_ID = "UserSelectedProgress";
        
        [Tooltip("Reference to the loading overlay when waiting a response from server.")]
        [SerializeField] private LoadingOverlay loadingOverlayNetwork;

        public NetworkRequests netReqs;

        public RectTransform progressPanel;
        public RectTransform loginPanel;
        public RectTransform loginBelritiaPanel;
        public RectTransform loginBelritiaFailPanel;
        public RectTransform belritiaForgotPasswordPanel;
        public RectTransform belritiaForgotPasswordMessagePanel;
        public RectTransform fbButton;
        public RectTransform fbFailPanel;
        public Text belritiaPanelFailText;
        public Text belritiaForgotPasswordMessageText;

        public InputField usernameField;
        public InputField passwordField;
        public InputField emailForgotPasswordField;

        public ObscuredString username;
        public ObscuredString password;

        public void Awake()
		{
            netReqs = new NetworkRequests(new NetworkManagerAdapter(BASE_URL, loadingOverlayNetwork));
            // This runs in Awake, so the user controller has its player requests before any button
            // handler can start a login.
            BelritiaUserController.Instance.SetPlayerRequests(netReqs.RequestsPlayer);
		}

		public void Start()
		{
			ShowWindow(progressPanel);  
			// The Facebook button is hidden when the controller is missing or the SDK has not
			// finished initialising. The logo scene starts FB.Init asynchronously, so it may not
			// have finished yet.
			if (FacebookController.Instance == null || !FB.IsInitialized) 
			{
				fbButton.gameObject.SetActive(false);
			}
		}

        public void Selection_PreviousProgress()
        {
            ShowWindow(loginPanel);
        }

        public void Selection_LoginBelritia()
        {
            ShowWindow(loginBelritiaPanel);
        }

        public void ShowWindow(RectTransform goToShow)
        {
            HidePanel(progressPanel);
            HidePanel(loginPanel);
            HidePanel(loginBelritiaPanel);
            HidePanel(loginBelritiaFailPanel);
            HidePanel(fbFailPanel);
            HidePanel(belritiaForgotPasswordPanel);
            HidePanel(belritiaForgotPasswordMessagePanel);
            ShowPanel(goToShow);
        }

        public void PlayGuest()
        {
            loadLoadingScreen();
        }

        public void PlayBelritia()
        {
            loadLoadingScreen();
        }

        public void PlayFacebook()
        {
            // FBAuthCheck runs as the callback once the Facebook login finishes.
            FacebookController.Instance.FBlogin(FBAuthCheck);
        }

        public void ValidateLogin()
        {
            username = (ObscuredString) usernameField.text;
            password = (ObscuredString) passwordField.text;
            // Both fields must be non-empty before a login is sent. Otherwise the method only logs
            // and leaves the panels unchanged.
            if (!NullOrEmpty(username) && !NullOrEmpty(password))
            {
                BelritiaUserController.Instance.Login((success, message) => { OnLoginHandle(success, message); },
                    false, username, password);
            }
            else
            {
                Debug.Log("FILL IN ALL FIELDS");
            }
        }

        public void OnLoginHandle(bool success, string message)
        {
            if (success)
            {
                // The server login has already succeeded at this point, so the guest path's scene
                // load is all that remains.
                PlayBelritia();
            }
            else
            {
                FailBelritiaLoginHandle(message);
            }
        }
        public void FailBelritiaLoginHandle(string message)
        {
            // Only the login panel is swapped here, not all panels through ShowWindow.
            HidePanel(loginBelritiaPanel);
            ShowPanel(loginBelritiaFailPanel);
            belritiaPanelFailText.text = message;
        }
        public void FailFacebookLoginHandle()
        {
            HidePanel(loginPanel);
            ShowPanel(fbFailPanel);
        }

        public void ForgotPassword()
        {
            ObscuredString email = (ObscuredString)emailForgotPasswordField.text;
            // An empty email returns without a request and without a message to the player.
            if (email == string.Empty)
                return;
            BelritiaUserController.Instance.ForgotPassword((success, message) =>
                {
                    // The message panel opens for both outcomes. On success a fixed text replaces
                    // the server message.
                    ShowWindow(belritiaForgotPasswordMessagePanel);
                    if (success)
                    {
                        belritiaForgotPasswordMessageText.text = "Please find the link to reset your password in your email.";
                    }
                    else
                    {
                        belritiaForgotPasswordMessageText.text = message;
                    }
                },
                false, email);
        }

        private void loadLoadingScreen()
        {
            PlayerPrefs.SetInt(USER_SELECTED_PROGRESS_ID, 1);
            SceneManager.LoadScene("Loading");
        }

        // this rquest checks to see if the Facebook provided user ID has been already 
        //been stored on our server.
        public void FBAuthCheck()
        {
            // Any response whose "error" entry is non-null counts as a failure. Otherwise the
            // Facebook user ID is kept and the game moves on.
            netReqs.RequestsPlayer.CheckFacebook((response) =>
                {
                    if (response["error"] != null)
                    {
                        FailFacebookLoginHandle();
                    }
                    else
                    {
                        FacebookController.Instance.SaveTempUserId();
                        loadLoadingScreen();
                    }
                },
                false, (ObscuredString)FacebookController.Instance.tempUserID);
        }

        public void ShowPanel(RectTransform rect)
        {
            rect.gameObject.SetActive(true);
        }

        public void HidePanel(RectTransform rect)
        {
            rect.gameObject.SetActive(false);
        }

        public bool NullOrEmpty(ObscuredString str)
        {
            // The null check comes first, so the empty-string comparison never runs on null.
            return str == null || str == string.Empty;
        }
    }
}
