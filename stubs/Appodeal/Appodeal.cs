// Stand-in for Appodeal's static API (no SDK here): an ad is always ready; showing one reports it watched on a later frame.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    /// <summary>
    /// initialize reports a loaded rewarded video to the listener on the next frame. show plays
    /// an ad: the next frame reports it shown, the frame after reports it finished (amount 1,
    /// "reward") and closed with finished = true.
    /// </summary>
    public class Appodeal
    {
        public const int NONE = 0;
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int REWARDED_VIDEO = 128;

        public enum LogLevel
        {
            None,
            Debug,
            Verbose
        }

        private static IRewardedVideoAdListener rewardedVideoListener;
        private static readonly List<KeyValuePair<int, System.Action>> pending = new List<KeyValuePair<int, System.Action>>();
        private static AppodealCallbacks runner;

        public static void disableNetwork(string network)
        {
            Debug.Log("Appodeal.disableNetwork " + network);
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void setLogLevel(LogLevel level)
        {
        }

        public static void muteVideosIfCallsMuted(bool value)
        {
        }

        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            Debug.Log("Appodeal.initialize types " + adTypes + ", consent " + hasConsent);
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                Later(() =>
                {
                    if (rewardedVideoListener != null)
                    {
                        rewardedVideoListener.onRewardedVideoLoaded(false);
                    }
                });
            }
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            return true;
        }

        public static bool show(int adTypes)
        {
            Debug.Log("Appodeal.show " + adTypes);
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                IRewardedVideoAdListener listener = rewardedVideoListener;
                Later(() =>
                {
                    if (listener != null)
                    {
                        listener.onRewardedVideoShown();
                    }
                    Later(() =>
                    {
                        if (listener != null)
                        {
                            listener.onRewardedVideoFinished(1, "reward");
                            listener.onRewardedVideoClosed(true);
                        }
                    });
                });
            }
            return true;
        }

        private static void Later(System.Action action)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("~AppodealCallbacks");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<AppodealCallbacks>();
            }
            pending.Add(new KeyValuePair<int, System.Action>(Time.frameCount, action));
        }

        internal static void DropPending(AppodealCallbacks destroyed)
        {
            if ((object)runner == (object)destroyed)
            {
                runner = null;
                pending.Clear();
            }
        }

        /// <summary>
        /// Runs the callbacks queued on an earlier frame; those queued this frame wait.
        /// </summary>
        internal static void RunPending()
        {
            List<KeyValuePair<int, System.Action>> due = pending.FindAll(e => e.Key < Time.frameCount);
            pending.RemoveAll(e => e.Key < Time.frameCount);
            foreach (KeyValuePair<int, System.Action> p in due)
            {
                p.Value();
            }
        }
    }

    internal class AppodealCallbacks : MonoBehaviour
    {
        private void Update()
        {
            Appodeal.RunPending();
        }

        // The runner goes only when every object does (a host reset): its callbacks go with it.
        private void OnDestroy()
        {
            Appodeal.DropPending(this);
        }
    }
}
