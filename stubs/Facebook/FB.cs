// Stand-in for the Facebook SDK's FB class (no SDK here): a local user signs in at once, with an id made from the device id.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<in T>(T result) where T : IResult;

    /// <summary>
    /// Init and login answer their callbacks immediately. A login always succeeds with the local
    /// user "fb-" + SystemInfo.deviceUniqueIdentifier.
    /// </summary>
    public static class FB
    {
        private static bool isInitialized;

        public static bool IsInitialized
        {
            get { return isInitialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            isInitialized = true;
            Debug.Log("FB.Init: local stand-in, initialized");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken token = new AccessToken("local-token-" + SystemInfo.deviceUniqueIdentifier, "fb-" + SystemInfo.deviceUniqueIdentifier);
            AccessToken.CurrentAccessToken = token;
            Debug.Log("FB.LogInWithReadPermissions: logged in as local user " + token.UserId);
            if (callback != null)
            {
                callback(new LoginResult(token));
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("FB.LogOut");
        }
    }
}
