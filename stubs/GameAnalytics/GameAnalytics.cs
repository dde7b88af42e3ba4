// Stand-in for the GameAnalytics SDK (no SDK here): calls and events are logged.

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            UnityEngine.Debug.Log("GameAnalytics.Initialize");
        }

        public static void SetCustomId(string customId)
        {
            UnityEngine.Debug.Log("GameAnalytics custom id " + customId);
        }

        /// <summary>
        /// Only logs here; the real SDK sends this error event to GameAnalytics.
        /// </summary>
        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            UnityEngine.Debug.Log("GameAnalytics error event " + severity + ": " + message);
        }
    }
}
