using System;
using UnityEngine;

namespace Belritia.Social
{
    /// <summary>
    /// Signs in to the platform's social service and reports achievements to it.
    /// </summary>
    public class SocialManager
    {
        private static SocialManager instance;

        public static SocialManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SocialManager();
                }

                return instance;
            }
        }

        private bool connected;

        public bool IsConnected
        {
            // Both must hold, so after Disconnect this reads false even while the platform user
            // stays authenticated.
            get { return connected && UnityEngine.Social.localUser.authenticated; }
        }

        /// <summary>
        /// The callback may be null; it gets whether the sign-in succeeded.
        /// </summary>
        public void Connect(Action<bool> onConnected)
        {
            UnityEngine.Social.localUser.Authenticate((success) =>
            {
                // Set from the platform's answer, which may arrive after Connect has returned; a
                // failed attempt also clears an earlier success.
                connected = success;
                if (onConnected != null)
                {
                    onConnected(success);
                }
            });
        }

        public void Disconnect()
        {
            connected = false;
        }

        /// <summary>
        /// Reads the platform user directly, so Disconnect does not clear it.
        /// </summary>
        public string GetId()
        {
            return UnityEngine.Social.localUser.id;
        }

        public void ReportProgress(string achievementId, double progress)
        {
            // Progress sent while not connected is dropped, not queued for later.
            if (IsConnected)
            {
                UnityEngine.Social.ReportProgress(achievementId, progress, (success) =>
                {
                    if (!success)
                    {
                        Debug.LogWarning("Social: progress not reported for " + achievementId);
                    }
                });
            }
        }

        public void ShowAchievements()
        {
            UnityEngine.Social.ShowAchievementsUI();
        }
    }
}
