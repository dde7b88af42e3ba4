// Stand-in for the Google Play Games plugin's PlayGamesPlatform (no plugin here): activating it only logs.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static void Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate");
        }
    }
}
