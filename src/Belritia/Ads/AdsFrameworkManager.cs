/*
 * Keeps one lazily created ad manager that owns a single rewarded-video backend and turns the
 * backend's watched and error callbacks into public events. Initialise must run before
 * ReInitialise, HasAdReady or ShowVideoAd, because those call the backend directly. ShowVideoAd
 * checks the backend cache. If an ad is ready it mutes audio and shows the ad; if not, it raises
 * NotAvailableAd. The result arrives later: the backend reports completion or failure, which
 * raises AdWatchedEvent or AdWatchErrorEvent and calls TemporaryUnmute.
 */
using Events = UnityEngine.Events;
using WildWestSaga.Audio;

namespace Belritia.Ads
{
    public class AdsFrameworkManager
    {
        private static AdsFrameworkManager instance;

        public static AdsFrameworkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AdsFrameworkManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// Set only by Initialise and null until then, which is what IsInitialised reports.
        /// </summary>
        private IAdsFramework mediator;

        /// <summary>
        /// Parameterless delegate type shared by all four public events.
        /// </summary>
        public delegate void Action();
        public event Action AdWatchedEvent;
        public event Action AdWatchErrorEvent;
        public event Action ShowingAd;

        // used when there's no available ad
        public event Action NotAvailableAd;

        public void Initialise()
        {
            UnityEngine.Debug.Log("AdFrameWork - initialize");
            
            mediator = new AppodealFramework();

            // The lambdas send backend callbacks into the private handlers, which re-raise them as
            // this class's events.
            mediator.RegisterWatchedAdCallback(() => onWatchedAd());
            mediator.RegisterErrorWatchingAdCallback(() => onErrorWatchedAd());
        }

        public void ReInitialise()
        {
            mediator.reInit();
        }

        public bool IsInitialised()
        {
            return mediator != null;
        }

        public bool HasAdReady()
        {
            return mediator.HasCached();
        }

        /// <summary>
        /// Runs when the backend reports a finished ad. It raises AdWatchedEvent first, then calls
        /// TemporaryUnmute to pair with the TemporaryMute in ShowVideoAd.
        /// </summary>
        private void onWatchedAd()
        {
            if (AdWatchedEvent != null)
            {
                AdWatchedEvent.Invoke();
            }

            AudioController.Instance.TemporaryUnmute();

            HasAdReady();
        }

        /// <summary>
        /// Same sequence as onWatchedAd, but for an ad that was closed early or failed.
        /// </summary>
        private void onErrorWatchedAd()
        {
            if (AdWatchErrorEvent != null)
            {
                AdWatchErrorEvent.Invoke();
            }

            AudioController.Instance.TemporaryUnmute();

            HasAdReady();
        }

        /// <summary>
        /// Returns true only when the ad was handed to the backend. Whether it was watched arrives
        /// later through the registered callbacks, not through this return value.
        /// </summary>
        public bool ShowVideoAd()
        {
            if (HasAdReady())
            {
                AudioController.Instance.TemporaryMute();

                mediator.ShowInterstitial();

                if (ShowingAd != null)
                {
                    ShowingAd();
                }

                return true;
            }
            else
            {
                UnityEngine.Debug.Log("AdFrameWork - ad not available");
                if (NotAvailableAd != null)
                {
                    NotAvailableAd();
                }

                return false;
            }
        }

        public bool CanWatchAd()
        {
            return true;
        }
    }
}
