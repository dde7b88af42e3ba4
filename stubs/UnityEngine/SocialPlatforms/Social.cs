// Stand-in for UnityEngine.Social (the platform sign-in, e.g. Google Play Games or Game Center): a local user that signs in at once.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string id
        {
            get { return authenticated ? "local-" + SystemInfo.deviceUniqueIdentifier : "0"; }
        }

        public void Authenticate(Action<bool> callback)
        {
            // Always succeeds at once here; a real platform sign-in may fail or answer later.
            authenticated = true;
            Debug.Log("Social: signed in as " + id);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: progress " + achievementID + " " + progress);
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements shown");
        }
    }
}
