/*
 * Runs the terms and privacy window. When the window is shown, it copies the ad and country
 * settings into toggles. When hidden, it writes them back, saves and reinitialises ads. Toggle
 * changes touch only local fields until the window hides. While the window is open, the delete
 * button text is refreshed once a second. Account deletion and its cancellation go through network
 * requests whose callbacks set GameManager's deletion flag and deadline.
 */
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using System;
using Belritia.Ads;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.PopUp;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Profile
{
    public class TermsWindowHandler : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Window script of the window. Should be parent.")]
        private WindowHandlerBase window;

        [SerializeField]
        private GameObject popUp;

        [SerializeField]
        private GameObject popUpDeleteAccount;

        [SerializeField]
        private GameObject popUpEraseProgress;

        [SerializeField]
        private Text deleteButtonText;

        [SerializeField]
        private Toggle personalizedAdsToggle;

		[SerializeField]
		private Toggle countryKeepToggle;

		[SerializeField]
		private bool hasPersonalizedAds;

		[SerializeField]
		private bool hasCountryKeep;

        public void Awake()
        {
            // Subscribed once in Awake, so show and hide handlers run on every later open and
            // close.
            window.ShowWindowEvent += windowShown;
            window.HideWindowEvent += windowHidden;
        }

        public void windowShown()
        {
            hasPersonalizedAds = GameManager.Instance.progressData.hasPersonalizedAds;
			hasCountryKeep = GameManager.Instance.progressData.hasCountryKeep;

			personalizedAdsToggle.isOn = hasPersonalizedAds;
			countryKeepToggle.isOn = hasCountryKeep;

			popUpEraseProgress.SetActive(false);
			popUpDeleteAccount.SetActive(false);
			popUp.SetActive(true);

			// Starts at once and repeats every second. The method is found by its string name, so
			// renaming UpdateDeleteButtonText silently stops the refresh.
			InvokeRepeating("UpdateDeleteButtonText", 0, 1);

		}

		public void windowHidden()
        {
			// Commits the toggle choices made while the window was open, then saves and
			// reinitialises ads so they take effect.
			GameManager.Instance.progressData.hasPersonalizedAds = hasPersonalizedAds;
			GameManager.Instance.progressData.hasCountryKeep = hasCountryKeep;

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("hasPersonalizedAds", hasPersonalizedAds);

			GameManager.Instance.saveCurrentState();
			AdsFrameworkManager.Instance.ReInitialise();
			popUp.SetActive(true);
			popUpDeleteAccount.SetActive(false);
			// Stops the repeating refresh started in windowShown.
			CancelInvoke("UpdateDeleteButtonText");
		}

        public void UpdateDeleteButtonText()
        {
			if (GameManager.Instance.userHasDeletedAccount)
			{
				// Picks the largest whole unit above zero. For example, 1 day 5 hours gives 1.2
				// days and "1 days left", while 23 h 30 min gives "23 hours left". A deadline
				// already passed gives negative values and falls to "0 seconds left".
				TimeSpan remainingTime = GameManager.Instance.deleteAccountDateTime.Subtract(DateTime.UtcNow);
				string remainingTimeStr = string.Empty;
				if ((int)remainingTime.TotalDays > 0)
				{
					remainingTimeStr = ((int)remainingTime.TotalDays).ToString() + " days left";
				}
				else if ((int)remainingTime.TotalHours > 0)
				{
					remainingTimeStr = ((int)remainingTime.TotalHours).ToString() + " hours left";
				}
				else if ((int)remainingTime.TotalMinutes > 0)
				{
					remainingTimeStr = ((int)remainingTime.TotalMinutes).ToString() + " minutes left";
				}
				else if ((int)remainingTime.TotalSeconds > 0)
				{
					remainingTimeStr = ((int)remainingTime.TotalSeconds).ToString() + " seconds left";
				}
				else
				{
					remainingTimeStr = "0 seconds left";
				}

				deleteButtonText.text = "Cancel Account Deletion (" + remainingTimeStr + ")";
			}
			else
			{
				deleteButtonText.text = "Delete Account Permanently";
			}
		}

		public void UpdatePersonalizedAdsSetting()
		{
			// Stored locally only; windowHidden writes it to progress data.
			hasPersonalizedAds = personalizedAdsToggle.isOn;
		}

		public void UpdateCountrySetting()
		{
			hasCountryKeep = countryKeepToggle.isOn;
		}

		public void GoToTerms()
        {
			Application.OpenURL("https://www.studio.example/terms");
		}

		public void GoToPrivacy()
		{
			Application.OpenURL("https://www.studio.example/privacy");
		}

		public void ResetAccount()
		{
			GameManager.Instance.onEraseProgress();
		}

		public void DeleteAccountCheck()
		{
			// The same button cancels a pending deletion or opens the confirmation pop-up in place
			// of the main one.
			if (GameManager.Instance.userHasDeletedAccount)
			{
				CancelDeleteAccount();
			}
			else
			{
				popUpDeleteAccount.SetActive(true);
				popUp.SetActive(false);
			}

		}

		public void CancelDeleteAccount()
		{
			GameManager.Instance.netReqs.RequestsPlayer.CancelDeleteAccount(response =>
			{
				// The flag clears only when the request's callback runs.
				GameManager.Instance.userHasDeletedAccount = false;
			});

		}

		public void FinalDeleteAcount()
		{

			GameManager.Instance.netReqs.RequestsPlayer.DeleteAccount(response =>
			{
				// If the response has no "deleteAccount" entry, nothing changes. DateTime.Parse
				// throws on a string it cannot read.
				if (response["deleteAccount"] != null)
				{
					string dateTimeStr = response["deleteAccount"].ToObject<string>();

					GameManager.Instance.deleteAccountDateTime = DateTime.Parse(dateTimeStr);
					GameManager.Instance.userHasDeletedAccount = true;
				}

			});

		}

		public void DownloadAccountInfo()
        {
			// Opens the user-data page with the player id appended as the query value.
			Application.OpenURL(
				"https://api.studio.example/wildwest/frontend/web/privacy/user-data?id=" + PlayerInfo.GetId());
		}
    }
}
