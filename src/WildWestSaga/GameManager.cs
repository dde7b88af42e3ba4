/*
 * Acts as the game's central coordinator and keeps a single progress model, progressData, in step
 * with the live managers. Awake builds the network layer, initialises every serialized manager,
 * records the array index of each known manager type and subscribes to their events. Start then
 * loads the local save from ObscuredPrefs through LoadFile and loadState. Gameplay events write
 * state back through saveCurrentState, which runs updateProgress and serialises to JSON. Update
 * uploads a cloud save every few minutes. Pause and resume add offline profits with stepped
 * bonuses, server-approved resets run resetGame, and a backward clock jump reloads the reset
 * snapshot through checkCheat.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga.Ads;
using WildWestSaga.Audio;
using WildWestSaga.Businesses;
using WildWestSaga.CardsAd;
using WildWestSaga.CardsBoost;
using WildWestSaga.Cards;
using WildWestSaga.DailyCheckIn;
using WildWestSaga.IAP;
using WildWestSaga.MakeItRainBoost;
using WildWestSaga.Network;
using WildWestSaga.Outlaws;
using WildWestSaga.Profile;
using WildWestSaga.SackBonus;
using WildWestSaga.SaveLoadData;
using WildWestSaga.ScriptManagers;
using WildWestSaga.StarterPack;
using WildWestSaga.SyncPanel;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.TypesManager;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga
{
    /// <summary>
    /// A scene MonoBehaviour that other code reaches through the static Instance, which Awake
    /// assigns. Most handlers below cast entries of the managers array through the indexes that
    /// initialise records, so those indexes must be set before any event or public method runs.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// This nested delegate hides System.Action inside the class. ResetEvent and
        /// UpdatePatentDailyPurchasesEvent therefore use this parameterless type, and subscribers
        /// need a method with no arguments and no return value.
        /// </summary>
        public delegate void Action();

        public const int VERSION = 16;

        /// <summary>
        /// Order comes from the inspector. initialise calls Initialise on each entry and stores the
        /// position of each recognised type. Each of the eight indexed types has to appear here; an
        /// index left at its default of 0 would make the later casts throw InvalidCastException.
        /// </summary>
        [SerializeField] internal ScriptManagers.ManagerBase[] managers;

        #region Handlers
        [SerializeField] private MoneyHandler moneyHandler;
        /// <summary>
        /// Raised by resetGame after every manager has been reset and any area change has been
        /// applied, but before the reset cards are added and the state is saved.
        /// </summary>
        public event Action ResetEvent;
        /// <summary>
        /// Raised after BuyCard raises a per-quality daily purchase count and at the end of every
        /// loadState, so listeners can refresh patent prices or limits from
        /// ShopPack.DailyPurchases.
        /// </summary>
        public event Action UpdatePatentDailyPurchasesEvent;
        [SerializeField] private EZUpgradeHandler ezUpgraderHandler;
        [SerializeField] private OfflineProfitHandler offlineProfitHandler;
        [SerializeField] private AdsPanelHandler adsHandler;
        [Tooltip("Reference to piano profit booster.")]
        [SerializeField] private ProfitBoosterHandler profitBooster;
        [SerializeField] private SackBonusHandler sackBonusHandler;
        [SerializeField] public IAPManager iapManager;
        [SerializeField] public DailyRewardsWindowHandler dailyRewardsWindowHandler;
        [SerializeField] private StarterPackManager starterPackMan;
        [Tooltip("Settings to listen to the voucher event.")]
        [SerializeField] public SettingsController settingsCon;
        [Tooltip("Handler for score.")]
        [SerializeField] public ScoreHandler scoreHandler;
        [Tooltip("Reference to the ranks manager.")]
        [SerializeField] public Ranks.RanksManager ranksMan;
        [Tooltip("Reference to the loading overlay when waiting a response from server.")]
        [SerializeField] private Belritia.Tools.LoadingOverlay loadingOverlayNetwork;
        [Tooltip("Reference to the loading overlay when waiting a response from server.")]
        [SerializeField] private Belritia.Tools.LoadingOverlay loadingOverlayAds;
        #endregion

        #region ASSET_BUNDLE_CONSTANTS
        /// <summary>
        /// PlayerPrefs key holding the asset bundle version number. The log-in and can-reset server
        /// responses write it, and LoadCards and LoadMaps read it as the version to request.
        /// </summary>
        public const string ASSET_BUNDLE_VERSION_PREF = "ASSET_BUNDLE_VERSION";

        /// <summary>
        /// Created lazily by LoadCards and then reused for later loads; it stays null until the
        /// first call.
        /// </summary>
        public static Belritia.AssetBundleDownloader AssetBundleCardHandler;

        public static Belritia.AssetBundleDownloader AssetBundleMapHandler;
        #endregion

        #region Private_Fields
        internal BusinessesManager colMan;

        [SerializeField] private GameManagerSoundHandler soundHandler;
        [SerializeField] private LevelUpSetsHandler levelUpSets;

        [Tooltip("Handles the change of background images for each area.")]
        [SerializeField] private BackgroundHandler backgroundHandler;
        [SerializeField] private Belritia.ImageDownloader.ImageDownloader imageDownloader;

        [Tooltip("Reference the sync panel window.")]
        [SerializeField] private SyncPanelManager syncPanel;
        [SerializeField] private GameObject popUpTermsGo;

        [Tooltip("Reference to the analytics to send data.")]
        [SerializeField] private Analytics.AnalyticsController analytics;

        /// <summary>
        /// Gold that grantDailyReward gives on every successful daily collection, on top of the
        /// reward for that day.
        /// </summary>
        internal int dailyLoginFreeGold = 30;

        [Tooltip("Reference to cards boost window to assign a shop manager for gold.")]
        [SerializeField] private CardsBoostWindowManager cardsBoostWindow;
        [Tooltip("Reference to cards boost button to open the cards to claim.")]
        [SerializeField] private CardBoostButtonHandler cardsBoostBtnHandler;

        [Tooltip("Window to show cards given to the player.")]
        [SerializeField] private EarnedCardsShowcaseManager earnedCardsShowcaseMan;

        [Tooltip("Reference to Make it Rain Boosters(right side buttons) to assign a shop manager for gold.")]
        [SerializeField] public MakeItRainBoosterManager makeItRainBoosterManager;
        [Tooltip("Used as a temporary value for make it rain profits")]
        public InfiniteNumber makeItRainProfitTemp;

        [SerializeField] private DailyLogInHandler dailyLogInHandler;

        [SerializeField] private CardsAdButtonHandler cardsAdBtnHandler;
        [SerializeField] private CardsAdManager cardAdMan;
        [Tooltip("Chances for each card rarity to be picked from a card bundle.")]
        [SerializeField] private IntegerList[] cardsPackChances;

        [SerializeField] private ShopItemList cardPacks;

        [SerializeField] private GameObject movieGo;
        [SerializeField] private UnityEngine.Video.VideoPlayer videoPlayer;
        [SerializeField] private GameObjectWindowHandler movieRaycastBlocker;

        [SerializeField] private Tutorial.TutorialsManager tutsMan;

        [SerializeField] private Unlockables.UnlocksGalleryManager unlocksGallery;

        /// <summary>
        /// Static and obscured. OnApplicationPause(true) sets it and OnApplicationPause(false)
        /// clears it; LateUpdate reads it to finish a resume.
        /// </summary>
        private static ObscuredBool isPaused = false;
        #endregion

        #region Private_Members
        /// <summary>
        /// Reset cards drawn by calculateResetCards before the reset happens. claimResetCards adds
        /// them and hideMovie shows them, so the same list is both stored and displayed.
        /// </summary>
        private List<int> cardIds;

        /// <summary>
        /// The gold pop-up that hideMovie shows when children's resets earned gold. claimResetCards
        /// checks whether it is visible.
        /// </summary>
        private WindowHandlerBase resetPopUpWindow;
        #endregion Private_Members

        #region Public_Members
        public static string BASE_URL = "https://www.game-server.example/wildwest/frontend/web/";
        public static string BASE_ASSETS_URL = "https://www.game-server.example/WildWestAssets/";

        public WindowHandlerBase updatePopUpWindow;
        /// <summary>
        /// Limits requestLogIn to one server log-in per day. Awake and resetDay clear it;
        /// requestLogIn sets it just before sending.
        /// </summary>
        private bool requestedLogInToday;

        public NetworkRequests netReqs;

        /// <summary>
        /// It contains all the indexed managers so that getting it is not needed at every access.
        /// </summary>
        #region Managers_Indexes
        internal int businessesIndex;
        /// <summary>
        /// Like the other indexes below, filled once by initialise. Each is the position of its
        /// manager type in the managers array.
        /// </summary>
        internal int pioneersIndex;

        internal int upgradesIndex;
        internal int shopIndex;
        internal int outlawsIndex;
        internal int profileIndex;
        internal int cardIndex;
        internal int heroicDeedsIndex;
        #endregion

        /// <summary>
        /// The save model shared by every load and save path. It is replaced wholesale when a file,
        /// cloud save, erased progress or forced load arrives, so code must not hold an old
        /// reference to it across those calls.
        /// </summary>
        public ProgressDataHandler progressData;
        /// <summary>
        /// Holds the cloud save parsed by handlePromptSync while the sync panel waits for a choice.
        /// onKeepCloud swaps it in, and onKeepLocal leaves it unused.
        /// </summary>
        private ProgressDataHandler tempProgressData;
        /// <summary>
        /// Set only for the length of the erase callback, so an OnApplicationQuit that happens
        /// during that callback does not upload the half-rebuilt state.
        /// </summary>
        private bool userErasedProgress;

        /// <summary>
        /// Master switch for writing progress. updateProgress and saveState do nothing while it is
        /// false. loadState clears it during loading, and pausing clears it until LateUpdate sees
        /// the resume.
        /// </summary>
        private bool isSaveFileUnlocked;
        /// <summary>
        /// True while the clock-rollback pop-up is up. checkCheat will not trigger a second
        /// rollback in that time, and onPromptSyncResponse leaves open windows alone so the pop-up
        /// stays visible.
        /// </summary>
        private ObscuredBool showCheatPopUp = false;
        /// <summary>
        /// Set by registerError when a load throws, so saveState refuses to write and the broken
        /// in-memory state cannot overwrite the stored save. A later successful loadState clears
        /// it.
        /// </summary>
        private bool lockSaveForError;
        #endregion Public_Members

        #region Private_Class_Members
        /// <summary>
        /// Tick count at the moment of the last pause (or at Awake). On resume the time away is
        /// measured from it, and it is the start point for offline profit.
        /// </summary>
        private long RegisterProfitsLastTS;

        /// <summary>
        /// Static flag cleared while the app is paused and set again in LateUpdate after the resume
        /// work has run; other code can read it to know whether profits should count.
        /// </summary>
        public static bool RegisterProfits
        {
            get;
            private set;
        }

        /// <summary>
        /// ObscuredPrefs keys for the two stored snapshots: the state at the last reset (also the
        /// rollback target) and the latest save.
        /// </summary>
        private const string LAST_RESET = "asdfasghj";
        private const string LAST_SAVE = "dfjaldfj";
        private const string FILE_EXTENSION = ".json";

        /// <summary>
        /// Result of the most recent checkCheat. While true, updateProgress and saveState write
        /// nothing.
        /// </summary>
        private ObscuredBool isCheat = false;

        /// <summary>
        /// Seconds between periodic cloud saves; with 300 the upload happens about every five
        /// minutes of play.
        /// </summary>
        private int saveFreqInSec = 300;
        /// <summary>
        /// Tick time of the next periodic save. While it is 0, Update skips the periodic save;
        /// initialise sets the first deadline.
        /// </summary>
        private long nextTsToSave;

        /// <summary>
        /// Filled from the log-in response when the server reports an account deletion date,
        /// together with userHasDeletedAccount.
        /// </summary>
        public DateTime deleteAccountDateTime;
        public bool userHasDeletedAccount;
        /// <summary>
        /// Read-only view of the reset counter. loadState sets that counter from the save,
        /// resetGame raises it, and updateProgress writes it back.
        /// </summary>
        public ObscuredInt ResetsCounts
        {
            get
            {
                return resetsCount;
            }
        }

        private ObscuredInt resetsCount = 0;
        /// <summary>
        /// Gold earned from children's resets in the current reset. checkCanReset sets it to -1
        /// first; hideMovie shows the gold pop-up only when it is above 0.
        /// </summary>
        private int tempChildrenEarnedGold = -1;

        #endregion Private_Class_Members

        #region Private_Properties

        /// <summary>
        /// Gold per child reset reported by the server; for example, a child_resets value of 3
        /// gives 3 × 20 = 60 gold.
        /// </summary>
        public const int GOLD_PER_FAMILY_RESET = 20;

        public StarterPackManager StarterPackMan
        {
            get
            {
                return starterPackMan;
            }
        }

        #endregion Private_Properties

        #region Unity_Functions
        /// <summary>
        /// Set in Awake. Any object that reads it before this Awake runs gets null.
        /// </summary>
        public static GameManager Instance { get; private set; }

        /// <summary>
        /// Instance is assigned first so code reached from initialise can already use it. The
        /// network layer is built before initialise because initialise hands netReqs' store, player
        /// and score requests to other handlers.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            requestedLogInToday = false;

            RegisterProfits = true;
            // Starting point for time away in case the first pause comes before anything else
            // updates it.
            RegisterProfitsLastTS = DateTime.UtcNow.Ticks;

            UTNotifications.Manager.Instance.Initialize(false);

            netReqs = new NetworkRequests(new Belritia.Network.NetworkManagerAdapter(BASE_URL, loadingOverlayNetwork));
            // The network manager can ask for a cloud-versus-local choice or request a save for a
            // game update; both answers are routed to the handlers below.
            netReqs.NetMan.PromptSyncResponseEvent += onPromptSyncResponse;
            netReqs.NetMan.UpdateGameEvent += onUpdateGame;

            Achievements.AchievementsManager.Instance.Initialise();
            initialise();

            // Set unique PLAYER ID for game analytics
            GameAnalyticsSDK.GameAnalytics.SetCustomId(PlayerInfo.GetId());
        }

        // Use this for initialization
        void Start()
        {
            // Start runs after every Awake in the scene, so the managers are initialised and
            // indexed. Pioneer effectiveness is applied before loading so businesses have a value
            // even if no save exists.
            Pioneers.PioneersManager pionMan = (Pioneers.PioneersManager)managers[pioneersIndex];

            colMan = (BusinessesManager)managers[businessesIndex];

            colMan.SetPioneersEffectiveness(pionMan.GetPioneersEffectiveness());

            updateUnlockables();

            soundHandler.ShowInitialVolumePopUp();

            // Loads the latest save or, when there is none, sets up a fresh game. Either way the
            // score handler is initialised inside LoadFile.
            LoadFile(getFileName(LAST_SAVE));

            // On the first run there is no reset snapshot yet. Writing one here means a later
            // clock rollback always has a snapshot to reload.
            if (!checkFileExists(getFileName(LAST_RESET)))
            {
                saveLastReset();
            }

            AdsFramework.AdsFrameworkManagerAdapter.Instance.HasAdReady();

            colMan.beltHandler.updateBeltUI(false);

            // The rank in the loaded save is passed to the score handler, so this must come after
            // LoadFile has replaced progressData.
            scoreHandler.CurrentRank = progressData.userRank;

            makeItRainBoosterManager.InitHandlers();

            // The terms pop-up stays up until ChooseTerms sets clickedTermsPopUp and saves.
            if (!progressData.clickedTermsPopUp)
            {
                popUpTermsGo.SetActive(true);
            }

            // Trophies already earned are sent to the social service again at full progress on
            // each start, using the achievement id found by trophy id and trophy type.
            List<Achievements.TrophyInfo> trophies = Achievements.AchievementsManager.Instance.GetTrophiesEarned();

            foreach (Achievements.TrophyInfo trophyInfo in trophies)
            {
                string achId = Achievements.AchievementsManager.Instance.AchievementsID_Dict[trophyInfo.Id][trophyInfo.type];

                Belritia.Social.SocialManager.Instance.ReportProgress(achId, 100);
            }
        }

        /// <summary>
        /// Escape opens an exit confirmation only when no other window is open, so pressing Escape
        /// with a window open does not trigger it.
        /// </summary>
        void Update()
        {
            if (!WindowHandlerBase.HasOpenWindows() && Input.GetKeyUp(KeyCode.Escape))
            {
                PopUp.PopUpManager.Instance.ChangeYesButtonText("Yes");
                PopUp.PopUpManager.Instance.ShowPopUp(() =>
                {
                    exitApplication();
                }, "Confirm Exit", "Are you sure you want to exit?");
            }

            dailyLogInHandler.Update();

            // Periodic save: once the deadline passes, the state is saved locally and uploaded,
            // and the next deadline is set saveFreqInSec later.
            if (nextTsToSave != 0)
            {
                if (DateTime.UtcNow.Ticks > nextTsToSave)
                {
                    saveToCloud(false);
                    nextTsToSave = DateTime.UtcNow.Ticks + TimeSpan.TicksPerSecond * saveFreqInSec;
                    netReqs.NetMan.SendNextPostRequest();
                }
            }
        }

        /// <summary>
        /// Completes a resume one frame later. OnApplicationPause(false) has already cleared
        /// isPaused and added offline profits while saving was still locked; this turns profit
        /// registration and saving back on.
        /// </summary>
        void LateUpdate()
        {
            if (!isPaused && !RegisterProfits)
            {
                RegisterProfits = true;
                isSaveFileUnlocked = true;

                Debug.Log("Resumed app");
            }
        }

        /// <summary>
        /// Event executed before the game application quits. Last chance to save progress.
        /// </summary>
        void OnApplicationQuit()
        {
            // Skipped while an erase callback is running so the state being rebuilt is not
            // uploaded or used for reminder amounts.
            if (!userErasedProgress)
            {
                saveToCloud(false);
                schedulePlayerComeBackNotification();
            }
        }

        /// <summary>
        /// The style controller outlives the scene, so an unloaded game manager stops saving its
        /// own progress on a style change.
        /// </summary>
        void OnDestroy()
        {
            StyleController.Instance.ChangedStyleEvent -= onChangedStyle;
        }

        /// <summary>
        /// Regaining focus re-runs the clock check against the last save time. It needs a loaded
        /// model and at least one save (lastSaveTs not 0).
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (progressData != null && progressData.lastSaveTs != 0 && hasFocus)
            {
                checkCheat(progressData.lastSaveTs);
            }
        }

        /// <summary>
        /// Pausing saves and uploads, schedules return reminders, then locks saving and stores the
        /// pause time. Resuming checks the clock, refreshes the boosters and pays offline profit
        /// from that stored time.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                saveToCloud(false);
                schedulePlayerComeBackNotification();

                isPaused = true;
                RegisterProfits = false;
                isSaveFileUnlocked = false;
                RegisterProfitsLastTS = DateTime.UtcNow.Ticks;
            }
            else
            {
                if (isPaused)
                {
                    checkCheat(progressData.lastSaveTs);

                    isPaused = false;

                    profitBooster.UpdateCountdown();
                    adsHandler.CalculateAdBonus();

                    // For example, an absence of 3 minutes gives TotalMinutes = 3, which is above
                    // 1, so the offline profit window is shown; after 40 seconds the profit is
                    // added without a window.
                    TimeSpan timeDifference = new TimeSpan(DateTime.UtcNow.Ticks - RegisterProfitsLastTS);
                    // Bonuses are worked out from the pause time, so ads or boosters that ran out
                    // during the absence only cover the part before they expired.
                    List<TimestampBonus> offlineBonuses = calculateOfflineBonuses(progressData, RegisterProfitsLastTS);
                    Dictionary<string, float> activeBonuses = getActiveBonuses(progressData);

                    showOfflineProfits(RegisterProfitsLastTS, progressData.businessesCollectTimestamps, offlineBonuses,
                        activeBonuses, timeDifference.TotalMinutes > 1);
                    // Handles a day change during the absence without opening the reward window.
                    checkDailyReward(progressData, false);

                    // check for available ads and set claim ads panel in case there are more than a specific number
                    cardsAdBtnHandler.CheckToUpdateAds();

                    // update ad system state
                    AdsFramework.AdsFrameworkManagerAdapter.Instance.HasAdReady();
                }
            }

            Debug.Log("OnApplicationPause: " + pause);
        }

        public void exitApplication()
        {
            Application.Quit();
        }

        #endregion Unity_Functions

        #region Utility_Functions

        /// <summary>
        /// Returns the name unchanged; every key for ObscuredPrefs goes through here.
        /// </summary>
        private string getFileName(string simpleFileName)
        {
            return simpleFileName;
        }

        /// <summary>
        /// Saves the terms choice in progressData and also under its own ObscuredPrefs key, then
        /// reinitialises the ads framework only when the player accepts.
        /// </summary>
        public void ChooseTerms(bool accepted)
        {
            progressData.clickedTermsPopUp = true;
            progressData.hasPersonalizedAds = accepted;

            ObscuredPrefs.SetBool("hasPersonalizedAds", accepted);

            progressData.hasCountryKeep = accepted;

            saveCurrentState();

            if (accepted)
            {
                Belritia.Ads.AdsFrameworkManager.Instance.ReInitialise();
            }
        }

        /// <summary>
        /// Schedules three return reminders, at 2, 10 and 30 days. For each one, profit from now to
        /// that day is projected from the current collect timestamps and bonuses. If the projection
        /// is above zero the long message includes the amount; otherwise the short message is used.
        /// Each reminder uses its own notification id, so scheduling again replaces the earlier
        /// ones. Nothing is scheduled when the global reminder setting is off.
        /// </summary>
        private void schedulePlayerComeBackNotification()
        {        
            if(!progressData.notificationsEnabled[(int)NotificationSetting.GlobalReminder])
            {
                return;
            }

            BusinessesManager colMan = GetCollectorsManager();
            InfiniteNumber projectedProfits = new InfiniteNumber();

            TimeSpan duration;
            DateTime dt;
            List<TimestampBonus> bonuses = new List<TimestampBonus>(4);
            Dictionary<string, float> activeBonuses = new Dictionary<string, float>();

            string title = "Wild West Saga";

            string bigMessage = "Your businesses miss you, your horse misses you and ";
            string bigMessageEnd = " Wild Dollars are waiting to jump into your pockets! Make a " +
                    "strong comeback like a true legend of the West and collect those profits!";

            string smallMsg = "The town-business is going downhill without your financial wisdom. Make a strong comeback like a true legend of the West and make some dineros!";

            duration = new TimeSpan(2, 0, 0, 0);

            // The bonus list and dictionary are cleared and refilled for this span, so the same
            // two collections serve all three reminders.
            updateScheduleProfits(duration, out dt, ref bonuses, ref activeBonuses);
            projectedProfits.SetAmount(colMan.CalculateOfflineProfits(duration, DateTime.UtcNow.Ticks, colMan.GetCollectTimestamps(), bonuses, activeBonuses));

            // Gets a projection from the businesses manager for a span starting now. Amount is
            // compared with zero to choose between the two message forms.
            if (projectedProfits.Amount > 0)
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, bigMessage + projectedProfits.ToStringMinimal("n2", false, 3) + bigMessageEnd, (int)NotificationType.GlobalReminder);
            }
            else
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, smallMsg, (int)NotificationType.GlobalReminder);
            }

            duration = new TimeSpan(10, 0, 0, 0);

            updateScheduleProfits(duration, out dt, ref bonuses, ref activeBonuses);
            projectedProfits.SetAmount(colMan.CalculateOfflineProfits(duration, DateTime.UtcNow.Ticks, colMan.GetCollectTimestamps(), bonuses, activeBonuses));

            if (projectedProfits.Amount > 0)
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, bigMessage + projectedProfits.ToStringMinimal("n2", false, 3) + bigMessageEnd, (int)NotificationType.GlobalReminder1);
            }
            else
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, smallMsg, (int)NotificationType.GlobalReminder1);
            }

            duration = new TimeSpan(30, 0, 0, 0);

            updateScheduleProfits(duration, out dt, ref bonuses, ref activeBonuses);
            projectedProfits.SetAmount(colMan.CalculateOfflineProfits(duration, DateTime.UtcNow.Ticks, colMan.GetCollectTimestamps(), bonuses, activeBonuses));

            if (projectedProfits.Amount > 0)
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, bigMessage + projectedProfits.ToStringMinimal("n2", false, 3) + bigMessageEnd, (int)NotificationType.GlobalReminder2);
            }
            else
            {
                UTNotifications.Manager.Instance.ScheduleNotification((int)duration.TotalSeconds, title, smallMsg, (int)NotificationType.GlobalReminder2);
            }
        }

        /// <summary>
        /// Fills the bonus timeline for a span from now to now + duration, returned as endDt.
        /// Dancer steps and the piano expiry are cut off at endDt rather than at now, and the
        /// active multipliers are taken from the live handlers. Both collections are cleared first.
        /// </summary>
        private void updateScheduleProfits(TimeSpan duration, out DateTime endDt, ref List<TimestampBonus> bonuses, ref Dictionary<string, float> activeBonuses)
        {
            endDt = DateTime.UtcNow.Add(duration);

            // calculate bonus ticks
            bonuses.Clear();
            activeBonuses.Clear();

            // Example: an ad bonus ending 5 h from now gives steps at +5 h with x2, +3 h with x3
            // and +1 h with x4. The next step, at -1 h, is already past, so the loop stops,
            // provided MAX_AD_BONUS allows x4.
            if (adsHandler.Data.AdExpirationTs > DateTime.UtcNow.Ticks)
            {
                int adBonus = 2;
                long stepTs = adsHandler.Data.AdExpirationTs;

                // Same stepped x2, x3 and so on, every 2 hours, as the offline calculation, but
                // projected forward and capped at the reminder's end time instead of now.
                while (stepTs > DateTime.UtcNow.Ticks && adBonus <= AdsPanelHandler.MAX_AD_BONUS)
                {
                    if (stepTs < endDt.Ticks)
                    {
                        bonuses.Add(new TimestampBonus(stepTs, adBonus, "dancer"));
                    }
                    else
                    {
                        bonuses.Add(new TimestampBonus(endDt.Ticks, adBonus, "dancer"));
                    }

                    ++adBonus;
                    stepTs -= TimeSpan.TicksPerHour * 2;
                }
            }

            // The piano bonus is added only when it expires between now and endDt; a booster that
            // outlasts the whole span adds no timestamp entry.
            DateTime profitBoosterExpiration = profitBooster.Data.GetExpirationDateTime();
            if (profitBoosterExpiration.Ticks > DateTime.UtcNow.Ticks && profitBoosterExpiration.Ticks < endDt.Ticks)
            {
                if (profitBoosterExpiration.Ticks < endDt.Ticks)
                {
                    bonuses.Add(new TimestampBonus(profitBoosterExpiration.Ticks, 2.0f, "piano"));
                }
                else
                {
                    bonuses.Add(new TimestampBonus(endDt.Ticks, 2.0f, "piano"));
                }
            }

            // add present active bonuses
            if (adsHandler.Data.AdExpirationTs > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("dancer", (int)adsHandler.AdBonus);
            }

            if (profitBooster.Data.GetExpirationDateTime().Ticks > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("piano", profitBooster.BoosterMultiplier);
            }

            if (sackBonusHandler.ActiveBonusEndTs > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("sack", sackBonusHandler.BoostBonusMultiplier);
            }
        }

        /// <summary>
        /// Only cancels. For every setting that is off, the matching scheduled notification is
        /// removed (the global reminder removes all three ids); turning a setting back on schedules
        /// nothing here.
        /// </summary>
        public void UpdateAllNotificationSettings()
        {
            if(!progressData.notificationsEnabled[(int)NotificationSetting.GoldAvailable])
            {
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.GoldAvailable);
            }

            if(!progressData.notificationsEnabled[(int)NotificationSetting.FreeReset])
            {
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.FreeReset);
            }

            if(!progressData.notificationsEnabled[(int)NotificationSetting.AdReady])
            {
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.AdReady);
            }

            if(!progressData.notificationsEnabled[(int)NotificationSetting.GlobalReminder])
            {
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.GlobalReminder);
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.GlobalReminder1);
                UTNotifications.Manager.Instance.CancelNotification((int)NotificationType.GlobalReminder2);
            }
        }

        /// <summary>
        /// Reports a newly earned trophy to the social service at 100 progress, looked up by
        /// achievement id and then trophy type.
        /// </summary>
        private void onEarnedTrophy(Achievements.AchievementIds achievementId, string achievementTrophyType, double achProgress)
        {
            string achId = Achievements.AchievementsManager.Instance.AchievementsID_Dict[achievementId][achievementTrophyType];

            Belritia.Social.SocialManager.Instance.ReportProgress(achId, 100);
        }
        /// <summary>
        /// Called once from initialise, after the manager indexes are known. OnDestroy removes only
        /// the style subscription.
        /// </summary>
        private void addListeners()
        {
            ((CardsManager)managers[cardIndex]).CardsChangedEvent += onCardsChanged;

            BusinessesManager businessesMan = (BusinessesManager)managers[businessesIndex];
            businessesMan.UpdatedLevelBonusesEvent += onUpdatedLevelBonuses;

            Pioneers.PioneersManager pionMan = (Pioneers.PioneersManager)managers[pioneersIndex];
            pionMan.OnPioneersChanged += onInvestorEffectivenessChanged;

            UpgradesManager upgradesMan = (UpgradesManager)managers[upgradesIndex];
            upgradesMan.CashUpgradeBoughtEvent += onCashUpgradeBought;
            upgradesMan.InvestorUpgradeBoughtEvent += onPioneerUpgradeBought;

            ShopManager shopMan = (ShopManager)managers[shopIndex];
            shopMan.GoldBoughtEvent += onGoldBought;

            OutlawsManager outlawsMan = (OutlawsManager)managers[outlawsIndex];
            outlawsMan.BoughtOutlawEvent += onEZUpgraderBought;
            outlawsMan.BoughtEvent += onManagerBought;

            adsHandler.BonusChangedEvent += onAdBonusChanged;
            profitBooster.BoosterChangedEvent += onProfitBoosterChanged;
            sackBonusHandler.BonusChangedEvent += onBonusChanged;
            StyleController.Instance.ChangedStyleEvent += onChangedStyle;

            cardsBoostWindow.ItemBoughtEvent += onCardsBoosterBought;
            makeItRainBoosterManager.ItemBoughtEvent += onBuyBooster;
            cardsBoostWindow.BoughtCardsEvent += onCardsBoughtEvent;

            settingsCon.ClaimVoucherEvent += onVoucherClaimed;
            settingsCon.EditUsernameEvent += onUsernameEdited;

            Achievements.AchievementsManager.Instance.EarnedTrophyEvent += onEarnedTrophy;

            dailyLogInHandler.EnableDailyEvent += onEnableDailyEvent;

            cardAdMan.BoughtBooster += onBoughtExtraCard;

            iapManager.BuyBoosterEvent += onBuyBooster;
            iapManager.CheckProgressEvent += onCheckProgress;

            offlineProfitHandler.DoubleProfits += onOfflineProfitsDoubled;
        }

        /// <summary>
        /// Sends the code to the server. A success response can hold voucherReward (gold),
        /// voucherCardReward (a card pack id) or both, and the message is built from whichever are
        /// present. A failure carries voucher_error: 1 for an unknown code, 2 for already redeemed
        /// with a redeemed date, 3 for expired with an expired date.
        /// </summary>
        void onVoucherClaimed(string code)
        {
            netReqs.RequestsPlayer.ClaimVoucher((response) =>
            {
                if (response["voucherReward"] != null || response["voucherCardReward"] != null)
                {
                    string msg = "Your voucher has given you ";
                    UnityAction action = () =>
                    {
                        closePopUp();
                    };
                    
                    if (response["voucherReward"] != null)
                    {
                        int reward = response["voucherReward"].ToObject<int>();

                        ((ShopManager)managers[shopIndex]).BoughtGold(reward);

                        msg += (reward + " Gold Coins");
                    }

                    if (response["voucherReward"] != null && response["voucherCardReward"] != null)
                    {
                        msg += " and ";
                    }

                    if (response["voucherCardReward"] != null)
                    {
                        int cardPackId = response["voucherCardReward"].ToObject<int>();

                        // Pack ids above the last configured pack fall to the last one; for
                        // example, 9 with four configured packs becomes 3.
                        cardPackId = Math.Min(cardPackId, cardsPackChances.Length - 1);

                        // The cards are added at once; the showcase opens only when the player
                        // confirms the pop-up, through the replaced action below.
                        List<int> ids = GetFreeCardPack((CardShopPack)cardPackId);
                        msg += ("a free " + cardPacks.Items[cardPackId].description + " patent pack");

                        action = () =>
                        {
                            closePopUp();
                            earnedCardsShowcaseMan.ShowCards(ids);
                        };
                    }

                    msg += "!";
                    
                    PopUp.PopUpManager.Instance.ShowPopUp(action, msg);
                    PopUp.PopUpManager.Instance.HideNoButton();
                    PopUp.PopUpManager.Instance.ChangeYesButtonText("Yee-Haw!");
                    
                    // The input is cleared only on success, so a mistyped code stays in place for
                    // correction.
                    settingsCon.ClearVoucherInput();
                }
                else
                {
                    int error = response["voucher_error"].ToObject<int>();

                    switch (error)
                    {
                        case 1:

                            PopUp.PopUpManager.Instance.ShowPopUp(() =>
                             {
                                 closePopUp();
                             }, "Whoops!", "This voucher code does not exist!");

                            PopUp.PopUpManager.Instance.HideYesButton();
                            PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");

                            break;
                        case 2:

                            PopUp.PopUpManager.Instance.ShowPopUp(() =>
                            {
                                closePopUp();
                            }, "Whoops!", "This voucher code has already been redeemed! Redeem date/ time: " + response["redeemed"].ToObject<string>() + " UTC");

                            PopUp.PopUpManager.Instance.HideYesButton();
                            PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");

                            break;
                        case 3:

                            PopUp.PopUpManager.Instance.ShowPopUp(() =>
                            {
                                closePopUp();
                            }, "Whoops!", "This voucher code has expired! Expiration date/ time: " + response["expired"].ToObject<string>() + " UTC");

                            PopUp.PopUpManager.Instance.HideYesButton();
                            PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");

                            break;
                        default:

                            Debug.LogError("Uknown voucher error code: " + error);

                            break;
                    }
                }
            }, code);   
        }

        /// <summary>
        /// The new name is accepted only when the response has no username_error and echoes back
        /// the same username; anything else shows the server's error text.
        /// </summary>
        void onUsernameEdited(string username)
        {
            netReqs.RequestsPlayer.EditUsername((response) =>
            {
                if (response["username_error"] == null && response["username"] != null && response["username"].ToObject<string>().Equals(username))
                {                  
                    settingsCon.username = username;
                    settingsCon.usernameTextField.text = username;

                    PopUp.PopUpManager.Instance.CloseChangeUsernamePopUp();

                    // Ranks are reset only when the ranks manager already holds a username, so
                    // rank data is refreshed for the new name.
                    if (!string.IsNullOrEmpty(ranksMan.username))
                    {
                        ranksMan.ResetRanks();
                    }
                }
                else
                {
                    int error = response["username_error"].ToObject<int>();
                    string text = response["error"].ToObject<string>();

                    PopUp.PopUpManager.Instance.ShowPopUp(() =>
                    {
                        closePopUp();
                    }, text);

                    PopUp.PopUpManager.Instance.HideYesButton();
                    PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");
                }
            }, username);
        }

        /// <summary>
        /// The server answers with a fresh progress JSON, which replaces progressData and is
        /// applied without a clock check. The unlock flags of pioneers and upgrades are cleared and
        /// each upgrade tab's UI is reset. After that the new state is saved and the notification
        /// settings are applied.
        /// </summary>
        public void onEraseProgress()
        {
            netReqs.RequestsPlayer.EraseProgress((response) =>
            {
                if (response["progressErased"] != null)
                {
                    userErasedProgress = true;

                    string progress = response["progressErased"].ToString();
                    JObject parsedProgress = JObject.Parse(progress);

                    progressData = new ProgressDataHandler(parsedProgress);

                    soundHandler.ClosedPopUps();

                    try
                    {
                        // Passing false skips the clock check and the daily reward check, and sets
                        // every business collect timestamp to 0.
                        loadState(progressData, false);
                        ((Pioneers.PioneersManager)managers[pioneersIndex]).HasUnlocked = false;
                        ((UpgradesManager)managers[upgradesIndex]).HasUnlocked = false;

                        BaseUpgradesTabManager[] typesMans = ((UpgradesManager)managers[upgradesIndex]).upgradeTypesManagers;

                        for (int i = 0; i < typesMans.Length; ++i)
                        {
                            typesMans[i].ResetUI();
                        }

                        // Cleared only after a successful load, so the saveCurrentState below can
                        // write; after a failure registerError leaves it set.
                        lockSaveForError = false;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Something went wrong: " + e.Message + ", callstack: " + e.StackTrace);

                        registerError(e.Message, e.StackTrace);
                        initialiseGameState();
                    }

                    // After a load failure this write is refused, because registerError set
                    // lockSaveForError.
                    saveCurrentState();

                    PopUp.PopUpManager.Instance.ShowPopUp(() =>
                    {
                        closePopUp();
                    }, "Progress erased successfully!");

                    PopUp.PopUpManager.Instance.HideNoButton();
                    PopUp.PopUpManager.Instance.ChangeYesButtonText("Yee-Haw!");

                    // update the belt
                    colMan.beltHandler.updateBeltUI(false);

                    UpdateAllNotificationSettings();
                    settingsCon.UpdateNotificationsSprite();

                    userErasedProgress = false;
                }
            });
        }

        /// <summary>
        /// Raised when the daily log-in handler marks a new day; checks the reward state without
        /// opening the window.
        /// </summary>
        void onEnableDailyEvent()
        {
            // check if the reward should be shown or not
            checkDailyReward(progressData, false);
        }

        void onBoughtExtraCard()
        {
            calculateBoughtBoosters();
        }

        /// <summary>
        /// Records the claim time both in the save and on the cards boost button, which keeps them
        /// in step.
        /// </summary>
        void onCardsBoughtEvent()
        {
            progressData.CardsClaimedTimestamp = DateTime.UtcNow.Ticks;
            cardsBoostBtnHandler.LastClaimTimestamp = progressData.CardsClaimedTimestamp;
        }

        /// <summary>
        /// Each purchase raises one counter in the save, pushes all three counters to the boost
        /// window, and refreshes the bought-boosters list. An unknown id throws before anything is
        /// saved.
        /// </summary>
        void onCardsBoosterBought(IAP.ShopItemData boughtItem)
        {
            switch ((string)boughtItem.id)
            {
                case "KeepMoreFreeCards":
                    ++progressData.CardBoosterGetAmount;
                    break;
                case "ShowMoreFreeCards":
                    ++progressData.CardBoosterShowAmount;
                    break;
                case "GetRarerFreeCards":
                    ++progressData.CardBoosterFree;
                    break;
                default:
                    throw new Exception("Uknown choice: " + (string)boughtItem.id);
            }

            cardsBoostWindow.UpdateCardsData(progressData.CardBoosterShowAmount, progressData.CardBoosterGetAmount, progressData.CardBoosterFree);
            calculateBoughtBoosters();

            saveCurrentState();
        }

        void onChangedStyle(Styles newStyle)
        {
            // Reads the style from the controller rather than from the event argument.
            progressData.SetStyle(StyleController.Instance.Style);

            saveCurrentState();
        }

        /// <summary>
        /// Applies the sack reward: free gold of BonusModifier, a random profit multiplier of
        /// BonusModifier, or cash equal to city profits divided by BonusModifier.
        /// </summary>
        private void onBonusChanged()
        {
            switch (sackBonusHandler.BonusType)
            {
                case SackBonusHandler.RandomBonusType.Gold:

                    ((ShopManager)managers[shopIndex]).GrantFreeGold(sackBonusHandler.BonusModifier);

                    break;
                case SackBonusHandler.RandomBonusType.Boost:

                    ((BusinessesManager)managers[businessesIndex]).SetRandomBonusMultiplier(sackBonusHandler.BonusModifier);

                    break;

                case SackBonusHandler.RandomBonusType.Profits:
                    // Example: city profits of 1,000,000 with a modifier of 50 give 20,000 cash.
                    // The result is rounded and raised to at least 1.
                    ObscuredDouble amount = (double)GetMoneyHandler().CityProfits / sackBonusHandler.BonusModifier;
                    amount = Math.Max(Math.Round(amount), 1);

                    moneyHandler.AddCash(amount);

                    break;
                default:
                    Debug.LogException(new Exception("Unkown random bonus type: " + sackBonusHandler.BonusType));
                    break;
            }

        }

        /// <summary>
        /// Card amounts affect business costs and profits, so those are recalculated before saving
        /// and showing the new score.
        /// </summary>
        private void onCardsChanged()
        {
            ((BusinessesManager)managers[businessesIndex]).CalculateCostsAndProfits();

            saveCurrentState();
            scoreHandler.ShowNewScore();
        }

        private void onProfitBoosterChanged()
        {
            ((BusinessesManager)managers[businessesIndex]).SetProfitBoosterMultiplier(profitBooster.BoosterMultiplier);
            // The piano audio follows whether the booster is active.
            GetComponent<AudioHandler>().SetPianoActive(profitBooster.IsBoosterActive);

            saveCurrentState();
        }

        private void onAdBonusChanged()
        {
            // An inactive ad bonus sets the multiplier back to 1 instead of leaving the last value
            // in place.
            if (adsHandler.IsBonusActive)
            {
                ((BusinessesManager)managers[businessesIndex]).SetAdsMultiplier((int)adsHandler.AdBonus);
            }
            else
            {
                ((BusinessesManager)managers[businessesIndex]).SetAdsMultiplier(1);
            }

            saveCurrentState();
        }

        /// <summary>
        /// Gold purchases also overwrite the reset snapshot, so a later clock rollback reloads a
        /// state that still holds the bought gold.
        /// </summary>
        private void onGoldBought()
        {
            saveLastReset();

            saveToCloud(false);
        }

        /// <summary>
        /// Saves locally first so progressData holds the live values, then uploads its JSON. The
        /// response is ignored. force is passed to the save request unchanged; onKeepLocal passes
        /// true.
        /// </summary>
        public void saveToCloud(bool force)
        {
            saveCurrentState();

            netReqs.RequestsPlayer.Save((response) =>
            {
            }, progressData.ToJsonStr(), force);
            
        }

        /// <summary>
        /// Replaces the model with server-provided progress and applies it without a clock check. A
        /// failure falls back to a fresh game state. Afterwards the belt, notifications and
        /// pioneers are refreshed.
        /// </summary>
        public void handleForceLoad(ProgressDataHandler newProgressData)
        {
            progressData = newProgressData;

            soundHandler.ClosedPopUps();

            try
            {
                loadState(progressData, false);
                lockSaveForError = false;
            }
            catch (Exception e)
            {
                Debug.LogError("Something went wrong: " + e.Message + ", callstack: " + e.StackTrace);

                registerError(e.Message, e.StackTrace);
                initialiseGameState();
            }

            saveCurrentState();

            // update the belt
            colMan.beltHandler.updateBeltUI(false);

            UpdateAllNotificationSettings();
            settingsCon.UpdateNotificationsSprite();

            ((Pioneers.PioneersManager)managers[pioneersIndex]).ForceCheckOnLoad();
        }

        void onCashUpgradeBought(CashUpgrade upgradeRef)
        {
            // Profit, time and level upgrades go to the businesses manager, effectiveness goes to
            // pioneers, and Nothing only saves.
            switch (upgradeRef.UType)
            {
                case UpgradeType.Profit_Increase:
                case UpgradeType.Time_Reduce:
                case UpgradeType.Levels_Increase:
                    ((BusinessesManager)managers[businessesIndex]).AddCashUpgrade(upgradeRef);
                    break;
                case UpgradeType.Investor_Effectiveness:
                    ((Pioneers.PioneersManager)managers[pioneersIndex]).ImproveInvestorEffectiveness(upgradeRef.Value);
                    break;
                case UpgradeType.Nothing:
                    break;
                default:
                    Debug.LogError("Uknown cash upgrade type: " + upgradeRef.UType);
                    break;
            }

            saveCurrentState();

            // Lifetime cash is reported only while saving is unlocked, so upgrades re-applied
            // during loadState are not reported.
            if (isSaveFileUnlocked)
            {
                int areaIndex = GameProgressStatics.GetAreaIndex(((Pioneers.PioneersManager)managers[pioneersIndex]).CurrentData.CityIndex);

                analytics.LifetimeCash(moneyHandler.AreaProfits, areaIndex);
            }

            colMan.beltHandler.updateBeltUI(true);
        }

        void onPioneerUpgradeBought(InvestorUpgrade upgradeRef)
        {
            switch (upgradeRef.IUType)
            {
                case InvestorUpgradeType.Profit_Multiplier:
                case InvestorUpgradeType.Extra_Shops:
                    ((BusinessesManager)managers[businessesIndex]).AddPioneerUpgrade(upgradeRef);                    
                    break;
                case InvestorUpgradeType.Investor_Effectiveness:
                    ((Pioneers.PioneersManager)managers[pioneersIndex]).ImproveInvestorEffectiveness((float)upgradeRef.Value);
                    break;
                default:
                    break;
            }

            saveCurrentState();

            // true is passed here, unlike the false used after loads and resets.
            colMan.beltHandler.updateBeltUI(true);
        }

        /// <summary>
        /// Saves first and then recalculates costs and profits for the newly bought manager.
        /// </summary>
        void onManagerBought()
        {
            saveCurrentState();

            colMan.CalculateCostsAndProfits();
        }

        /// <summary>
        /// Only an outlaw with the EZ_Upgrader role shows the EZ upgrade handler; other roles do
        /// nothing here.
        /// </summary>
        void onEZUpgraderBought(OutlawHandler outlawRef)
        {
            if (outlawRef.Role == OutlawHandler.ManagerRole.EZ_Upgrader)
            {
                ezUpgraderHandler.ShowHide(true);
            }
        }

        /// <summary>
        /// Passes the pioneers' new effectiveness to the businesses, as Start and resetGame do.
        /// </summary>
        void onInvestorEffectivenessChanged()
        {
            Pioneers.PioneersManager pionMan = (Pioneers.PioneersManager)managers[pioneersIndex];
            BusinessesManager collectMan = (BusinessesManager)managers[businessesIndex];

            collectMan.SetPioneersEffectiveness(pionMan.GetPioneersEffectiveness());
        }

        void onUpdatedLevelBonuses()
        {
            updateUnlockables();

            saveCurrentState();
        }

        #endregion

        #region Network_Functions

        #endregion

        #region   Public_Functions

        /// <summary>
        /// Picks uniformly among every card id, since Random.Range with ints excludes the upper
        /// bound. The id list must not be empty, or indexing at 0 fails.
        /// </summary>
        public int GrantRandomCard()
        {
            int[] cardIds = GameDataHandler.Instance.GetCardIds();

            int pickedId = cardIds[UnityEngine.Random.Range(0, cardIds.Length)];

            GrantCard(pickedId);

            return pickedId;
        }

        /// <summary>
        /// As above, but only among ids of one quality; the daily Cards reward uses it with the
        /// quality index cast from the loop counter.
        /// </summary>
        public int GrantRandomCard(CardQualityType quality)
        {
            List<int> cardIds = GameDataHandler.Instance.GetCardIds(quality);

            int pickedId = cardIds[UnityEngine.Random.Range(0, cardIds.Count)];

            GrantCard(pickedId);

            return pickedId;
        }

        /// <summary>
        /// Draws five cards with the pack's rarity weights and adds them to the collection. No gold
        /// is spent and no showcase is shown; the caller does that.
        /// </summary>
        public List<int> GetFreeCardPack(CardShopPack buyPack)
        {
            List<int> ids = new List<int>(5);

            // pick five random cards based on chances and the type of bundle
            int[] chances = cardsPackChances[(int)buyPack].Numbers;

            ObscuredInt count = 5;

            ids.AddRange(CardsManager.GetCardsByChances(chances, count));

            // The lifetime purchase counter counts free packs as well.
            progressData.cardsbought += count;

            CardsManager cardsManager = (CardsManager)managers[cardIndex];
            cardsManager.AddCards(ids.ToArray());

            return ids;
        }

        /// <summary>
        /// Buy a card pack of five cards.
        /// </summary>
        /// <param name="goldCost">The cost of the pack.</param>
        /// <param name="buyPack">The type of bundle of cards to chance the rarity with.</param>
        public List<int> BuyCardPack(int goldCost, CardShopPack buyPack)
        {
            List<int> ids = new List<int>(5);

            // pick five random cards based on chances and the type of bundle
            int[] chances = cardsPackChances[(int)buyPack].Numbers;

            ObscuredInt count = 5;

            ids.AddRange(CardsManager.GetCardsByChances(chances, count));

            progressData.cardsbought += count;

            CardsManager cardsManager = (CardsManager)managers[cardIndex];
            cardsManager.AddCards(ids.ToArray());

            ((ShopManager)managers[shopIndex]).UseUpGold(goldCost);

            earnedCardsShowcaseMan.ShowCards(ids);

            return ids;
        }

        public void GrantCard(int cardId)
        {
            CardsManager cardsManager = (CardsManager)managers[cardIndex];
            cardsManager.AddCard(cardId);
        }

        /// <summary>
        /// Adds the card, then raises the daily purchase counter for the card's quality before
        /// spending gold and notifying listeners.
        /// </summary>
        public void BuyCard(int goldCost, int cardId)
        {
            GrantCard(cardId);

            CardQualityType cardQuality = CardsBoostManager.GetCardQualityType(cardId);
            ++ShopPack.DailyPurchases[(int)cardQuality];
            ((ShopManager)managers[shopIndex]).UseUpGold(goldCost);

            if (UpdatePatentDailyPurchasesEvent != null)
            {
                UpdatePatentDailyPurchasesEvent.Invoke();
            }
        }

        /// <summary>
        /// Runs at the start of resetGame, before anything is cleared, so the card count uses the
        /// pre-reset pioneer totals plus the bought extra-card booster (0 or 1).
        /// </summary>
        void calculateResetCards()
        {
            Pioneers.PioneersManager pionMan = (Pioneers.PioneersManager)managers[pioneersIndex];

            int numCards = pionMan.CalculateCardsEarnedForReset() + progressData.CardsResetEarnedBooster;

            int[] chances = pionMan.GetCardProbabilitiesFromReset(numCards);

            cardIds = CardsManager.GetCardsByChances(chances, numCards);
        }

        /// <summary>
        /// Adds the cards drawn by calculateResetCards. If the children-gold pop-up is visible, a
        /// handler is attached that removes itself when that pop-up hides.
        /// </summary>
        void claimResetCards()
        {
            CardsManager cardsManager = (CardsManager)managers[cardIndex];

            cardsManager.AddCards(cardIds.ToArray());

            if (resetPopUpWindow != null && resetPopUpWindow.IsVisible)
            {
                resetPopUpWindow.HideWindowEvent += onResetGoldPopUpHidden;
            }

        }

        /// <summary>
        /// Draws the requested number of random cards for each of the four qualities, adds them in
        /// one call and shows them; the capacity is the sum of the four counts.
        /// </summary>
        public void AddCardsOfQualities(int plain, int special, int unique, int master)
        {
            List<int> ids = new List<int>(plain + special + unique + master);

            ids.AddRange(CardsManager.GetRandomCardsOfQuality(CardQualityType.Plain, plain));
            ids.AddRange(CardsManager.GetRandomCardsOfQuality(CardQualityType.Special, special));
            ids.AddRange(CardsManager.GetRandomCardsOfQuality(CardQualityType.Unique, unique));
            ids.AddRange(CardsManager.GetRandomCardsOfQuality(CardQualityType.Master, master));

            CardsManager cardsManager = (CardsManager)managers[cardIndex];
            cardsManager.AddCards(ids.ToArray());

            earnedCardsShowcaseMan.ShowCards(ids);
        }

        /// <summary>
        /// Cast through the stored index; usable only after initialise.
        /// </summary>
        public BusinessesManager GetCollectorsManager()
        {
            return (BusinessesManager)managers[businessesIndex];
        }

        public ShopManager GetShopManager()
        {
            return (ShopManager)managers[shopIndex];
        }

        public MoneyHandler GetMoneyHandler()
        {
            return moneyHandler;
        }

        public Boolean IsProfitBoosterReady()
        {
            return profitBooster.IsBoosterReady;
        }

        public Boolean isProfitBoosterActive()
        {
            return profitBooster.IsBoosterActive;
        }

        #endregion Public_Functions

        #region Private_Functions

        /// <summary>
        /// Order matters. Managers are initialised and indexed before anything casts them. Area 0
        /// and business names are registered in the static progress data before listeners are
        /// added. The network requests are handed out after the ads framework starts. The first
        /// periodic save deadline is set last.
        /// </summary>
        private void initialise()
        {
            imageDownloader.SetUrl(BASE_ASSETS_URL);

            progressData = new ProgressDataHandler();
            CardPreview.Initialise(imageDownloader);

            ScriptManagers.ManagerBase.SetMoneyHandler(moneyHandler);

            // run property awake functions and give indexed values of some
            for (int i = 0; i < managers.Length; ++i)
            {
                // Each manager's own Initialise runs before its index is recorded. An entry
                // matching none of the eight types is initialised but not indexed.
                managers[i].Initialise();

                if (managers[i] is BusinessesManager)
                {
                    businessesIndex = i;
                }
                else if (managers[i] is Pioneers.PioneersManager)
                {
                    pioneersIndex = i;
                }
                else if (managers[i] is UpgradesManager)
                {
                    upgradesIndex = i;
                }
                else if (managers[i] is ShopManager)
                {
                    shopIndex = i;
                }
                else if (managers[i] is OutlawsManager)
                {
                    outlawsIndex = i;
                }
                else if (managers[i] is ProfileManager)
                {
                    profileIndex = i;
                }
                else if (managers[i] is CardsManager)
                {
                    cardIndex = i;
                }
                else if (managers[i] is HeroicDeeds.HeroicDeedsManager)
                {
                    heroicDeedsIndex = i;
                }
            }

            // A math type index of 0, 1 or 2 from the attribution callbacks is stored in
            // progressData; -1 or 3 and above leave it unchanged. The static index is set to 0 in
            // both cases.
            if (CustomAppsFlyerTrackerCallbacks.Instance && CustomAppsFlyerTrackerCallbacks.Instance.MathTypeIndex != -1 &&
                CustomAppsFlyerTrackerCallbacks.Instance.MathTypeIndex < 3)
            {
                GameProgressStatics.UpgradeTypeIndex = 0;
                progressData.UpgradeTypeIndex = CustomAppsFlyerTrackerCallbacks.Instance.MathTypeIndex;
            }
            else
            {
                GameProgressStatics.UpgradeTypeIndex = 0;
            }

            GameProgressStatics.ChangeAreaData(0, GetCollectorsManager().GetAreaBusinessIds(0));

            GameProgressStatics.RegisterBusinessNames(GetCollectorsManager().GetAllBusinessNames());
            GameProgressStatics.RegisterAllAreaBusinesses(GetCollectorsManager().GetBusinessToAllAreas());

            // The sack handler, boost windows and ads handler get the shop manager here, so their
            // gold purchases go through the one shop instance.
            sackBonusHandler.RegisterGameManager(this);
            cardsBoostWindow.RegisterShopManager((ShopManager)managers[shopIndex]);
            makeItRainBoosterManager.RegisterShopManager((ShopManager)managers[shopIndex]);
            adsHandler.RegisterShopManager((ShopManager)managers[shopIndex]);

            addListeners();

            AdsFramework.AdsFrameworkManagerAdapter.Instance.Initialise(loadingOverlayAds);
            iapManager.SetNetworks(netReqs.RequestsStore);
            ((ProfileManager)managers[profileIndex]).SetPlayerRequests(netReqs.RequestsPlayer);
            if(BelritiaUserController.Instance != null)
            {
                BelritiaUserController.Instance.SetPlayerRequests(netReqs.RequestsPlayer);
            }

            ((HeroicDeeds.HeroicDeedsManager)managers[heroicDeedsIndex]).SetUp();

            ranksMan.AssignScoreNetwork(netReqs.RequestsScore);

            checkPlatform();

            syncPanel.KeepCloudEvent += onKeepCloud;
            syncPanel.KeepLocalEvent += onKeepLocal;

            // The first periodic upload happens saveFreqInSec after Awake, for example 300
            // seconds.
            nextTsToSave = DateTime.UtcNow.Ticks + TimeSpan.TicksPerSecond * saveFreqInSec;
        }

        /// <summary>
        /// The platforms are checked in order and the first enabled one wins; it grants 250 free
        /// gold and records the platform name in progressData. This runs from initialise, before
        /// any save is loaded.
        /// </summary>
        void checkPlatform()
        {
            if (Belritia.Kongregate.KongregateControl.Instance != null && Belritia.Kongregate.KongregateControl.Instance.IsEnabled)
            {
                // grant one time gold for kongregate
                ((ShopManager)managers[shopIndex]).GrantFreeGold(250);
                progressData.Platform = "kongregate";
            }
            else if (FacebookController.Instance != null && FacebookController.Instance.IsEnabled)
            {
                // grant one time gold for facebook
                ((ShopManager)managers[shopIndex]).GrantFreeGold(250);
                progressData.Platform = "facebook";
            }
            else if (SteamManager.Instance != null && SteamManager.Instance.steamEnabled)
            {
                // grant one time gold for steam                    
                ((ShopManager)managers[shopIndex]).GrantFreeGold(250);
                progressData.Platform = "steam";
            }
        }

        /// <summary>
        /// Cards are drawn before anything is cleared. The reset counter goes up and is passed to
        /// profile and tutorials. Money and every manager are reset. If the city's area changed,
        /// area profits and area state are reset too. After that, listeners are notified, the reset
        /// cards are added, both the latest save and the reset snapshot are written, and the reset
        /// is sent to the server. The belt is updated and the reset movie plays.
        /// </summary>
        private void resetGame(bool withGold)
        {

            calculateResetCards();

            Pioneers.PioneersManager pm = (Pioneers.PioneersManager)managers[pioneersIndex];
            // The area is read before the managers reset so it can be compared with the area
            // afterwards.
            int oldAreaIndex = GameProgressStatics.GetAreaIndex(pm.CurrentData.CityIndex);

            resetsCount++;
            ((ProfileManager)managers[profileIndex]).UpdateResetCount(resetsCount);
            Tutorial.Conditions.TutorialCondition.UpdateResetsCount(resetsCount);

            moneyHandler.Reset(withGold);

            for (int i = 0; i < managers.Length; ++i)
            {
                managers[i].Reset(withGold);
            }

            profitBooster.ResetProfitBooster();
            updateUnlockables();

            // A free reset hides the EZ upgrader; a gold reset leaves it shown.
            if (!withGold)
            {
                ezUpgraderHandler.ShowHide(false);
            }

            GetCollectorsManager().SetPioneersEffectiveness(pm.GetPioneersEffectiveness());

            int newAreaIndex = GameProgressStatics.GetAreaIndex(pm.CurrentData.CityIndex);
            if (newAreaIndex != oldAreaIndex)
            {
                moneyHandler.ResetAreaProfits();
                pm.ResetArea();
                changeArea(newAreaIndex);
            }

            Tutorial.TutorialsManager.Instance.Stop();

            ResetEvent?.Invoke();

            // Comes after ResetEvent so the reset cards count in the state that is then saved.
            claimResetCards();

            // The reset snapshot is written from the state just after the reset, so a later clock
            // rollback returns the player to this point.
            saveCurrentState();
            saveLastReset();

            requestReset();

            scoreHandler.ShowNewScore();

            colMan.beltHandler.updateBeltUI(false);

            // play a movie to give the magic effect to the player
            playResetMovie();

            Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("user_progress_reset", new Belritia.Analytics.FirebaseParameters[]
            {
                new Belritia.Analytics.FirebaseParameters("town", (long)resetsCount),
                new Belritia.Analytics.FirebaseParameters("withGold", withGold.ToString())
            });

            Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("level_up", "level", (int)resetsCount);
        }

        /// <summary>
        /// Plays the reset video from the streaming assets folder behind a raycast blocker. It ends
        /// when the blocker window hides or after a 15 second timer, whichever comes first; both
        /// routes go to hideMovie.
        /// </summary>
        private void playResetMovie()
        {
            string streamingAssetsMovie = "resetVideo.mp4";

            string uri = System.IO.Path.Combine(Application.streamingAssetsPath, streamingAssetsMovie);
            
            videoPlayer.source = UnityEngine.Video.VideoSource.Url;
            videoPlayer.url = uri;

            movieRaycastBlocker.Show();

            movieRaycastBlocker.GetComponent<WindowHandlerBase>().HideWindowEvent += onHiddenWindow;

            movieGo.SetActive(true);
            videoPlayer.Play();            

            Invoke("hideMovie", 15.0f);
        }

        private void onHiddenWindow()
        {
            hideMovie();
        }

        /// <summary>
        /// The pending timer is cancelled and the hide handler removed first, so a call from one
        /// route is not followed by a second from the other. Cards are shown directly, or after the
        /// gold pop-up is confirmed when children's resets paid gold.
        /// </summary>
        private void hideMovie()
        {
            CancelInvoke("hideMovie");

            videoPlayer.Stop();
            movieRaycastBlocker.GetComponent<WindowHandlerBase>().HideWindowEvent -= onHiddenWindow;
            movieGo.SetActive(false);
            movieRaycastBlocker.Hide();

            if (tempChildrenEarnedGold > 0)
            {
                resetPopUpWindow = PopUp.PopUpManager.Instance.ShowPopUp(() =>
                {
                    earnedCardsShowcaseMan.ShowCards(cardIds);
                    closePopUp();
                }, "You earned " + tempChildrenEarnedGold + " gold from your adopted children.").GetComponent<WindowHandlerBase>();

                PopUp.PopUpManager.Instance.HideNoButton();
                PopUp.PopUpManager.Instance.ChangeYesButtonText("OK!");
                // The pop-up cannot be closed by a fade click or by input, so the cards are only
                // shown through its button.
                PopUp.PopUpManager.Instance.DisableCloseOnInputOrFade();
            }
            else
            {
                earnedCardsShowcaseMan.ShowCards(cardIds);
            }
        }

        private void onResetGoldPopUpHidden()
        {
            resetPopUpWindow.HideWindowEvent -= onResetGoldPopUpHidden;
        }

        /// <summary>
        /// Changes the background, registers the new area's business ids, moves the collectors,
        /// lets every manager recalculate for the area, and refreshes the unlockables.
        /// </summary>
        private void changeArea(int newArea)
        {
            backgroundHandler.ChangeEra(newArea);

            GameProgressStatics.ChangeAreaData(newArea, GetCollectorsManager().GetAreaBusinessIds(newArea));
            GetCollectorsManager().SetCollectorAreas(newArea);

            foreach (ManagerBase man in managers)
            {
                man.RecalculateArea();
            }

            updateUnlockables();
        }

        public int getCurrentAreaIndex()
        {
            return (int)GameProgressStatics.CurrentArea;
        }

        /// <summary>
        /// Takes the first two entries of the level bonus counts: the first goes to the profile as
        /// unlocks earned, and both go to the gallery together with the active and bought bonus
        /// lists.
        /// </summary>
        private void updateUnlockables()
        {
            BusinessesManager colMan = GetCollectorsManager();
            ProfileManager profMan = (ProfileManager)managers[profileIndex];

            int[] levelBonuses = colMan.GetLevelBonusesCount();

            profMan.UpdateUnlocksEarned(levelBonuses[0]);

            unlocksGallery.SetActiveBusinessIds(colMan.GetAllCollectorLevelBonuses());
            unlocksGallery.UpdateUnlockedList(colMan.GetAllCollectorLevelBonusesBought());
            unlocksGallery.SetUnlocks(levelBonuses[0], levelBonuses[1]);
        }

        /// <summary>
        /// Creates the downloader on first use and loads the cards bundle at the version in
        /// PlayerPrefs. PlayerPrefs.GetInt returns 0 when the key is absent.
        /// </summary>
        public static void LoadCards()
        {
            if(AssetBundleCardHandler == null)
            {
                AssetBundleCardHandler = new Belritia.AssetBundleDownloader(BASE_ASSETS_URL + "AssetBundles/");
            }
            
            AssetBundleCardHandler.LoadAsset("cards", (uint)PlayerPrefs.GetInt(ASSET_BUNDLE_VERSION_PREF));
        }

        public static void LoadMaps()
        {
            if (AssetBundleMapHandler == null)
            {
                AssetBundleMapHandler = new Belritia.AssetBundleDownloader(BASE_ASSETS_URL + "AssetBundles/");
            }

            AssetBundleMapHandler.LoadAsset("map", (uint)PlayerPrefs.GetInt(ASSET_BUNDLE_VERSION_PREF));
        }

        /// <summary>
        /// Sends a load request; the response is not used here.
        /// </summary>
        public void LoadFromCloud()
        {
            netReqs.RequestsPlayer.Load((response) =>
            {
            });
        }

        /// <summary>
        /// Takes the live state into the model and uploads it with force set, after hiding the sync
        /// panel.
        /// </summary>
        private void onKeepLocal()
        {
            updateProgress();

            syncPanel.GetComponent<WindowHandlerBase>().Hide();

            saveToCloud(true);
        }

        /// <summary>
        /// Adopts the cloud save held since handlePromptSync and applies it without a clock check;
        /// a failure falls back to a fresh state. The result is saved locally and the belt,
        /// notifications and pioneers are refreshed.
        /// </summary>
        private void onKeepCloud()
        {
            syncPanel.GetComponent<WindowHandlerBase>().Hide();

            progressData = tempProgressData;

            soundHandler.KeepCloudSave();
            try
            {
                loadState(progressData, false);
                lockSaveForError = false;
            }
            catch (Exception e)
            {
                Debug.LogError("Something went wrong: " + e.Message + ", callstack: " + e.StackTrace);

                registerError(e.Message, e.StackTrace);
                initialiseGameState();
            }

            saveCurrentState();

            PopUp.PopUpManager.Instance.ShowPopUp(() =>
            {
                closePopUp();
            }, "Progress from the cloud has been loaded successfully!");

            PopUp.PopUpManager.Instance.HideNoButton();
            PopUp.PopUpManager.Instance.ChangeYesButtonText("Yee-Haw!");

            // update the belt
            colMan.beltHandler.updateBeltUI(false);

            UpdateAllNotificationSettings();
            settingsCon.UpdateNotificationsSprite();

            ((Pioneers.PioneersManager)managers[pioneersIndex]).ForceCheckOnLoad();
        }

        /// <summary>
        /// The offline profit window reports a profit to add again; the amount is added straight to
        /// cash.
        /// </summary>
        void onOfflineProfitsDoubled(InfiniteNumber profit)
        {
            moneyHandler.AddCash(profit.Amount);
        }

        /// <summary>
        /// Expiry times come from the given progress, while the multipliers come from the live
        /// handlers. The sack bonus uses only the live handler.
        /// </summary>
        private Dictionary<string, float> getActiveBonuses(ProgressDataHandler progress)
        {
            // add present active bonuses
            Dictionary<string, float> activeBonuses = new Dictionary<string, float>();

            if (progress.AdsData.AdExpirationTs > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("dancer", (int)adsHandler.AdBonus);
            }

            if (progress.ProfitBooster.GetExpirationDateTime().Ticks > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("piano", profitBooster.BoosterMultiplier);
            }

            if (sackBonusHandler.ActiveBonusEndTs > DateTime.UtcNow.Ticks)
            {
                activeBonuses.Add("sack", sackBonusHandler.BoostBonusMultiplier);
            }

            return activeBonuses;
        }

        private List<TimestampBonus> calculateOfflineBonuses(ProgressDataHandler progress, long lastTs)
        {
            // calculate bonus ticks
            List<TimestampBonus> bonuses = new List<TimestampBonus>(4);

            if (progress.AdsData.AdExpirationTs > lastTs)
            {
                int adBonus = 2;

                // Rebuilds the stepped ad bonus, as AdsPanelHandler's 2 hour tiers. Each step moves
                // 2 hours earlier and raises the multiplier by one, starting at x2 and never
                // exceeding MAX_AD_BONUS. For example, an expiry 5 h after lastTs gives steps at
                // expiry, expiry-2h and expiry-4h with x2, x3 and x4. Any step later than now is
                // capped at now.
                for (long stepTs = progress.AdsData.AdExpirationTs; stepTs > lastTs && adBonus <= AdsPanelHandler.MAX_AD_BONUS; ++adBonus, stepTs -= TimeSpan.TicksPerHour * 2)
                {
                    if (stepTs < DateTime.UtcNow.Ticks)
                    {
                        bonuses.Add(new TimestampBonus(stepTs, adBonus, "dancer"));
                    }
                    else
                    {
                        bonuses.Add(new TimestampBonus(DateTime.UtcNow.Ticks, adBonus, "dancer"));
                    }
                }
            }

            // The piano adds one x2 entry when it expired after lastTs, at its expiry time or at
            // now if it is still running.
            DateTime profitBoosterExpiration = progress.ProfitBooster.GetExpirationDateTime();
            if (profitBoosterExpiration.Ticks > lastTs)
            {
                if (profitBoosterExpiration.Ticks < DateTime.UtcNow.Ticks)
                {
                    bonuses.Add(new TimestampBonus(profitBoosterExpiration.Ticks, 2.0f, "piano"));
                }
                else
                {
                    bonuses.Add(new TimestampBonus(DateTime.UtcNow.Ticks, 2.0f, "piano"));
                }
            }

            // The sack bonus follows the same pattern, with the handler's multiplier instead of a
            // fixed x2.
            if (sackBonusHandler.ActiveBonusEndTs > lastTs)
            {
                if (sackBonusHandler.ActiveBonusEndTs < DateTime.UtcNow.Ticks)
                {
                    bonuses.Add(new TimestampBonus(sackBonusHandler.ActiveBonusEndTs, sackBonusHandler.BoostBonusMultiplier, "sack"));
                }
                else
                {
                    bonuses.Add(new TimestampBonus(DateTime.UtcNow.Ticks, sackBonusHandler.BoostBonusMultiplier, "sack"));
                }
            }

            return bonuses;
        }

        /// <summary>
        /// Profit covers lastSaveTs up to now, and is added to cash whenever it is above zero. The
        /// window is shown only when showAd is true. The return value tells loadState whether
        /// anything was paid, which marks the state as worth saving.
        /// </summary>
        private Boolean showOfflineProfits(long lastSaveTs, long[] businessesCollectTimestamps, List<TimestampBonus> bonuses, Dictionary<string, float> activeBonuses, Boolean showAd)
        {
            BusinessesManager colMan = GetCollectorsManager();

            double profit = colMan.CalculateOfflineProfits(new TimeSpan(DateTime.UtcNow.Ticks - lastSaveTs), lastSaveTs, businessesCollectTimestamps, bonuses, activeBonuses);

            if (profit > 0)
            {
                moneyHandler.AddCash(profit);

                if (showAd)
                {
                    offlineProfitHandler.UpdateInfo(new TimeSpan(DateTime.UtcNow.Ticks - lastSaveTs), new InfiniteNumber(profit));
                    offlineProfitHandler.Show();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// An information pop-up with only the no button, labelled "Ok"; its callback does nothing.
        /// </summary>
        private void showNotEnoughGoldPopUp(int missingGold)
        {
            PopUp.PopUpManager.Instance.ShowPopUp(() =>
            {
                doNothing();
            }, "You need " + missingGold + " more gold to buy this item.");

            PopUp.PopUpManager.Instance.HideYesButton();
            PopUp.PopUpManager.Instance.ChangeNoButtonText("Ok");
        }

        private void doNothing()
        {
        }

        /// <summary>
        /// Takes the live state into the model first, then lists the boosters that count as fully
        /// bought. For example, a keep amount of 2 (above 1), a show amount of 4 (above 3), or a
        /// rare-card level reaching the length of the cost table each adds its id. The set is
        /// passed to the IAP manager.
        /// </summary>
        void calculateBoughtBoosters()
        {
            updateProgress();

            HashSet<string> boughtBoosters = new HashSet<string>();

            if (progressData.CardBoosterGetAmount > 1)
            {
                boughtBoosters.Add("KeepMoreFreeCards");
            }

            if (progressData.CardBoosterShowAmount > 3)
            {
                boughtBoosters.Add("ShowMoreFreeCards");
            }

            if (progressData.CardBoosterFree >= cardsBoostWindow.RarerCardsCosts.Numbers.Length)
            {
                boughtBoosters.Add("GetRarerFreeCards");
            }

            if ((int)cardAdMan.CardsKept > (int)CardsAdManager.INIT_CARDS_KEPT)
            {
                boughtBoosters.Add("PaysBetter");
            }

            // The ad chances booster counts as bought once the index reaches the last chance tier.
            if (progressData.CardAdsChancesIndex >= cardAdMan.CardChances.Length - 1)
            {
                boughtBoosters.Add("IncreaseAdChances");
            }

            if (progressData.CardsResetEarnedBooster > 0)
            {
                boughtBoosters.Add("GetAnExtra");
            }

            iapManager.UpdateBoughtBoosters(boughtBoosters);
        }

        /// <summary>
        /// Profit from running businesses only, per second multiplied by the hours in seconds. For
        /// example, 150 per second over 2 hours gives 150 × 2 × 3600 = 1,080,000.
        /// </summary>
        public double GetMakeItRainProfit(int hours)
        {
            // computed profit per hour calculation
            BusinessesManager colMan = GetCollectorsManager();

            InfiniteNumber profitHour = new InfiniteNumber();

            profitHour.SetAmount(colMan.GetProfitsPerSecondForRunningBusinesses() * hours * 3600);

            return profitHour.Amount;
        }

        public string GetBoosterBuyDescription(ShopItemData buyItem)
        {
            StringBuilder sb = new StringBuilder();

            switch ((string)buyItem.id)
            {
                case "MakeItRain":
                    InfiniteNumber profitMade = new InfiniteNumber(GetMakeItRainProfit((int)buyItem.AdditionalValue));

                    // Every "{x}" in the extended description is replaced with the profit for the
                    // item's hours, formatted the same way as the return reminders.
                    sb.Append(System.Text.RegularExpressions.Regex.Replace(buyItem.DescriptionExtended, "{x}", profitMade.ToStringMinimal("n2", false, 3)));

                    break;
                case "TuneThePiano":
                case "Indefatigable":
                case "PaysBetter":
                case "IncreaseAdChances":
                case "KeepMoreFreeCards":
                case "ShowMoreFreeCards":
                case "GetRarerFreeCards":
                case "GetAnExtra":
                    sb.Append(buyItem.DescriptionExtended);
                    break;
                // Unknown ids fall back to the short description and log an error instead of
                // throwing.
                default:
                    sb.Append(buyItem.description);
                    Debug.LogError("Uknown item id for booster description: " + (string)buyItem.id);
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// TimeWarp's value is a number of days. For example, a value of 1 gives 1 × 24 × 60 × 60 =
        /// 86,400 seconds of profit in the text. Any other type not listed throws.
        /// </summary>
        private string getGoldUpgradeBuyConfirmationDescription(GoldUpgrade upgradeRef)
        {
            string desc = "Are you ready to spend " + upgradeRef.Cost + " Gold Bars";

            switch (upgradeRef.GUType)
            {
                case GoldUpgradeType.TimeWarp:

                    BusinessesManager colMan = GetCollectorsManager();

                    int seconds = (int)upgradeRef.Value * 24 * 60 * 60;

                    InfiniteNumber profitMade = new InfiniteNumber(colMan.GetProfitAmountForDuration(false, seconds));

                    desc += (" and collect " + profitMade.ToStringMinimal(string.Empty, false, 3) + "?");

                    break;
                case GoldUpgradeType.Flux:
                    desc += (" and add x" + upgradeRef.Value + " boost to your profits?");
                    break;
                case GoldUpgradeType.InvestorEffectiveness:
                    desc += (" and improve profit from investors by x" + upgradeRef.Value + "?");
                    break;
                case GoldUpgradeType.Multiplier:
                    desc += (" and increase your profits by a x" + upgradeRef.Value + "?");
                    break;
                case GoldUpgradeType.Ads:
                    desc += (" to add x" + upgradeRef.Value + " to your ad profit bonus?");
                    break;
                default:
                    throw new Exception("Uknown gold upgrade type: " + upgradeRef.GUType);
            }

            return desc;
        }

        /// <summary>
        /// Applies the booster, then spends cost and saves. The gold is spent after the switch for
        /// every id, including one that only logs an error.
        /// </summary>
        void onBuyBooster(ShopItemData boosterToBuy, int cost)
        {
            switch ((string)boosterToBuy.id)
            {
                case "MakeItRain":

                    InfiniteNumber profit;

                    if (makeItRainProfitTemp != null)
                    {
                        profit = makeItRainProfitTemp;
                    }
                    else
                    {
                        profit = new InfiniteNumber(GetMakeItRainProfit((int)boosterToBuy.AdditionalValue));
                    }

                    moneyHandler.AddCash(profit.Amount);

                    // The bought hours are added to the save's running total.
                    progressData.boostHoursBought += (int)boosterToBuy.AdditionalValue;

                    break;
                case "TuneThePiano":

                    profitBooster.MakeBoosterReady();

                    break;
                case "Indefatigable":
                    // 60 × 60 × 4 = 14,400 seconds, so four hours of active piano booster.
                    profitBooster.ActivateBooster(60 * 60 * 4, true);
                    break;
                case "PaysBetter":

                    // Sets the kept-cards count to the initial value plus one, keeping the current
                    // chances tier.
                    cardAdMan.ChangeBonuses((int)CardsAdManager.INIT_CARDS_KEPT + 1, cardAdMan.ActiveChancesIndex);

                    calculateBoughtBoosters();

                    break;
                case "IncreaseAdChances":

                    // Moves the chances up by one tier and keeps the current kept count.
                    cardAdMan.ChangeBonuses((int)cardAdMan.CardsKept, cardAdMan.ActiveChancesIndex + 1);

                    calculateBoughtBoosters();

                    break;
                case "KeepMoreFreeCards":
                case "ShowMoreFreeCards":
                case "GetRarerFreeCards":

                    // Reuses the cards booster path, which also saves, so the state is saved again
                    // below after the gold is spent.
                    onCardsBoosterBought(boosterToBuy);
                    break;
                case "GetAnExtra":

                    // Set to 1 rather than raised, so buying it again still gives one extra reset
                    // card.
                    progressData.CardsResetEarnedBooster = 1;

                    calculateBoughtBoosters();

                    break;
                default:
                    Debug.LogError("Uknown item id for booster: " + (string)boosterToBuy.id);
                    break;
            }

            ((ShopManager)managers[shopIndex]).UseUpGold(cost);

            saveCurrentState();
        }

        public void SetMakeItRainProfitTemp(ShopItemData boosterToBuy)
        {
            makeItRainProfitTemp = new InfiniteNumber(GetMakeItRainProfit((int)boosterToBuy.AdditionalValue));
        }

        /// <summary>
        /// Reads last log-in and streak from newData but writes to the live progressData. Example:
        /// last log-in yesterday gives a difference of 1 and keeps the streak; two or more days
        /// gives a reset to 0; a stored date later than today gives a negative difference, which
        /// resets to 0 and marks the reward uncollected. It returns true when a new reward became
        /// available.
        /// </summary>
        private Boolean checkDailyReward(ProgressDataHandler newData, bool showWindow)
        {
            Boolean rewardReady = false;

            long lastTimestamp = newData.dailyRewardsLastLogIn;
            int consecutiveDays = newData.dailyRewardsDays;

            DateTime lastDt = new DateTime(lastTimestamp);

            int daysDifference = (DateTime.UtcNow.Date - lastDt.Date).Days;

            if (daysDifference >= 1)
            {
                if (daysDifference > 1)
                {
                    // reset
                    consecutiveDays = 0;
                    progressData.UpdateDailyRewardTimestamp(consecutiveDays);
                }
                else
                {
                    // A negative streak on a next-day log-in is set to 0 and keeps the old
                    // timestamp instead of taking a new one.
                    if (consecutiveDays < 0)
                    {
                        consecutiveDays = 0;
                        progressData.UpdateDailyRewardTimestamp(consecutiveDays, lastTimestamp);
                    }
                    else
                    {
                        progressData.UpdateDailyRewardTimestamp(consecutiveDays);
                    }
                }

                if (showWindow)
                {
                    showDailyReward(consecutiveDays, false);
                }

                // A new day makes the reward collectable again, clears the daily purchase counts
                // and asks for a new log-in.
                progressData.dailyRewardsCollected = false;

                resetDay();

                Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Always_Here).IncrementByOne();

                rewardReady = true;
            }
            else if (daysDifference < 0)
            {
                progressData.UpdateDailyRewardTimestamp(0);
                progressData.dailyRewardsCollected = false;
                rewardReady = true;
            }
            else
            {
                // Same day: the stored collected flag is kept, and the window opens only if asked
                // and not yet collected.
                Boolean isCollected = newData.dailyRewardsCollected;
                if (showWindow && !isCollected)
                {
                    showDailyReward(consecutiveDays, isCollected);
                }

                progressData.dailyRewardsCollected = isCollected;
                progressData.UpdateDailyRewardTimestamp(consecutiveDays, lastTimestamp);
            }

            // The handler is updated in all three branches, so its state matches the model.
            dailyLogInHandler.ChangeIsCollected(progressData.dailyRewardsCollected);

            return rewardReady;
        }

        /// <summary>
        /// Some resets are done when the day changes
        /// </summary>
        void resetDay()
        {
            // Daily patent purchase counts go back to zero before patent costs are recalculated.
            // requestedLogInToday is cleared so requestLogIn can contact the server again.
            ShopPack.ResetDailyPurchases();

            iapManager.UpdatePatentsCosts();

            requestedLogInToday = false;
            requestLogIn();
        }

        public void CheckToShowDailyReward()
        {
            checkDailyReward(progressData, true);
        }

        public void ShowDailyReward()
        {
            showDailyReward(progressData.dailyRewardsDays, progressData.dailyRewardsCollected);
        }

        void onDailyRewardClosed()
        {
            dailyRewardsWindowHandler.CollectEvent -= onCollectDailyReward;
            dailyRewardsWindowHandler.ClosedWindowEvent -= onDailyRewardClosed;
        }

        void onCollectDailyReward(DailyCheckInReward reward)
        {
            requestCollect(reward);
        }

        private void showDailyReward(int consecutiveDaysFull, bool isCollected)
        {
            // The full streak is wrapped to a reward slot; for example, with 7 reward days, day 9
            // shows slot 2 while the full count is still passed for display.
            int consecutiveDays = consecutiveDaysFull % dailyRewardsWindowHandler.GetRewardsMaxDays();

            DailyCheckInReward reward = dailyRewardsWindowHandler.GetReward(consecutiveDays);

            dailyRewardsWindowHandler.ShowWindow(consecutiveDays, getDailyRewardAmount(reward), isCollected, consecutiveDaysFull);
            // Subscribes on every show. onDailyRewardClosed and the collect response remove the
            // collect handler again so it is not called twice; onDailyRewardClosed removes itself.
            dailyRewardsWindowHandler.CollectEvent += onCollectDailyReward;
            dailyRewardsWindowHandler.ClosedWindowEvent += onDailyRewardClosed;
        }

        /// <summary>
        /// The display amount: gold, dancer and piano amounts pass through. Cash is the profit for
        /// Amount hours (Amount × 3600 seconds). Cards is the sum of all card counts.
        /// </summary>
        private InfiniteNumber getDailyRewardAmount(DailyCheckInReward reward)
        {
            switch (reward.Reward)
            {
                case RewardType.Gold:
                    return new InfiniteNumber((double)reward.Amount);
                case RewardType.Cash:
                    ObscuredDouble profit = ((BusinessesManager)managers[businessesIndex]).GetProfitAmountForDuration(false, (int)reward.Amount * 60 * 60);

                    return new InfiniteNumber(profit);
                case RewardType.Cards:
                    int total = 0;

                    for (int i = 0; i < reward.CardAmounts.Length; ++i)
                    {
                        total += reward.CardAmounts[i];
                    }

                    return new InfiniteNumber(total);
                case RewardType.Dancer:
                    return new InfiniteNumber((double)reward.Amount);
                case RewardType.Piano:
                    return new InfiniteNumber((double)reward.Amount);
                default:
                    Debug.LogException(new Exception("Unkown daily reward type: " + reward.Reward));
                    return new InfiniteNumber();
            }
        }

        /// <summary>
        /// Gives the base daily gold plus the reward for the slot, records the streak, recalculates
        /// profits, marks the reward collected and saves.
        /// </summary>
        private void grantDailyReward(DailyCheckInReward reward, int consecutiveDays)
        {
            ShopManager sm = ((ShopManager)managers[shopIndex]);

            sm.GrantFreeGold(dailyLoginFreeGold);

            switch (reward.Reward)
            {
                case RewardType.Gold:
                    sm.GrantFreeGold((int)(double)getDailyRewardAmount(reward).Amount);
                    break;
                case RewardType.Cash:

                    // Cash is paid as the profit of running businesses for Amount hours.
                    InfiniteNumber profitMade = new InfiniteNumber(GetMakeItRainProfit((int)reward.Amount));

                    moneyHandler.AddCash(profitMade.Amount);
                    break;
                case RewardType.Cards:
                    List<int> ids = new List<int>(16);

                    for (int i = 0; i < reward.CardAmounts.Length; ++i)
                    {
                        // The outer index is the quality, so CardAmounts[i] cards of quality i are
                        // drawn one at a time.
                        for (int n = 0; n < reward.CardAmounts[i]; ++n)
                        {
                            ids.Add(GrantRandomCard((CardQualityType)i));
                        }
                    }

                    earnedCardsShowcaseMan.ShowCards(ids);

                    break;
                case RewardType.Dancer:
                    // The dancer reward adds Amount hours of ad bonus time as ticks.
                    adsHandler.AddBonusTicks(new TimeSpan((int)reward.Amount, 0, 0).Ticks);
                    break;
                case RewardType.Piano:
                    profitBooster.ActivateBooster((int)reward.Amount * 60 * 60, true);
                    break;
                default:
                    Debug.LogException(new Exception("Unkown daily reward type: " + reward.Reward));
                    break;
            }

            progressData.UpdateDailyRewardTimestamp(consecutiveDays);
            ((BusinessesManager)managers[businessesIndex]).CalculateCostsAndProfits();

            progressData.dailyRewardsCollected = true;
            dailyLogInHandler.ChangeIsCollected(true);
            saveCurrentState();
        }

        Boolean checkFileExists(String filename)
        {
            return ObscuredPrefs.HasKey(filename);
        }

        /// <summary>
        /// Compares now with the last save time. Example: a save at 12:00:00 read at 11:59:45 is
        /// -15 s and passes; at 11:59:00 it is -60 s, below -30 s, so the reset snapshot is
        /// reloaded and the warning pop-up appears. isCheat keeps the result for the save gates.
        /// </summary>
        Boolean checkCheat(long lastTimestamp)
        {
            TimeSpan timeDiff = new TimeSpan(DateTime.UtcNow.Ticks - lastTimestamp);

            const long tolerance = 30; // seconds

            const long maxTolerance = TimeSpan.TicksPerSecond * tolerance;

            // The tolerance is negative because only backward time travel counts. A gap of -30 s
            // or more is allowed, which absorbs small clock corrections. While a rollback's pop-up
            // is up, the snapshot it reloads and saves is not checked again.
            if (timeDiff.Ticks < -maxTolerance && !showCheatPopUp)
            {
                showCheatPopUp = true;

                // The snapshot is reloaded before the pop-up opens, and the pop-up can only be
                // closed with its button.
                revertToLastResetNoButton();

                PopUp.PopUpHandler prompt = PopUp.PopUpManager.Instance.ShowPopUp(() =>
                {
                    hideCheatPopUp();
                }, "It seems that the machine's clock has changed. The game will be loaded to the last reset.");

                PopUp.PopUpManager.Instance.HideNoButton();
                PopUp.PopUpManager.Instance.ChangeYesButtonText("OK!");

                prompt.DisableClickOnFade();
                prompt.DisableKeyboardInput();

                isCheat = true;
            }
            else
            {
                isCheat = false;
            }

            return isCheat;
        }

        /// <summary>
        /// Clears the flag so the next clock check can trigger again, then closes the pop-up.
        /// </summary>
        private void hideCheatPopUp()
        {
            showCheatPopUp = false;
            PopUp.PopUpManager.Instance.ClosePopUp();
        }

        /// <summary>
        /// Loads the save.
        /// </summary>
        /// <param name="newData">The progress data object.</param>
        /// <param name="checkMachineClock">If true it checks for a difference greater than -maxTolerance between the last game progress save timestamp
        /// and current time stamp.</param>
        /// <returns></returns>
        Boolean loadState(ProgressDataHandler newData, Boolean checkMachineClock)
        {
            // get references to the managers
            Pioneers.PioneersManager pm = (Pioneers.PioneersManager)managers[pioneersIndex];
            BusinessesManager cm = GetCollectorsManager();
            UpgradesManager um = (UpgradesManager)managers[upgradesIndex];
            HeroicDeeds.HeroicDeedsManager hm = (HeroicDeeds.HeroicDeedsManager)managers[heroicDeedsIndex];
            ShopManager sm = (ShopManager)managers[shopIndex];

            // stop managers from registering loading points while loading the save file
            moneyHandler.CanSpend = false;
            pm.CanSpend = false;
            sm.CanSpend = false;
            cm.IsBonusPopUpActive = false;
            Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.CanLog = false;

            isSaveFileUnlocked = false;

            Boolean rewardReady = false;

            GameProgressStatics.UpgradeTypeIndex = 0;

            Boolean cheat = false;
            if (checkMachineClock)
            {
                cheat = checkCheat(newData.lastSaveTs);
            }

            if (!cheat)
            {
                // Time since the saved moment, measured before anything below changes state.
                TimeSpan deltaTime = new TimeSpan(DateTime.UtcNow.Ticks - newData.lastSaveTs);

                // calculate bonus ticks
                List<TimestampBonus> bonuses = calculateOfflineBonuses(newData, newData.lastSaveTs);

                // load all the managers
                resetsCount = newData.resets;
                ((ProfileManager)managers[profileIndex]).UpdateResetCount(resetsCount);
                Tutorial.Conditions.TutorialCondition.UpdateResetsCount(resetsCount);

                pm.CurrentData.CurrentPioneers.SetAmount(newData.pioneers);
                pm.CurrentData.ClaimPioneers.SetAmount(newData.pioneersClaim);
                pm.CurrentData.SacrificedPioneers.SetAmount(newData.pioneersSacrificed);
                pm.CurrentData.CurrentSacrificedPioneers.SetAmount(newData.pioneersCurrentSacrificed);
                pm.CurrentData.TargetCash.SetAmount(newData.cashTarget);

                moneyHandler.SetCash(newData.cash);
                moneyHandler.SetCityProfits(newData.cityProfits);
                moneyHandler.SetAreaProfits(newData.areaProfits);
                moneyHandler.SetPioneersLimitedAreaProfits(newData.pioneerLimitedAreaProfits);
                moneyHandler.SetLifeTimeEarnings(newData.lifetimeProfits);

                // create views based on the previously loaded data
                sm.SetGold(newData.gold, newData.GoldSpent, newData.GoldGained);

                int cityIndex = newData.cityIndex;
                double pioneersTarget = newData.pioneersTarget;
                double supporters = newData.supporters;
                ObscuredDouble[] citiesSettlers = new ObscuredDouble[newData.citiesSupporters.Length];

                for (int i = 0; i < citiesSettlers.Length; ++i)
                {
                    citiesSettlers[i] = newData.citiesSupporters[i];
                }

                // City settlers are copied into a new obscured array before being handed to the
                // pioneers manager.
                pm.SetCityData(cityIndex, pioneersTarget, supporters, citiesSettlers);

                // The area comes from the loaded city index, so the background and area businesses
                // match the save before business levels are set.
                changeArea(GameProgressStatics.GetAreaIndex(pm.CurrentData.CityIndex));

                // A save without this value gets one derived from the pioneer totals, clamped to 0
                // or more and passed through HandleInfinity.
                if (newData.areaTotalEarningsOnReset > 0)
                {
                    pm.CurrentData.AreaTotalEarningsOnReset.SetAmount(newData.areaTotalEarningsOnReset);
                }
                else
                {
                    double computedTotalEarningsInArea = Math.Pow(444.0 * (pm.CurrentData.CurrentPioneers.Amount + pm.CurrentData.SacrificedPioneers.Amount + pm.CurrentData.Settlers.Amount), 2.285714222) - 100000.0;
                    pm.CurrentData.AreaTotalEarningsOnReset.SetAmount(Math.Max(0, computedTotalEarningsInArea));
                    pm.CurrentData.AreaTotalEarningsOnReset.HandleInfinity();
                }

                // Businesses are cleared before the saved levels are applied, so levels from a
                // previous state do not carry over.
                cm.Reset(false);
                cm.SetBusinessesLevels(newData.businessesLevels);

                adsHandler.Data = newData.AdsData;
                profitBooster.Data = newData.ProfitBooster;

                cardsBoostWindow.UpdateCardsData(newData.CardBoosterShowAmount, newData.CardBoosterGetAmount, newData.CardBoosterFree);

                cardsBoostBtnHandler.LastClaimTimestamp = newData.CardsClaimedTimestamp;

                cardAdMan.ChangeBonuses(newData.CardAdsKept, newData.CardAdsChancesIndex);

                cardsAdBtnHandler.SetLastAdsTs(newData.CardAdsTimestamp, newData.CardAdsAdsShown);

                ShopPack.DailyPurchases = newData.DailyPurchases;

                Achievements.AchievementsManager.Instance.LoadAchievements(newData.AchievementsProgress);

                // Loaded only when the save has helper data. The array from the save is grown to
                // at least the current helper's length before the swap.
                if (newData.AchievementsHelper != null)
                {
                    // A save from fewer businesses is grown to the full list, so UnlockBusiness finds every id.
                    Array.Resize(ref newData.AchievementsHelper.BusinessesUnlocked, Math.Max(newData.AchievementsHelper.BusinessesUnlocked.Length,
                        Achievements.AchievementsManager.Instance.AchievementsHelper.BusinessesUnlocked.Length));
                    Achievements.AchievementsManager.Instance.AchievementsHelper = newData.AchievementsHelper;
                }

                switch (newData.style)
                {
                    case (int)Styles.Female:
                        StyleController.Instance.SetStyle(Styles.Female);
                        break;
                    case (int)Styles.Male:
                        StyleController.Instance.SetStyle(Styles.Male);
                        break;
                    default:
                        Debug.LogException(new Exception("Unkown style: " + newData.style));
                        break;
                }

                // upgrades
                um.SetBoughtUpgrades(UpgradesManager.Tabs.Cash, newData.cashUpgrades);
                um.SetBoughtUpgrades(UpgradesManager.Tabs.Investor, newData.investorUpgrades);

                // outlaws - managers
                ((OutlawsManager)managers[outlawsIndex]).SetManagersBought(newData.managers);                

                // progressData is the same object as newData for every caller in this class, so
                // the starter pack reads the loaded values.
                starterPackMan.SetUp(progressData.StarterPackStep, progressData.EndPackOfferTs);

                // cards
                ((CardsManager)managers[cardIndex]).SetAllCardAmounts(newData.CardAmounts);
                ((CardsManager)managers[cardIndex]).ResetShowcase();

                // tutorials
                tutsMan.SetTutorialsCompleted(newData.TutorialsCompleted);

                // handle businesses
                // resume timestamps so the player can collect from where he left             

                if (checkMachineClock)
                {
                    // Only a local load with clock check keeps the saved collect timestamps; other
                    // loads start every business from 0, using ten entries.
                    cm.SetBusinessesTimestamps(newData.businessesCollectTimestamps);
                }
                else
                {
                    cm.SetBusinessesTimestamps(new long[10]);
                }

                levelUpSets.Set = (LevelUpSetsHandler.LevelUpSet)newData.levelUpSets;

                soundHandler.LoadVolumes(newData.MusicVolume, newData.SfxVolume);

                if (checkMachineClock)
                {
                    rewardReady = checkDailyReward(newData, false);
                }

                GetCollectorsManager().SetPioneersEffectiveness(pm.GetPioneersEffectiveness());

                if (offlineProfitHandler.Window.IsVisible)
                {
                    offlineProfitHandler.Window.Hide();
                }

                // Offline profit is paid only when the saved moment lies in the past.
                if (deltaTime.TotalSeconds > 0)
                {
                    Dictionary<string, float> activeBonuses = getActiveBonuses(progressData);

                    Boolean profitShown = showOfflineProfits(newData.lastSaveTs, newData.businessesCollectTimestamps, bonuses, activeBonuses, true);

                    if (profitShown)
                    {
                        rewardReady = true;
                    }
                }

                calculateBoughtBoosters();
            }

            // Spending is enabled before ForceCheck so the pioneers check runs with the manager
            // able to spend.
            moneyHandler.CanSpend = true;
            pm.ForceCheck();
            pm.CanSpend = true;
            sm.CanSpend = true;
            cm.IsBonusPopUpActive = true;
            Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.CanLog = true;
            isSaveFileUnlocked = true;

            if (UpdatePatentDailyPurchasesEvent != null)
            {
                UpdatePatentDailyPurchasesEvent.Invoke();
            }

            hm.CheckIfHasUnlocked();

            return rewardReady;
        }

        /// <summary>
        /// Reads and parses the stored JSON and applies it. The clock is checked for every key
        /// except the reset snapshot. When a reward or offline profit came up, the result is saved
        /// back to the same key. Returns false when no key exists, after setting up a fresh game.
        /// </summary>
        public Boolean LoadFile(string filename)
        {
            if (checkFileExists(filename))
            {                
                string dataAsJson = ObscuredPrefs.GetString(filename);
                JObject progress = JObject.Parse(dataAsJson);

                progressData = new ProgressDataHandler(progress);

                Boolean rewardReady = false;

                try
                {
                    rewardReady = loadState(progressData, filename != LAST_RESET);
                    lockSaveForError = false;
                }
                catch (Exception e)
                {
                    Debug.LogError("Something went wrong: " + e.Message + ", callstack: " + e.StackTrace);
                    registerError(e.Message, e.StackTrace);
                    initialiseGameState();
                    rewardReady = false;
                }

                requestLogIn();

                if (rewardReady)
                {
                    saveState(filename);
                }

                // Without the first-timer key in PlayerPrefs the offline profit window is shown.
                if (!PlayerPrefs.HasKey("firstTimer"))
                {
                    offlineProfitHandler.Show();
                }

                scoreHandler.Initialise(netReqs.RequestsScore);

                return true;
            }
            else
            {
                // files aren't existent
                initialiseGameState();

                scoreHandler.Initialise(netReqs.RequestsScore);

                return false;
            }

        }

        /// <summary>
        /// Shows a pop-up with no buttons that cannot be closed by a fade click or input, and
        /// blocks every later save until a load succeeds.
        /// </summary>
        private void registerError(string message, string stacktrace)
        {
            PopUp.PopUpHandler prompt = PopUp.PopUpManager.Instance.ShowPopUp(() =>
            {
                hidePopUp();
            }, "Oopsy daisy!!!", "The game has run into a bag of nails!!!\nMeanin' an ERROR has occurred while loading your progress. " +
                "An error log has been sent to our servers. In case our next app update doesn't fix the issue please contact us at support@game-support.example.\nThank you for your patience!");

            PopUp.PopUpManager.Instance.HideYesButton();
            PopUp.PopUpManager.Instance.HideNoButton();

            prompt.DisableClickOnFade();
            prompt.DisableKeyboardInput();

            lockSaveForError = true;
        }

        /// <summary>
        /// Unlocks saving and writes the current state before setting the starting cash target. It
        /// then logs in, removes the first-timer key, shows the offline window, resets the starter
        /// pack and checks the daily reward.
        /// </summary>
        private void initialiseGameState()
        {
            isSaveFileUnlocked = true;

            saveCurrentState();

            Pioneers.PioneersManager pm = managers[pioneersIndex] as Pioneers.PioneersManager;

            double initialTarget = 1.66 * Math.Pow(10.0, 12.0);

            pm.CurrentData.TargetCash.SetAmount(initialTarget);
            pm.CurrentData.AreaTotalEarningsOnReset.SetAmount(0);

            requestLogIn();

            PlayerPrefs.DeleteKey("firstTimer");
            offlineProfitHandler.Show();

            starterPackMan.SetUp(0, 0);

            checkDailyReward(progressData, false);
        }

        private void revertToLastReset()
        {
            PopUp.PopUpManager.Instance.ClosePopUp();
            revertToLastResetNoButton();
        }

        /// <summary>
        /// Clears isCheat so the snapshot can load, then writes the loaded snapshot back as the
        /// reset snapshot.
        /// </summary>
        private void revertToLastResetNoButton()
        {
            isCheat = false;
            LoadFile(getFileName(LAST_RESET));
            saveLastReset();
        }

        /// <returns><strong><c>true</c></strong> if the progress was updated and <strong><c>false</c></strong> if it remained the same.</returns>
        private Boolean updateProgress()
        {
            if (isSaveFileUnlocked && !isCheat)
            {
                CardsManager cardsManager = (CardsManager)managers[cardIndex];
                BusinessesManager collectorMan = GetCollectorsManager();
                Pioneers.PioneersManager pm = (Pioneers.PioneersManager)managers[pioneersIndex];
                ShopManager sm = (ShopManager)managers[shopIndex];

                Boolean[] managersBought = ((OutlawsManager)managers[outlawsIndex]).ListBought;
                Boolean[] cashUpgradesBought = ((UpgradesManager)managers[upgradesIndex]).GetListBought(UpgradesManager.Tabs.Cash);
                Boolean[] investorUpgradesBought = ((UpgradesManager)managers[upgradesIndex]).GetListBought(UpgradesManager.Tabs.Investor);

                progressData.resets = resetsCount;
                progressData.cash = moneyHandler.Cash.Amount;
                progressData.cityProfits = moneyHandler.CityProfits;
                progressData.areaProfits = moneyHandler.AreaProfits;
                progressData.pioneerLimitedAreaProfits = moneyHandler.PioneersLimitedAreaProfits;
                progressData.lifetimeProfits = moneyHandler.LifetimeProfits.Amount;
                progressData.pioneers = pm.CurrentData.CurrentPioneers.Amount;
                progressData.pioneersClaim = pm.CurrentData.ClaimPioneers.Amount;
                progressData.pioneersSacrificed = pm.CurrentData.SacrificedPioneers.Amount;
                progressData.pioneersCurrentSacrificed = pm.CurrentData.CurrentSacrificedPioneers.Amount;
                progressData.gold = sm.CurrentGold;
                progressData.GoldSpent = sm.TotalSpentGold;
                progressData.GoldGained = sm.TotalBoughtGold;

                progressData.SetBusinessesLevels(collectorMan.GetBusinessesPaidLevels());
                progressData.SetCollectorsTimestamps(collectorMan.GetCollectTimestamps());
                progressData.SetManagers(managersBought);
                progressData.SetCashUpgrades(cashUpgradesBought);
                progressData.SetInvestorUpgrades(investorUpgradesBought);

                progressData.AdsData = adsHandler.Data;
                progressData.AchievementsProgress = Achievements.AchievementsManager.Instance.Achievements;
                progressData.AchievementsHelper = Achievements.AchievementsManager.Instance.AchievementsHelper;
                progressData.ProfitBooster = profitBooster.Data;
                progressData.TutorialsCompleted = tutsMan.GetTutorialsDone();

                progressData.levelUpSets = (int)levelUpSets.Set;

                progressData.MusicVolume = settingsCon.GetMusicVolume();
                progressData.SfxVolume = settingsCon.GetSfxVolume();

                progressData.cityIndex = pm.CurrentData.CityIndex;
                progressData.pioneersTarget = pm.CurrentData.TargetPioneers.Amount;
                progressData.cashTarget = pm.CurrentData.TargetCash.Amount;
                progressData.areaTotalEarningsOnReset = pm.CurrentData.AreaTotalEarningsOnReset.Amount;
                progressData.supporters = pm.CurrentData.Settlers.Amount;
                progressData.SetCitySupporters(pm.CurrentData.CitiesSettlers);

                progressData.SetCardAmounts(cardsManager.CardAmounts);
                progressData.CardAdsChancesIndex = cardAdMan.ActiveChancesIndex;
                progressData.CardAdsKept = (int)cardAdMan.CardsKept;
                progressData.CardAdsTimestamp = cardsAdBtnHandler.WatchAdsUntilTs;
                progressData.CardAdsAdsShown = cardsAdBtnHandler.ClaimedCards;

                // The static daily purchase array is stored as is, so the model and ShopPack hold
                // the same data.
                progressData.DailyPurchases = ShopPack.DailyPurchases;

                progressData.StarterPackStep = starterPackMan.Step;
                progressData.EndPackOfferTs = starterPackMan.EndShowOfferTs;
            }

            return isSaveFileUnlocked && !isCheat;
        }

        public void saveCurrentState()
        {
            saveState(getFileName(LAST_SAVE));
        }

        public void saveLastReset()
        {
            saveState(getFileName(LAST_RESET));
        }

        /// <summary>
        /// Three gates come first: unlocked, no rollback and no load error. The clock check runs
        /// after them, and a failed check reloads the reset snapshot instead of writing.
        /// </summary>
        private void saveState(string filename)
        {
            if (isSaveFileUnlocked && !isCheat && !lockSaveForError)
            {
                if (!checkCheat(progressData.lastSaveTs))
                {
                    updateProgress();

                    ObscuredPrefs.SetString(filename, progressData.ToJsonStr());
                }
            }
        }

        #region Requests

        /// <summary>
        /// Requests a reset with gold using the shop gold.
        /// </summary>
        public void RequestGoldReset()
        {
            Pioneers.PioneersManager pionMan = managers[pioneersIndex] as Pioneers.PioneersManager;

            if (moneyHandler.GetGoldAvailable() >= GameProgressStatics.GetGoldCostOfReset(pionMan.CurrentData.CityIndex + 1))
            {
                checkCanReset(true);
            }
            else
            {
                PopUp.PopUpManager.Instance.ShowPopUp(() =>
                {
                    openShop();
                }, "Not enough gold!", "You do not have enough gold. Would you like to visit the shop to get some?");
            }
        }

        /// <summary>
        /// Closes the pop-up, opens the shop and hides the pioneers map so the shop is visible.
        /// </summary>
        private void openShop()
        {
            PopUp.PopUpManager.Instance.ClosePopUp();
            GetShopManager().OpenShop();

            Pioneers.PioneersManager pionMan = managers[pioneersIndex] as Pioneers.PioneersManager;

            pionMan.HideMap();
        }

        /// <summary>
        /// Requests a free reset.
        /// </summary>
        public void RequestFreeReset()
        {
            checkCanReset(false);
        }

        /// <summary>
        /// The local save comes first, then saveToCloud saves locally again and uploads.
        /// </summary>
        public void onUpdateGame()
        {
            saveCurrentState();
            saveToCloud(false);

            Debug.Log("game saved to cloud!");
        }

        public void ShowUpdateGameWindow()
        {
            updatePopUpWindow.Show();
        }

        /// <summary>
        /// Open windows are hidden, unless the clock-rollback pop-up is showing, before the sync
        /// panel appears.
        /// </summary>
        void onPromptSyncResponse(JObject response)
        {
            if (!showCheatPopUp)
            {
                WindowHandlerBase.HideAll();
            }

            handlePromptSync(response["latestSave"].ToString());
        }
    
        /// <summary>
        /// The server checks the current progress before the IAP manager continues the purchase.
        /// Whatever the response holds, it carries on.
        /// </summary>
        void onCheckProgress()
        {
            updateProgress();

            netReqs.RequestsPlayer.CheckUserProgress((response) =>
            {
                iapManager.ProceedBuyingItem();
            }, progressData.ToJsonStr());
        }

        /// <summary>
        /// CanReset is checked before the request to stop repeated taps, and again in the response
        /// because state can change while waiting. Both reset buttons are disabled while the
        /// request runs.
        /// </summary>
        private void checkCanReset(bool withGold)
        {
            Pioneers.PioneersManager pioneersMan = managers[pioneersIndex] as Pioneers.PioneersManager;

            // avoid spam
            if (!pioneersMan.CanReset())
            {
                return;
            }

            updateProgress();

            PopUp.PopUpManager.Instance.resetPopUp.resetBtnGo.GetComponent<Button>().interactable = false;
            PopUp.PopUpManager.Instance.resetPopUp.goldResetBtnGo.GetComponent<Button>().interactable = false;

            netReqs.RequestsPlayer.CanReset((response) =>
            {
                if (response["mapNotAvailable"] != null)
                {
                    PopUp.PopUpManager.Instance.ShowPopUp("You are one fast pioneer! Unfortunately, this map is not yet available.");
                    PopUp.PopUpManager.Instance.HideYesButton();
                    PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");
                }
                else
                {
                    if (pioneersMan.CanReset())
                    {
                        // device memory handling and reset earnings
                        PlayerPrefs.SetInt(ASSET_BUNDLE_VERSION_PREF, response["cardsThumbVersion"].ToObject<int>());
                        tempChildrenEarnedGold = -1;

                        // pay for reset
                        if (withGold)
                        {
                            // Gold is charged only in the response, after the server approved the
                            // reset and the map is available.
                            GetShopManager().UseUpGold(GameProgressStatics.GetGoldCostOfReset(pioneersMan.CurrentData.CityIndex + 1));
                        }
                        
                        // give player extra gold
                        if (response["child_resets"] != null)
                        {
                            int goldToGive = response["child_resets"].ToObject<int>() * GOLD_PER_FAMILY_RESET;

                            tempChildrenEarnedGold = goldToGive;

                            if (goldToGive > 0)
                            {                                
                                ((ShopManager)managers[shopIndex]).GrantFreeGold(goldToGive);
                            }
                        }

                        // The new map data from the server is stored and saved before resetGame
                        // reads area data.
                        GameDataHandler.Instance.SetMapNCities(response["map"]);

                        GameDataHandler.Instance.SaveState();

                        resetGame(withGold);
                    }
                }
            }, progressData.ToJsonStr(), pioneersMan.CurrentData.CityIndex);
        }

        private void requestReset()
        {
            netReqs.RequestsPlayer.Reset((response) =>
            {
            }, progressData.ToJsonStr());
        }

        /// <summary>
        /// Parses the cloud save into the temporary model, shows its status next to the local one,
        /// and opens the sync panel for the player's choice.
        /// </summary>
        private void handlePromptSync(string latestSave)
        {
            JObject parsedProgress = JObject.Parse(latestSave);
            tempProgressData = new ProgressDataHandler(parsedProgress);

            syncPanel.UpdateSyncStatuses(progressData, tempProgressData);
            syncPanel.GetComponent<WindowHandlerBase>().Show();
        }
        #endregion

        private void closePopUp()
        {
            PopUp.PopUpManager.Instance.ClosePopUp();

            soundHandler.ClosedPopUps();
        }

        /// <summary>
        /// Converts each child of the news token to NewsContent, in the order the server sent them.
        /// </summary>
        void newsJsonToContent(JToken newsObject)
        {
            JToken[] multipleObjects = newsObject.Children().ToArray();
            NewsContent[] orderedNews = new NewsContent[multipleObjects.Length];

            for(int i = 0; i < orderedNews.Length; ++i)
            {
                orderedNews[i] = multipleObjects[i].ToObject<NewsContent>();
            }

            GameDataHandler.Instance.News = orderedNews;
        }

        /// <summary>
        /// Logs in once per day while online, after a clock check. The response updates news, map
        /// names, card paths, family size, bundle version and account deletion info, then saves
        /// game data, creates settlers for every city and uploads. Offline, only the cached news is
        /// shown.
        /// </summary>
        private void requestLogIn()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (!requestedLogInToday)
                {                
                    checkCheat(progressData.lastSaveTs);

                        requestedLogInToday = true;

                        netReqs.RequestsPlayer.Login((response) =>
                        {
                            newsJsonToContent(response["news"]);

                            ((ProfileManager)managers[profileIndex]).UpdateNews(GameDataHandler.Instance.News);
                            GameDataHandler.Instance.SetMapNames(response["maps"].Children().ToArray());
                            GameDataHandler.Instance.SetCardPaths(response["cards"]);
                            progressData.familySize = int.Parse(response["familySize"].ToString());

                            PlayerPrefs.SetInt(ASSET_BUNDLE_VERSION_PREF, response["cardsThumbVersion"].ToObject<int>());

                            if (response["deleteAccount"] != null)
                            {
                                deleteAccountDateTime = DateTime.Parse(response["deleteAccount"].ToObject<string>());
                                userHasDeletedAccount = true;
                            }
                            

                            GameDataHandler.Instance.SaveState();

                            ((Pioneers.PioneersManager)managers[pioneersIndex]).CreateCitiesSupporters(GameDataHandler.Instance.GetMapsLength() * GameProgressStatics.CITIES_PER_MAP);

                            saveToCloud(false);
                        });
                }
            }
            else
            {
                ((ProfileManager)managers[profileIndex]).UpdateNews(GameDataHandler.Instance.News);
            }
        }

        /// <summary>
        /// The server decides whether the log-in streak holds. Its count starts at 1, so a count of
        /// 1 maps to reward slot 0. A refused claim enables the collect button again and shows why.
        /// The collect handler is removed after any response.
        /// </summary>
        private void requestCollect(DailyCheckInReward reward)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                netReqs.RequestsPlayer.Collect((response) =>
                {
                    if (response["continuousLogin"].ToObject<bool>())
                    {                        
                        int consecutiveDaysFull = response["continuousLoginCount"].ToObject<int>();
                        int consecutiveDays = (consecutiveDaysFull - 1) % dailyRewardsWindowHandler.GetRewardsMaxDays();

                        dailyRewardsWindowHandler.CollectReward(consecutiveDaysFull);
                        grantDailyReward(dailyRewardsWindowHandler.GetReward(consecutiveDays), consecutiveDaysFull);
                    }
                    else
                    {
                        dailyRewardsWindowHandler.EnableCollectButton();

                        if (response["collectedOn"] != null)
                        {
                            PopUp.PopUpManager.Instance.ShowPopUp(() =>
                            {
                                hidePopUp();
                            }, "You have already claimed the reward for " + response["collectedOn"].ToObject<string>() + ".");
                        }
                        else
                        {
                            PopUp.PopUpManager.Instance.ShowPopUp(() =>
                            {
                                hidePopUp();
                            }, "There was a problem with the daily log in reward.");
                        }
                        

                        PopUp.PopUpManager.Instance.HideYesButton();
                        PopUp.PopUpManager.Instance.ChangeNoButtonText("OK!");
                    }

                    dailyRewardsWindowHandler.CollectEvent -= onCollectDailyReward;
                });
            }
            else
            {
                netReqs.RequestsPlayer.showNoInternetPopUp();
                dailyRewardsWindowHandler.EnableCollectButton();
            }
        }

        private void hidePopUp()
        {
            PopUp.PopUpManager.Instance.ClosePopUp();
        }

        #endregion Private_Functions
    }
}
