using UnityEngine;
using System;
using UnityEngine.UI;
using WildWestSaga.Tutorial;
using Achievements;
using WildWestSaga.ScriptManagers;
using HeroicDeeds;
using WildWestSaga.WindowHandlers;

namespace HeroicDeeds
{
	/// <summary>
	/// Handles the heroic deeds info and UI.
	/// </summary>
	public class HeroicDeedsManager : ManagerNotificationBase, ITutorialGetLookAtObject
    {
        #region Member Variables

        /// <summary>
        /// Reference to the window.
        /// </summary>
        [Tooltip("Reference to the window.")]
        [SerializeField]
        private WindowHandlerBase window;

        /// <summary>
        /// Handlers for each of the heroic deeds UI elements.
        /// </summary>
        [SerializeField]
        private HeroicDeedHandler[] deedsHandlers;

        /// <summary>
        /// Reference to the shop manager to give gold as reward.
        /// </summary>
        [SerializeField]
        private ShopManager shopMan;

        /// <summary>
        /// Reference to the scroll of deeds to reset it when the window is open.
        /// </summary>
        [Tooltip("Reference to the scroll of deeds to reset it when the window is open.")]
        [SerializeField]
        private RectTransform deedsScrollT;

        /// <summary>
        /// Icons for each deed
        /// </summary>
        [Tooltip("Icons for each deed")]
        [SerializeField]
        private HeroicDeedsIcons deedsIcons;

        /// <summary>
        /// Button to interact or not if there are claimable achievements.
        /// </summary>
        [Tooltip("Button to interact or not if there are claimable achievements.")]
        [SerializeField]
        private Button showOnlyClaimableBtn;

        /// <summary>
        /// True only if we decide to show only the claimable achievements or not.
        /// </summary>
        private bool showingClaimable = false;

        /// <summary>
        /// True only if we already initialised the data of the controller.
        /// </summary>
        private bool initialised = false;

        #endregion Member Variables

        #region Manager Implementation

        /// <summary>
        /// Reset this instance of Heroic Deeds manager. Sets its default values.
        /// </summary>
        /// <param name="withGold">If set to <c>true</c> with gold.</param>
        public override void Reset(bool withGold)
        {
        }

        /// <summary>
        /// Initialises the manager.
        /// </summary>
        public override void Initialise()
        {
            // Only subscribes here; nothing unsubscribes. Calling this more than once would make
            // onShownWindow run more than once per show.
            window.ShowWindowEvent += onShownWindow;
        }

        /// <summary>
        /// Shows the achievements that are claimable only.
        /// </summary>
        public void ShowClaimable()
        {
            // Toggles the filter. updateAchievements switches it back off if nothing is claimable.
            showingClaimable = !showingClaimable;
            updateAchievements();
        }

        /// <summary>
        /// Updates all the data for the achievements when showing the window.
        /// </summary>
        private void onShownWindow()
        {
            updateAchievements();
            this.HasUnlocked = false;
        }

        #endregion Manager Implementation

        #region Update and Setup

        /// <summary>
        /// Setups the UI with the achievements data.
        /// </summary>
        public void SetUp()
        {
            // The guard keeps reward and stage events from being subscribed twice.
            if (!initialised)
            {
                //Setups all the UI
                AchievementsManager achMan = AchievementsManager.Instance;
                AchievementDataDouble[] achievementsRef = achMan.Achievements;

                for (byte i = 0; i < deedsHandlers.Length; ++i)
                {
                    // deedsHandlers[i] pairs with Achievements[i] by position. The icon is looked
                    // up by achievement Id, so DeedsIcons must hold an entry for every Id value.
                    this.deedsHandlers[i].SetUp(achievementsRef[i], this.deedsIcons.DeedsIcons[(int)achievementsRef[i].Id]);
                    this.deedsHandlers[i].EarnRewardEvent += earnedReward;
                }

                //Setups the callback for when a new stage is reached
                achMan.StageChangedEvent += onStageChanged;
                // These fire CheckIfHasUnlocked, which reads the handlers, so the handlers are set
                // up first.
                achMan.StageClaimedEvent += onStageClaimed;

                initialised = true;
            }
        }

        /// <summary>
        /// Registers also the event when a deed is earned, so we can provide the proper amount of gold in the window.
        /// </summary>
        /// <param name="gold">Amount of gold to grant to the player.</param>
        private void earnedReward(int gold)
        {
            // Gold granted here is free gold, given through the shop manager.
            shopMan.GrantFreeGold(gold);
        }

