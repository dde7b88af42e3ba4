/*
 * Connects the profile window to the player's parent link, the statistics and news panels, and a
 * set of external links and achievements. Start subscribes to the parent controller's set and
 * cancel events. If no parent is stored yet, Start takes a "parent" deep-link value at once or
 * waits for the deep-link handler to report one. Set, cancel and check requests all go through
 * pReqs and come back to onUpdatedPlayerInfo, which shows an error popup or rechecks the parent
 * info and, unless the change was silent, shows a confirmation. Update refreshes the money
 * statistics about once a second while the window is visible.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine;
using WildWestSaga.Network;
using WildWestSaga.PopUp;
using WildWestSaga.Profile;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.ScriptManagers
{
    public class ProfileManager : ManagerBase
    {
        [SerializeField]
        private WindowHandlerBase window;

        /// <summary>
        /// Assigned only through SetPlayerRequests; the parent event handlers call it directly, so
        /// it has to be set before the parent controller raises those events.
        /// </summary>
        private PlayerRequests pReqs;

        [SerializeField]
        private SettingsController prestige;

        [SerializeField]
        private StatisticsController statistics;

        [SerializeField]
        private NewsController news;

        [SerializeField]
        private ParentController parentCon;

        [SerializeField]
        private HelpController helpCon;

        /// <summary>
        /// True while the pending parent change came from a deep link or TestResponse rather than
        /// the player, so that onUpdatedPlayerInfo skips the confirmation; it is cleared after
        /// every response.
        /// </summary>
        private bool setParentSilently;

        [Tooltip("Reference to the tab manager to force tab opening from script.")] [SerializeField]
        private TabManager tabMan;

        /// <summary>
        /// Frame time summed by Update; at 60 fps (deltaTime about 0.0167) it passes UPDATE_DELAY
        /// after roughly 60 frames, then the money refresh runs and it restarts from zero.
        /// </summary>
        private float timeSinceLastUpdate;

        private const float UPDATE_DELAY = 1f;

        void Start()
        {
            parentCon.PlayerSetParent += onPlayerSetParent;
            parentCon.PlayerCancelParent += onPlayerCancelParent;

            // Deep links are read only when no parent is stored, so a link never replaces an
            // existing parent.
            if (!parentCon.HasParent())
            {
                string parentId = DeepLinksHandler.Instance.GetValue("parent");
                if (string.IsNullOrEmpty(parentId))
                {
                    // No value has arrived yet, so onParentUpdated repeats the same checks when
                    // the handler reports a change.
                    DeepLinksHandler.Instance.UpdatedEvent += onParentUpdated;
                }
                else
                {
                    // Set before SetParent so that the next response handled by
                    // onUpdatedPlayerInfo shows no confirmation.
                    setParentSilently = true;
                    parentCon.SetParent(parentId);
                }
            }
        }

        private void Update()
        {
            timeSinceLastUpdate += Time.deltaTime;
            if (timeSinceLastUpdate > UPDATE_DELAY)
            {
                // updateCash returns without work while the window is hidden, so this costs little
                // when the profile is closed.
                updateCash(moneyHandler.Cash);
                timeSinceLastUpdate = 0f;
            }
        }

        public override void Initialise()
        {
            base.Initialise();
            // Opening the window refreshes the money stats at once instead of waiting for the next
            // Update tick.
            window.ShowWindowEvent += onOpenedWindow;
            parentCon.PlayerCheckEvent += onPlayerCheckEvent;
            helpCon.ShowHelpEvent += onShowHelp;

        }

        /// <summary>
        /// This handles the deep link arriving after Start. An empty value, or a parent already
        /// set, leaves the parent unchanged.
        /// </summary>
        private void onParentUpdated()
        {
            string parentId = DeepLinksHandler.Instance.GetValue("parent");
            if (!string.IsNullOrEmpty(parentId) && !parentCon.HasParent())
            {
                setParentSilently = true;
                parentCon.SetParent(parentId);
            }
        }

        private void onShowHelp()
        {
            // Every window is hidden first so that only the profile window is left open before the
            // tab is forced.
            WindowHandlerBase.HideAll();
            window.Show();
            tabMan.ChangeTab(5, true);
        }

        public override void Reset(bool withGold)
        {
            // The withGold flag is not used; a reset only refreshes the displayed money.
            updateCash(moneyHandler.Cash);
        }

        public void UpdateResetCount(int newCount)
        {
            statistics.UpdateResetsCount(newCount);
        }

        public void UpdateUnlocksEarned(int newCount)
        {
            statistics.UpdateUnlocksEarned(newCount);
        }

        private void updateCash(InfiniteNumber cash)
        {
            // The statistics panel reads its values straight from moneyHandler.
            if (window.IsVisible)
                statistics.UpdateMoney(moneyHandler);
        }

        public void UpdateNews(NewsContent[] newNews)
        {
            news.UpdateNews(newNews);
        }

        public void UpdateScore(ObscuredDouble newScore)
        {
            statistics.UpdateScore(newScore);
        }

        internal void SetPlayerRequests(PlayerRequests requestsPlayer)
        {
            pReqs = requestsPlayer;
        }

        public void TestResponse()
        {
            setParentSilently = true;
            // An empty JObject has no "error" key, so this runs the success path with the
            // confirmation suppressed.
            onUpdatedPlayerInfo(new Newtonsoft.Json.Linq.JObject());        
        }

        private void onUpdatedPlayerInfo(Newtonsoft.Json.Linq.JObject data)
        {
            // Only a missing "error" key counts as success; an entry with any value, even a JSON
            // null, takes the error path.
            if (data["error"] != null)
            {
                PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, "Something went wrong! Please make sure that the family ID you entered is correct.");
                // The popup is left with a single button labelled "OK!", whose callback closes the
                // popup.
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("OK!");
            }
            else
            {
                parentCon.RecheckInfo();
                if (!setParentSilently)
                    parentCon.ShowParentConfirmation();
            }
            // Cleared on both paths so that a later change started by the player shows its
            // confirmation again.
            setParentSilently = false;
        }

        private void onPlayerSetParent(string newParentUid)
        {
            // Set, cancel and check all share onUpdatedPlayerInfo as their response callback.
            pReqs.SetParent(onUpdatedPlayerInfo, newParentUid);
        }

        private void onPlayerCancelParent()
        {
            pReqs.CancelParent(onUpdatedPlayerInfo);
        }

        private void onPlayerCheckEvent()
        {
            pReqs.Check(onUpdatedPlayerInfo);
        }

        private void closePopUp()
        {
            PopUpManager.Instance.ClosePopUp();
        }

        private void onOpenedWindow()
        {
            updateCash(moneyHandler.Cash);
        }

        private void visitUrl(string url)
        {
            Application.OpenURL(url);
        }

        public void VisitFacebookApp()
        {
            visitUrl("https://www.facebook.com/WildWestSaga/");

            //Unlock the achievement
            Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Facebook).Fulfill();
        }

        public void VisitFacebookBelritia()
        {
            visitUrl("https://www.facebook.com/Belritia/");

            //Unlock the achievement
            Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Belritia_Like).Fulfill();
        }

        public void VisitTwitter()
        {
            visitUrl("https://www.facebook.com/");
        }

        public void VisitCompany()
        {
            visitUrl("http://belritia.com/");
        }

        public void VisitPlayStore()
        {
            visitUrl("https://play.google.com/store/apps/details?id=com.belritia.wildwestsaga");
        }

        public void VisitAppStore()
        {
            visitUrl("https://itunes.apple.com/app/wild-west-saga-business-tycoon/id1278919579");
        }

        public void OpenAchievements()
        {
            // When not connected, it connects first and shows achievements only on success; a
            // failed connection only logs a warning.
            if (Belritia.Social.SocialManager.Instance.IsConnected)
                Belritia.Social.SocialManager.Instance.ShowAchievements();
            else
                Belritia.Social.SocialManager.Instance.Connect((success) =>
                {
                    if (success)
                        Belritia.Social.SocialManager.Instance.ShowAchievements();
                    else
                        Debug.LogWarning("Social authentication failed");
                });
        }

        public void OpenFbLogin()
        {
        }

        private void AuthCallback(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                var aToken = AccessToken.CurrentAccessToken;
            }
            else
            {
                Debug.Log("User cancelled login");
            }
        }
    }
}
