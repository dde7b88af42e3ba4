/*
 * Shared base for ad backends. It holds the watched and error events, lets callers register
 * UnityAction callbacks for them, and gives subclasses protected dispatch methods to raise them.
 * Subclasses supply ShowInterstitial and HasCached; reInit does nothing unless it is overridden.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Belritia.Ads
{
    public abstract class BaseAdsFramework : IAdsFramework
    {
        public delegate void AdDelegate();

        public event AdDelegate WatchedAd;

        public event AdDelegate ErrorWatchingAd;

        protected BaseAdsFramework()
        {
        }

        protected void dispatchWatchedEvent()
        {
            if (WatchedAd != null)
            {
                WatchedAd();
            }
        }

        protected void dispatchErrorWatchingEvent()
        {
            if (ErrorWatchingAd != null)
            {
                ErrorWatchingAd();
            }
        }

        public void RegisterWatchedAdCallback(UnityAction action)
        {
            // Wraps the UnityAction in this class's delegate type. Registering the same action
            // twice adds it twice.
            WatchedAd += new AdDelegate(action);
        }

        public void RegisterErrorWatchingAdCallback(UnityAction action)
        {
            ErrorWatchingAd += new AdDelegate(action);
        }

        public virtual void reInit()
        {
        }
        
        public abstract void ShowInterstitial();
        public abstract bool HasCached();
    }
}