        /// <summary>
        /// Updates the UI of the deeds with their current state.
        /// </summary>
        private void updateAchievements()
        {
            bool hasOneClaimable = false;
            AchievementDataDouble[] achievementsRef = AchievementsManager.Instance.Achievements;
            for (byte i = 0; i < deedsHandlers.Length; ++i)
            {
                deedsHandlers[i].UpdateData(achievementsRef[i]);
                if (!hasOneClaimable && deedsHandlers[i].CanClaimReward())
                {
                    hasOneClaimable = true;
                }
            }

            // If the filter is on but nothing is claimable anymore, it is turned off so the list
            // is not left empty.
            if (showingClaimable)
            {
                if (!hasOneClaimable)
                {
                    this.showingClaimable = !(this.showingClaimable);
                    this.showAllAchievements();
                }
                else
                {
                    this.showOnlyClaimableAchievements();
                }
            }
            else
            {
                this.showAllAchievements();
            }

            // The filter button works only while at least one deed can be claimed.
            this.showOnlyClaimableBtn.interactable = hasOneClaimable;
        }

        private void showAllAchievements()
        {
            for (byte i = 0; i < deedsHandlers.Length; ++i)
            {
                // Business tycoon achievements are shown only once they have some progress; all
                // others are always shown.
                if (deedsHandlers[i].AchievementRef.Id >= AchievementIds.Businesses_First && deedsHandlers[i].AchievementRef.Id <= AchievementIds.Business_19_Tycoon)
                {
                    deedsHandlers[i].gameObject.SetActive(deedsHandlers[i].AchievementRef.Progress > 0);
                }
                else
                {
                    deedsHandlers[i].gameObject.SetActive(true);
                } 
            }
        }

        private void showOnlyClaimableAchievements()
        {
            for (byte i = 0; i < deedsHandlers.Length; ++i)
            {
                deedsHandlers[i].gameObject.SetActive(deedsHandlers[i].CanClaimReward());
            }
        }

        /// <summary>
        /// Handles any missions related tasks when the stage of an achievement changes.
        /// </summary>
        /// <param name="achievement"></param>
        private void onStageChanged(IAchievementData achievement)
        {
            //If any achievement can be claimed, then we update the state of the hero windows
            CheckIfHasUnlocked();
        }

        /// <summary>
        /// Handles any missions related tasks when the stage of an achievement is claimed.
        /// </summary>
        /// <param name="achievement"></param>
        private void onStageClaimed(IAchievementData achievement)
        {
            CheckIfHasUnlocked();
        }

        #endregion Update and Setup

        #region Tutorial

        /// <summary>
        /// Gets the first row claim reward button.
        /// </summary>
        /// <returns>The first row claim reward button.</returns>
        public GameObject GetObjectToLookAt()
        {
            // Returns the first claimable deed in array order, or null when there is none.
            for (byte i = 0; i < deedsHandlers.Length; ++i)
            {
                if (deedsHandlers[i].CanClaimReward())
                {
                    return deedsHandlers[i].GetClaimButtonGo();
                }
            }

            Debug.LogError("Claim button wasn't found.");
            return null;
        }

        #endregion Tutorial

        #region Hero Windows

        /// <summary>
        /// Checks if there is anything we need to inform the player about in this window.
        /// This data should be already updated from the AchievementsManager.
        /// </summary>
        public void CheckIfHasUnlocked()
        {
            // While visible, the list is refreshed in place. updateAchievements does not touch
            // HasUnlocked, which is cleared when the window is shown.
            if (this.window.IsVisible)
            {
                this.updateAchievements();
            }
            else
            {
                // Before SetUp has run, the handlers hold no achievement data, so the check is
                // skipped.
                if (this.initialised)
                {
                    bool shouldUnlock = true;
                    for (byte i = 0; i < this.deedsHandlers.Length; ++i)
                    {
                        if (this.deedsHandlers[i].CanClaimReward())
                        {
                            this.HasUnlocked = true;
                            shouldUnlock = false;
                            break;
                        }
                    }

                    if (shouldUnlock)
                    {
                        this.HasUnlocked = false;
                    }
                }
            }
        }

        #endregion Hero Windows
    }
}
