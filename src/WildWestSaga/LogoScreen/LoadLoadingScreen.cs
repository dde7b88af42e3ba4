/*
 * Entry point of the logo scene. Start keeps the screen awake, plays the logo video, initialises
 * the Facebook, GameAnalytics, AppsFlyer, Google Play Games, Firebase and ads SDKs, and schedules
 * a scene change 6 seconds later. The next scene is Loading if the player has already got past the
 * login scene, and Login otherwise.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Facebook.Unity;
using Firebase;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.AdsFramework;
using Firebase.Analytics;
using System.IO;

namespace WildWestSaga.LogoScreen
{
	public class LoadLoadingScreen : MonoBehaviour
	{
		private AudioSource audioSource;
		public VideoPlayer videoPlayer;
		private string filename;
		DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
		public string Loginscenecontroller { get; private set; }
		private void Start()
		{
		    // NeverSleep applies to the whole app and is not reset here.
		    Screen.sleepTimeout = SleepTimeout.NeverSleep;
		    InitializeVideoLogo();
			activateFacebookPlatform();
			activateGameAnalytics ();
			activateAppsFlyer ();
			activateSocialPlatform ();
			activateFireBase ();
			AdsFrameworkManagerAdapter.Instance.Initialise(null);
		}

        public void InitializeVideoLogo()
        {
            filename = "Belritia_logo_POST.mp4";
			videoPlayer.url = Path.Combine (Application.streamingAssetsPath, filename);

            // A missing isTemporaryMuted key reads as 0, which means not muted. In that case the
            // saved music volume is used, defaulting to 1. Any non-zero value plays the video
            // silently.
            int isTemporaryMuted = PlayerPrefs.GetInt("isTemporaryMuted");
            float volume = 1f;
            if(isTemporaryMuted == 0)
            {
                volume = PlayerPrefs.GetFloat("musicvolume", 1f);
            }
            else
            {
                volume = 0f;
            }

            // The volume is applied to the AudioSource used for the video's audio track 0.
            videoPlayer.GetTargetAudioSource(0).volume = volume;
			videoPlayer.enabled = true;

			//wait for the movie to play then load the loading scene.
			Invoke("loadLoadingScreen", 6f);
        }

		private void activateFireBase()
		{
			// The continuation of CheckAndFixDependenciesAsync may run off Unity's main thread.
			// Analytics collection is only enabled once every dependency is reported Available.
			Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => 
				{
					dependencyStatus = task.Result;
					if (dependencyStatus == DependencyStatus.Available) 
					{
						FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
					} 
					else 
					{
						UnityEngine.Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
					}
				});
		}
            
		private void activateGameAnalytics()
		{
			GameAnalytics.Initialize();
		}

        private void activateFacebookPlatform()
        {
            if (!FB.IsInitialized)
            {
                // FB.Init completes asynchronously. The app is activated in InitCallback only if
                // initialisation succeeded.
                FB.Init(InitCallback, null);
            }
        }

        private void InitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        public void OnFacebookLogin()
        {
			FacebookController.Instance.SaveTempUserId ();
			InitializeVideoLogo ();
        }

        private void activateAppsFlyer()
        {
            AppsFlyer.setIsDebug(false);
            AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        }

        private void activateSocialPlatform()
        {
            // recommended for debugging:
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;

            // Activate the Google Play Games platform
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        private void loadLoadingScreen()
        {
            // The key is written by LoginSceneController when the player leaves the login scene.
            if(PlayerPrefs.HasKey(LoginScene.LoginSceneController.USER_SELECTED_PROGRESS_ID))
                SceneManager.LoadScene("Loading");
            else
                SceneManager.LoadScene("Login");
        }
	}
}
