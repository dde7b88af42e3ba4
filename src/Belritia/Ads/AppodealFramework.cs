/*
 * Implements the ad backend on the Appodeal SDK, using only the rewarded video ad type. The
 * constructor configures and initializes the SDK, then registers this object as the rewarded video
 * listener. The SDK's close and finish callbacks become the base class's error and watched
 * dispatches. reInit repeats initialization with the stored personalized-ads choice.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Belritia.Ads
{
    public class AppodealFramework : BaseAdsFramework, IRewardedVideoAdListener
    {
        private string appkey = "YOUR_APPODEAL_APP_KEY";

        public AppodealFramework() : base()
        {
            init();
            registerEventHandlers();
        }

        private void init()
        {
            // These settings are applied before initialize, so they are in place when the SDK
            // starts.
            Appodeal.disableNetwork("startapp"); // Remove mediation startapp
            Appodeal.disableNetwork("yandex"); // Remove mediation yandex
            Appodeal.disableNetwork("inmobi"); // Remove mediation inmobi
            Appodeal.disableNetwork("ogury"); // Remove mediation ogury
            Appodeal.disableNetwork("amazon_ads"); // Remove mediation amazon
            Appodeal.disableNetwork("flurry"); // Remove mediation flurry
            Appodeal.disableNetwork("mobvista"); // Remove mediation mobvista
            Appodeal.disableNetwork("mailru");  // Disable MailRu ad network
            Appodeal.disableNetwork("adcolony");  // Disable ADColony ad network
            Appodeal.disableLocationPermissionCheck();
            Appodeal.setLogLevel(Appodeal.LogLevel.None);

            Appodeal.muteVideosIfCallsMuted(true);

            // The personalized-ads choice is read from the stored preferences on every
            // initialization, so a changed choice takes effect on reInit.
            bool hasPersonalizedAds = ObscuredPrefs.GetBool("hasPersonalizedAds");

            Appodeal.initialize(appkey, Appodeal.REWARDED_VIDEO, hasPersonalizedAds);
            
            UnityEngine.Debug.Log("Appodeal - initialized");
        }

        public override void reInit()
        {
            bool hasPersonalizedAds = ObscuredPrefs.GetBool("hasPersonalizedAds");
            Appodeal.initialize(appkey, Appodeal.REWARDED_VIDEO, hasPersonalizedAds);
            UnityEngine.Debug.Log("Appodeal - re-initialized");
        }

        private void registerEventHandlers()
        {
            Appodeal.setRewardedVideoCallbacks(this);
        }

        /// <summary>
        /// Ready only when the SDK reports a rewarded video loaded.
        /// </summary>
        public override bool HasCached()
        {
            return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
        }

        /// <summary>
        /// Shows a rewarded video, the only ad type this backend initializes.
        /// </summary>
        public override void ShowInterstitial()
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }

        public void onRewardedVideoLoaded(bool isPrecache)
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
        }

        public void onRewardedVideoShown()
        {
        }

        /// <summary>
        /// A close without finishing counts as an error. A finished close dispatches nothing here,
        /// because onRewardedVideoFinished reports the success.
        /// </summary>
        public void onRewardedVideoClosed(bool finished)
        {
            if (!finished)
                dispatchErrorWatchingEvent();
        }

        public void onRewardedVideoFinished(double amount, string name)
        {
            dispatchWatchedEvent();
        }
    }
}
