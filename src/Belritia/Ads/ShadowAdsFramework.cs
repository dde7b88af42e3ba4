/*
 * Ad backend that simulates ads through the overlay. It always reports an ad as cached. Showing
 * either fails at once when DispatchIncompleted is set, or opens the overlay for one second and
 * maps the overlay's hidden and error events to the base's watched and error dispatches.
 */
namespace Belritia.Ads
{
    public class ShadowAdsFramework : BaseAdsFramework, IAdsFramework
    {
        public bool DispatchIncompleted;

        private bool hasCachedAd = true;

        private bool registeredEvent;

        public ShadowAdsFramework() : base()
        {
        }

        public override bool HasCached()
        {
            return hasCachedAd;
        }

        public override void ShowInterstitial()
        {
            if (DispatchIncompleted)
            {
                dispatchErrorWatchingEvent();
                return;
            }

            // Subscribes only on the first show, so repeated shows don't stack handlers.
            if (!registeredEvent)
            {
                ShadowAdTemplate.Instance.HiddenEvent += onAdHidden;
                ShadowAdTemplate.Instance.HiddenErrorEvent += onAdHiddenError;
                registeredEvent = true;
            }

            ShadowAdTemplate.Instance.Show(1);
        }

        private void onAdHiddenError()
        {
            dispatchErrorWatchingEvent();
        }

        private void onAdHidden()
        {
            dispatchWatchedEvent();
        }
    }
}
