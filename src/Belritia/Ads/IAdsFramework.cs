/*
 * Ad backend contract: register watch-success and watch-error callbacks, check the cache, and show
 * interstitials.
 */
namespace Belritia.Ads
{
	using UnityEngine.Events;

	public interface IAdsFramework
	{
		void RegisterWatchedAdCallback(UnityAction action);
		void RegisterErrorWatchingAdCallback(UnityAction action);

		bool HasCached();
		void ShowInterstitial();

		void reInit();
	}
}
