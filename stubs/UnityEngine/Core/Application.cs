// Stand-in for UnityEngine.Application (no engine here): paths, version, reachability, Quit and OpenURL, answered from the Host.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        // From UNITY_PERSISTENT_DATA_PATH when set (read each time), else a folder in the user's home; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", "wildwest-standin");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.example.idletycoon"; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Reachability; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    // Unity's sleep timeout values for Screen.sleepTimeout.
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

namespace UnityEngine.Device
{
    // Unity's per-device Application; the game names it only in an unused alias.
    public static class Application
    {
    }
}
