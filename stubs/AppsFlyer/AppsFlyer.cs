// Stand-in for the AppsFlyer SDK's static AppsFlyer class (no SDK here): calls are logged.
using UnityEngine;

public class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Debug.Log("AppsFlyer.setIsDebug " + shouldEnable);
    }

    public static void setAppID(string appleAppId)
    {
        Debug.Log("AppsFlyer.setAppID " + appleAppId);
    }

    public static void init(string devKey, string callbackObject)
    {
        Debug.Log("AppsFlyer.init, callbacks to " + callbackObject);
    }
}
