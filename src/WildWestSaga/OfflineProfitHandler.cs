/*
 * Shows the offline-earnings window. UpdateInfo stores the profit and writes it as text, Show
 * opens the window and starts a repeating idle animation, and hiding the window stops that
 * animation. Every frame, Update checks whether an ad can be watched, using both the ad manager
 * and internet reachability, then sets the watch button and the animator's "isConnected" flag to
 * match. ShowAd subscribes to the ad manager's events before requesting an interstitial. A
 * completed ad marks the ad as watched, passes the stored profit to DoubleProfits and displays
 * twice the amount.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.AdsFramework;

namespace WildWestSaga
{
    /// <summary>
    /// Displays the amount of money player earned while offline, as well as timespan.
    /// </summary>
    public class OfflineProfitHandler : MonoBehaviour
    {
        [SerializeField] private WindowHandlerBase window;
        [SerializeField] private Text earnedText;
        [SerializeField] private GameObject lootBagsGo;
        [SerializeField] private GameObject watchAdBtn;
        [SerializeField] private Animator infoPanelAnim;
        [Tooltip("Image to show the newspaper")]
        [SerializeField] private Image background;
        [Tooltip("")]
        [SerializeField] private Sprite defaultSprite;
        [Tooltip("Shown only the first time the player starts the game.")]
        [SerializeField] private Sprite firstSprite;

        /// <summary>
        /// Last amount given to UpdateInfo. onAdWatch both passes it on and doubles it for display,
        /// so UpdateInfo should run before an ad is shown.
        /// </summary>
        private InfiniteNumber profit;

        public delegate void Action();
        public delegate void ActionProfits(InfiniteNumber newProfits);
        /// <summary>
        /// Double the profits.
        /// </summary>
        public ActionProfits DoubleProfits;
        /// <summary>
        /// The PlayerPrefs value has three states. Missing means first launch: Start hides the
        /// earnings UI and stores 1. At 1, updateFirstTimer restores the UI when the window hides
        /// and stores 2. At 2, nothing more happens.
        /// </summary>
        public const string PREFS_KEY_FIRST_TIMER = "firstTimer";

        /// <summary>
        /// Reset in Show and set in onAdWatch. While it is true, the watch button stays hidden.
        /// </summary>
        private bool watchedAd;
        private bool isConnected;

        public WindowHandlerBase Window
        {
            get { return this.window; }
        }

        private void Awake()
        {
            // Subscribed in Awake rather than Start, so the handler is attached before any hide
            // can occur.
            this.window.HideWindowEvent += this.onHideWindow;
        }

        private void Start()
        {
            // Sent before the first-launch branch, because that branch may deactivate the panel
            // that holds this animator.
            this.infoPanelAnim.SetBool("watchedAd", this.watchedAd);

            if (!PlayerPrefs.HasKey(PREFS_KEY_FIRST_TIMER))
            {
                //set sprites
                this.background.sprite = this.firstSprite;
                this.infoPanelAnim.gameObject.SetActive(false);
                this.earnedText.gameObject.SetActive(false);
                this.lootBagsGo.SetActive(false);
                //set prefs to true to know the player has started the game
                PlayerPrefs.SetInt(PREFS_KEY_FIRST_TIMER, 1);
            }

            this.checkAdAvailability();

            // On first launch the panel was just deactivated, so its animator is left untouched.
            if (this.infoPanelAnim.gameObject.activeSelf)
            {
                this.infoPanelAnim.SetBool("isConnected", this.isConnected);
            }
        }

        private void updateFirstTimer()
        {
            // Acts only at value 1, which means the first-launch window is closing. Storing 2
            // makes this run only once.
            if (PlayerPrefs.GetInt(PREFS_KEY_FIRST_TIMER) == 1)
            {
                this.background.sprite = this.defaultSprite;
                this.infoPanelAnim.gameObject.SetActive(true);
                this.earnedText.gameObject.SetActive(true);
                this.lootBagsGo.SetActive(true);

                PlayerPrefs.SetInt(PREFS_KEY_FIRST_TIMER, 2);
            }
        }

        private void Update()
        {
            this.checkAdAvailability();

            if (this.infoPanelAnim.gameObject.activeSelf)
            {
                this.infoPanelAnim.SetBool("isConnected", this.isConnected);
            }

            this.updateWatchButton();
        }

        private void updateWatchButton()
        {
            // The button is visible only when an ad is available and none has been watched since
            // the last Show. For example, if an ad is available and watchedAd is false, it shows;
            // after onAdWatch it stays hidden.
            this.watchAdBtn.SetActive(this.isConnected && (!this.watchedAd));
        }

        private void checkAdAvailability()
        {
            // Both conditions must hold. An available ad with no network still counts as not
            // connected.
            this.isConnected = AdsFrameworkManagerAdapter.Instance.CanWatchAd() && (Application.internetReachability != NetworkReachability.NotReachable);
        }

        public void UpdateInfo(System.TimeSpan duration, InfiniteNumber newProfits)
        {
            this.profit = newProfits;
            //show in UI earnings.
            this.showProfits(this.profit);
            this.updateWatchButton();
        }

        private void showProfits(InfiniteNumber profitsToShow)
        {
            this.earnedText.text = "$" + profitsToShow.ToStringMinimal(string.Empty, false, 3) + "!!!";
        }

        public void Show()
        {
            this.window.Show();
            // Cleared on each open, so a new ad can be watched every time the window appears.
            watchedAd = false;
            //play idle animation from here and not from Update()
            Invoke("playIdle", Random.Range(3f,5f));
        }

        void playIdle()
        {
            if (this.infoPanelAnim.gameObject.activeSelf)
            {
                this.infoPanelAnim.SetTrigger("playIdle");
            }
            //just in case
            Invoke("playIdle", Random.Range(3f,5f));
        }

        private void onHideWindow()
        {
            this.updateFirstTimer();
            this.CancelInvoke("playIdle");
        }

        //connect with interstitial ads.
        #region Ad Controller

        public void ShowAd()
        {
            this.addAdListeners();
            AdsFrameworkManagerAdapter.Instance.ShowInterstitial();
        }

        private void addAdListeners()
        {
            // Removing first keeps repeated ShowAd calls from stacking handlers, which would run
            // onAdWatch more than once per ad.
            this.removeAdListeners();
            AdsFrameworkManagerAdapter.Instance.AdWatchedEvent += this.onAdWatch;
            AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent += this.onAdWatchError;
        }

        private void removeAdListeners()
        {
            AdsFrameworkManagerAdapter.Instance.AdWatchedEvent -= this.onAdWatch;
            AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent -= this.onAdWatchError;
        }

        private void onAdWatchError()
        {
            // Unsubscribing on error keeps a later completion event from granting the reward.
            this.removeAdListeners();
        }

        private void onAdWatch()
        {
            this.removeAdListeners();
            this.watchedAd = true;
            if (this.infoPanelAnim.gameObject.activeSelf)
            {
                this.infoPanelAnim.SetBool("watchedAd", this.watchedAd);
            }

            if(this.DoubleProfits != null)
            {
                // Subscribers receive the original, undoubled profit and decide how to apply it.
                this.DoubleProfits(this.profit);
            }

            //double profits
            this.showProfits(new InfiniteNumber((ObscuredDouble)((double)this.profit.Amount * 2)));
        }

        #endregion
    }
}
