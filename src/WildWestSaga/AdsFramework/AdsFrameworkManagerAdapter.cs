using System;
using Belritia.Ads;
using Belritia.Tools;
using Achievements;
using WildWestSaga.PopUp;
using UnityEngine.Events;

namespace WildWestSaga.AdsFramework
{
	public class AdsFrameworkManagerAdapter
	{
		public delegate void Action();

		public event Action AdWatchedEvent;
		public event Action AdWatchErrorEvent;
		public event Action ShowingAd;
		public event Action NotAvailableAd;

		private static AdsFrameworkManagerAdapter instance;
		/// <summary>
		/// Created lazily as a plain object and shared by every caller.
		/// </summary>
		public static AdsFrameworkManagerAdapter Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AdsFrameworkManagerAdapter();
				}
				return instance;
			}
		}

		public bool IsShowingAds
		{
			get;
			private set;
		}

		private LoadingOverlay adLoadingOverlay;
		private long noAdStartingTime;
		private long noAdEndTimeTs;
		private byte noAdCount;
		private readonly int stopWaitingForAdSeconds = 20;

		public void Initialise(LoadingOverlay newAdLoadingOverlay)
		{
			adLoadingOverlay = newAdLoadingOverlay;
			// Events are hooked only while the underlying manager is uninitialised, so repeated
			// calls do not double them. The overlay is replaced on every call.
			if (!AdsFrameworkManager.Instance.IsInitialised())
			{
				IsShowingAds = false;
				AdsFrameworkManager.Instance.Initialise();
				AdsFrameworkManager.Instance.AdWatchedEvent += onAdWatchedEvent;
				AdsFrameworkManager.Instance.AdWatchErrorEvent += onAdWatchError;
				AdsFrameworkManager.Instance.ShowingAd += onShowingAd;
				AdsFrameworkManager.Instance.NotAvailableAd += onNotAvailableAd;
			}
		}

		public bool IsInitialised()
		{
			return AdsFrameworkManager.Instance.IsInitialised();
		}

		public bool HasAdReady()
		{
			return AdsFrameworkManager.Instance.HasAdReady();
		}

		public void ShowInterstitial()
		{
			// ShowVideoAd reports whether an ad started. If not, the overlay waits and retries.
			IsShowingAds = AdsFrameworkManager.Instance.ShowVideoAd();
			if (!IsShowingAds)
			{
				showLoadingOverlay();
			}
		}

		/// <summary>
		/// Shows loading overlay if the video is not already available for seeing.
		/// </summary>
		private void showLoadingOverlay()
		{
			if (!adLoadingOverlay.IsShown)
			{
				// The deadline is 20 s later: 20 × 10,000,000 = 200,000,000 ticks.
				noAdStartingTime = DateTime.UtcNow.Ticks;
				noAdCount = 0;
				// To avoid loading overlay to be kept on forever, we destroy it after an amount of seconds.
				noAdEndTimeTs = noAdStartingTime + 10000000L/*1 second*/ * stopWaitingForAdSeconds;
				adLoadingOverlay.StartLoading();
				// Removed before adding, so the handler is never attached twice.
				adLoadingOverlay.VisibleStillEvent -= onStillWaitingForAd;
				adLoadingOverlay.VisibleStillEvent += onStillWaitingForAd;
			}
		}

		/// <summary>
		/// Hides loading overlay if now the ad is available for seeing.
		/// </summary>
		private void hideLoadingOverlay()
		{
			if (adLoadingOverlay.IsShown)
			{
				adLoadingOverlay.StopLoading(false);
				adLoadingOverlay.VisibleStillEvent -= onStillWaitingForAd;
			}
		}

		/// <summary>
		/// Ad hasn't loaded yet, user has still loading overlay open.
		/// </summary>
		private void onStillWaitingForAd()
		{
			// Past the deadline the overlay closes and the player is told no ad is available.
			if (DateTime.UtcNow.Ticks > noAdEndTimeTs)
			{
				hideLoadingOverlay();
				showNotAvailableAdsPopUp();
			}
			else
			{
				// Retries only on even counts (2, 4, and so on), so the first callback just gives
				// the ad time to load.
				noAdCount++;
				// First attempt is with a delay to load the ad.
				if (noAdCount % 2 == 0)
				{
					IsShowingAds = AdsFrameworkManager.Instance.ShowVideoAd();
					// Close the loading overlay to show the video.
					if (IsShowingAds)
					{
						hideLoadingOverlay();
					}
				}
			}
		}

		private void onShowingAd()
		{
			ShowingAd?.Invoke();
		}

		/// <summary>
		/// Shows the popup that the user cannot watch more ads.
		/// </summary>
		private void showNotAvailableAdsPopUp()
		{
			PopUpManager.Instance.ShowPopUp(() => closePopUp(), "There are no available ads for the moment :-( You can try again in a few minutes.");
			PopUpManager.Instance.HideNoButton();
			PopUpManager.Instance.ChangeYesButtonText("OK!");
		}

		private void onNotAvailableAd()
		{
			NotAvailableAd?.Invoke();
		}

		/// <summary>
		/// When the user has watched the ad.
		/// </summary>
		private void onAdWatchedEvent()
		{
			IsShowingAds = false;
			// The Advertising achievement counts the ad before listeners are told.
			AchievementsManager.Instance.GetAchievement(AchievementIds.Advertising).IncrementByOne();
			AdWatchedEvent?.Invoke();
		}

		/// <summary>
		/// When the user started watching an ad but he has not finished it.
		/// </summary>
		private void onAdWatchError()
		{
			IsShowingAds = false;
			AdWatchErrorEvent?.Invoke();
		}

		/// <summary>
		/// The popup's only button closes it.
		/// </summary>
		private void closePopUp()
		{
			PopUpManager.Instance.ClosePopUp();
		}

		public bool CanWatchAd()
		{
			return AdsFrameworkManager.Instance.CanWatchAd();
		}
	}
}
