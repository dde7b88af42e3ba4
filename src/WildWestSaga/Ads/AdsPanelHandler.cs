using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WildWestSaga.PopUp;
using Achievements;
using WildWestSaga.WindowHandlers;
using WildWestSaga.AdsFramework;
using UTNotifications;
using WildWestSaga.ScriptManagers;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Ads
{
	/// <summary>
	/// Component that handles the behaviour of the ads,
	/// It calculates the time bonus and shows it in the UI.
	/// </summary>
	public class AdsPanelHandler : MonoBehaviour
	{
		/// <summary>
		/// The maximum bonus that can be obtained.
		/// </summary>
		public static readonly int MAX_AD_BONUS = 5;
		/// <summary>
		/// The maximum advertising time that a player has.
		/// </summary>
		private static readonly int MAX_AD_BONUS_DURATION = 8;
		public delegate void Action();
		public event Action BonusChangedEvent;
		/// <summary>
		/// Serialized components references of the ads components.
		/// </summary>
		[SerializeField]
		private ComponentsReferences componentsRefs;
		/// <summary>
		/// Data of the ads component.
		/// </summary>
		private AdsHandlerData data;
		/// <summary>
		/// How much money the player has to pay to get ad bonus without ads.
		/// </summary>
		[Tooltip("Cost of buying the bonus with gold instead of ads.")]
		[SerializeField]
		private ObscuredInt goldCost;
		/// <summary>
		/// Reference to the shop window so the player can buy by premium currency.
		/// </summary>
		[Tooltip("Reference to the shop window to open it in case player doesn't have enough gold and is instructed to buy.")]
		[SerializeField]
		private WindowHandlerBase shopWindow;
		/// <summary>
		/// Reference to shop manager to determine the current gold of the player.
		/// </summary>
		private ShopManager shop;
		/// <summary>
		/// Has an active bonus.
		/// </summary>
		private bool isBonusActive;
		[SerializeField]
		private Vector2 girl_idle_frequency;
		/// <summary>
		/// Data of the advertising handler.
		/// </summary>
		public AdsHandlerData Data
		{
			get
			{
				if (data == null)
				{
					data = new AdsHandlerData();
				}
				return data;
			}
			set
			{
				// Null is ignored. Loaded data recomputes the bonus, buttons, texts and reminder
				// at once.
				if (value != null)
				{
					data = value;
					CalculateAdBonus();
					updateButtons();
					updateUI();
					scheduleNotification();
				}
			}
		}
		/// <summary>
		/// Determines whether the player has an active bonus.
		/// </summary>
		public bool IsBonusActive
		{
			get
			{
				return isBonusActive;
			}
		}
		/// <summary>
		/// The current ad bonus, it also updates the UI bonus fields.
		/// </summary>
		public ObscuredInt AdBonus
		{
			get
			{
				return adBonus;
			}

			set
			{
				if (value != adBonus)
				{
					adBonus = value;
					// Reaching 4, e.g. as a x5 boost runs down, shows the ad button again, which
					// changeActiveState hides at 5.
					if (adBonus == 4)
					{
						ShowAdButton();
					}
					updateBonusText();
					BonusChangedEvent?.Invoke();
				}
			}
		}

		/// <summary>
		/// Determines whether the instance has been initialised, so the schedule batch can initialise.
		/// </summary>
		private bool instanceInitialised;

		/// <summary>
		/// Reset the data to 0 so player can see the effect.
		/// </summary>
		private void Awake()
		{
			// Goes through the Data property so the backing object exists. Later methods read the
			// data field directly and rely on this.
			Data.BonusExpirationTs = DateTime.UtcNow.Ticks;
			// An expiry of now means no boost is running. This call also runs CalculateAdBonus and
			// the button setup. Its notification step does nothing until Start.
			SetAdExpirationTimestamp(DateTime.UtcNow.Ticks);
			// Written to the field after the call above, so the start value is 1 without firing
			// BonusChangedEvent or updating the text.
			adBonus = 1;

			componentsRefs.BuyCostTxt.text = goldCost.ToString();
			// Captured before any tween moves the shortcuts. HideAdButton slides them back to this
			// x.
			componentsRefs.MakeItRainInitXPos = componentsRefs.MakeItRainShortcuts.anchoredPosition3D.x;

			changeActiveState(false, true);
		}

		/// <summary>
		/// Marks the instance as initialised and schedules the notification.
		/// </summary>
		private void Start()
		{
			// scheduleNotification does nothing until this is set, so the calls made from Awake
			// schedule nothing.
			instanceInitialised = true;
			scheduleNotification();
			updateBonusText();
		}

		private void OnEnable()
		{
			changeActiveState(isBonusActive, true);
		}

		/// <summary>
		/// Update UI fields with time data.
		/// </summary>
		private void Update()
		{
			updateUI();
		}

		private void addAdListeners()
		{
			// Removes first, so repeated ShowAd calls never stack handlers.
			removeAdListeners();
			AdsFrameworkManagerAdapter.Instance.AdWatchedEvent += onAdWatched;
			AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent += onAdWatchError;
		}

		private void removeAdListeners()
		{
			AdsFrameworkManagerAdapter.Instance.AdWatchedEvent -= onAdWatched;
			AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent -= onAdWatchError;
		}

		private void onAdWatchError()
		{
			removeAdListeners();
		}

		/// <summary>
		/// Get the remaining time left to advertising.
		/// </summary>
		private TimeSpan getExpirationTimespan()
		{
			// We only count the remaining time if it's in the future.
			if (data.AdExpirationTs > DateTime.UtcNow.Ticks)
			{
				return new TimeSpan(data.AdExpirationTs - DateTime.UtcNow.Ticks);
			}
			return default;
		}

		/// <summary>
		/// When the player has watch an ad, increase or increment bonus.
		/// </summary>
		private void onAdWatched()
		{
			// Listeners are dropped on the first result, so one ad grants one extension.
			removeAdListeners();
			// If the expiration has not started, start now.
			if (data.AdExpirationTs < DateTime.UtcNow.Ticks)
			{
				data.AdExpirationTs = DateTime.UtcNow.Ticks;
			}

			// Add 2 hours and check if they exceed 8 hours.
			long newExpirationTs = data.AdExpirationTs + 2 /*hours*/ * 3600/*seconds*/ * 10000000L /*ticks*/;
			// Ticks are 10,000,000 per second, so the 2 h added above is 72,000,000,000 ticks.
			TimeSpan newTimeSpan = new TimeSpan(newExpirationTs - DateTime.UtcNow.Ticks);
			// Capped at 8 h from now only while BonusExpirationTs has passed. With 7 h left a new
			// ad gives 8 h, not 9 h. While bonus time from AddBonusTicks runs, the full extension
			// is kept.
			if (newTimeSpan.TotalHours > MAX_AD_BONUS_DURATION)
			{
				if (data.BonusExpirationTs < DateTime.UtcNow.Ticks)
				{
					// Limit the advertising time to 8 hours.
					newExpirationTs = DateTime.UtcNow.Ticks + 8 /*hours*/ * 3600/*seconds*/ * 10000000L /*ticks*/;
				}
			}

			SetAdExpirationTimestamp(newExpirationTs);
			CalculateAdBonus();
			updateButtons();
			updatePopUpText();
			changeActiveState(true, true);
		}

		/// <summary>
		/// Calculates the current bonus based on the remaining time of the advertising.
		/// </summary>
		public void CalculateAdBonus()
		{
			// 6 h or more of remaining time gives x5, 4 to 6 h gives x4, 2 to 4 h gives x3, under
			// 2 h gives x2, and an expired boost gives x1. For example, 5 h 30 m left gives x4.
			TimeSpan adTimeSpan = new TimeSpan(data.AdExpirationTs - DateTime.UtcNow.Ticks);
			if (adTimeSpan.TotalHours >= 6)
			{
				AdBonus = 5;
			}
			else if (adTimeSpan.TotalHours >= 4)
			{
				AdBonus = 4;
			}
			else if (adTimeSpan.TotalHours >= 2)
			{
				AdBonus = 3;
			}
			else if (adTimeSpan.TotalHours >= 0)
			{
				// Exactly zero remaining still counts as x2. Only a past expiry drops to x1.
				AdBonus = 2;
			}
			else
			{
				AdBonus = 1;
			}
		}

		/// <summary>
		/// Shows a notification when the ad has finishes since the player cannot watch and started.
		/// </summary>
		private void scheduleNotification()
		{
			// Nothing is scheduled without a GameManager or with advertising reminders turned off.
			if (GameManager.Instance == null || !GameManager.Instance.progressData.notificationsEnabled[(byte)(NotificationType.ADVERTISING)])
				return;
			if (instanceInitialised)
			{
				TimeSpan remaining = new TimeSpan(data.AdExpirationTs - DateTime.UtcNow.Ticks);
				// Fires when the boost runs out, counted in whole seconds from now.
				UTNotifications.Manager.Instance.ScheduleNotification((int)remaining.TotalSeconds, "Wild West Saga ", "Lulu Adloader is holding the key to your success. Tickle her and watch an ad that will DOUBLE your profits!", 2, null, null, -1);
			}
		}

		/// <summary>
		/// Set the timestamp in ticks when the advertising expires.
		/// </summary>
		/// <param name="newTS">In ticks</param>
		public void SetAdExpirationTimestamp(long newTS)
		{
			Data.AdExpirationTs = newTS;
			CalculateAdBonus();
			updateButtons();
			scheduleNotification();
		}

		/// <summary>
		/// Add time in ticks to the remaining time of advertising.
		/// </summary>
		public void AddBonusTicks(long newTicks)
		{
			// Replaces the bonus expiry rather than extending it. While it is in the future,
			// onAdWatched may go past 8 h.
			data.BonusExpirationTs = DateTime.UtcNow.Ticks + newTicks;
			// If we are currently in advertising, set the empty time to those new ticks.
			if (data.AdExpirationTs > DateTime.UtcNow.Ticks)
			{
				// A running boost is extended by the same amount. Otherwise the boost starts from
				// now.
				SetAdExpirationTimestamp(data.AdExpirationTs + newTicks);
			}
			// If the player is in empty boost (not currently repeating ad once finished, set the advertising timestamp to now).
			else
			{
				SetAdExpirationTimestamp(DateTime.UtcNow.Ticks + newTicks);
			}
		}

		/// <summary>
		/// Shows an advertising video.
		/// </summary>
		public void ShowAd()
		{
			AdsFrameworkManagerAdapter.Instance.ShowInterstitial();
			addAdListeners();
		}

		/// <summary>
		/// Buy the bonus adding an extra hours if the player has now enough gold, otherwise show a popup to buy premium currency.
		/// </summary>
		public void BuyBonus()
		{
			// Needs RegisterShopManager to have been called, since shop is only set there.
			if (goldCost > shop.CurrentGold)
			{
				PopUpManager.Instance.ShowPopUp(() => closeWindowOpenShop(), "Not enough gold!", "You do not have enough gold. Would you like to visit the shop instead?");
			}
			else
			{
				// Gold is spent first, then the boost is applied through the same path as a
				// watched ad.
				shop.UseUpGold(goldCost);
				onAdWatched();
			}
		}

		/// <summary>
		/// Gives the player a free bonus.
		/// </summary>
		public void GetFreeBonus()
		{
			onAdWatched();
		}

		/// <summary>
		/// Hides the popup for getting premium currency and shows the shop.
		/// </summary>
		private void closeWindowOpenShop()
		{
			PopUpManager.Instance.ClosePopUp();
			componentsRefs.AdsPopUpWindow.Hide();
			openShop();
		}

		/// <summary>
		/// Shows the shop window.
		/// </summary>
		private void openShop()
		{
			shopWindow.Show();
		}

		/// <summary>
		/// Changes the active state of advertising / empty bonus.
		/// </summary>
		private void changeActiveState(bool isAdActive, bool force)
		{
			// Acts only on a state change unless forced. updateUI calls this every frame without
			// forcing.
			if (isBonusActive != isAdActive || force)
			{
				isBonusActive = isAdActive;
				if (data.AdExpirationTs > DateTime.UtcNow.Ticks)
				{
					// If we have completed time, hide the ad button since the empty boost cannot be refilled more.
					if (adBonus > 4)
					{
						HideAdButton();
					}
					else
					{
						ShowAdButton();
					}
				}
				else
				{
					// Reset the time texts.
					string txt = "00:00:00";

					componentsRefs.TimeFrameText.text = txt;
					componentsRefs.TimePopUpText.text = txt + " out of 08:00:00";

					showGetBonusButton(true);
					ShowAdButton();
				}

				BonusChangedEvent?.Invoke();
			}
		}

		/// <summary>
		/// Shows the ad have finished buttons.
		/// </summary>
		private void showGetBonusButton(bool show)
		{
			// When ads can be watched, only Watch shows. Otherwise Free shows at x1 and Buy shows
			// above it.
			if (AdsFrameworkManagerAdapter.Instance.CanWatchAd())
			{
				componentsRefs.WatchBtn.interactable = show;
				componentsRefs.WatchBtn.gameObject.SetActive(true);
				componentsRefs.BuyBtn.gameObject.SetActive(false);
				componentsRefs.FreeBtn.gameObject.SetActive(false);
			}
			else
			{
				componentsRefs.BuyBtn.interactable = show;
				componentsRefs.FreeBtn.interactable = show;
				componentsRefs.WatchBtn.gameObject.SetActive(false);
				if (adBonus == 1)
				{
					componentsRefs.BuyBtn.gameObject.SetActive(false);
					componentsRefs.FreeBtn.gameObject.SetActive(true);
				}
				else
				{
					componentsRefs.BuyBtn.gameObject.SetActive(true);
					componentsRefs.FreeBtn.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Hides the ad button since the empty boost is completed or hides the details after the popup has closed.
		/// </summary>
		public void HideAdButton()
		{
			componentsRefs.GirlAnim.SetBool("isShown", false);
			componentsRefs.BaseAnim.SetBool("isShown", false);
			componentsRefs.TabAnim.SetBool("isShown", false);
			componentsRefs.FXAnim.SetBool("isShown", false);
			componentsRefs.MultiplierTxtAnim.SetBool("isShown", false);
			componentsRefs.ActiveBonusFrame.SetActive(isBonusActive);
            componentsRefs.ShowPopUpBtn.interactable = false;
            componentsRefs.ShowPopUpBtn.image.raycastTarget = false;

			// Stops the idle loop, then slides the shortcuts back to their stored x over 2.1 s.
			CancelInvoke("playIdle");
			LeanTween.cancel(componentsRefs.MakeItRainShortcuts.gameObject);
			LeanTween.move(componentsRefs.MakeItRainShortcuts, new Vector3(componentsRefs.MakeItRainInitXPos, componentsRefs.MakeItRainShortcuts.anchoredPosition3D.y, componentsRefs.MakeItRainShortcuts.anchoredPosition3D.z), 2.1f).setEaseInOutBack();
		}

		/// <summary>
		/// Shows the ad button since the player earns a new  new bonus or should see the ad once the empty boost is over.
		/// </summary>
		public void ShowAdButton()
		{
			componentsRefs.ActiveBonusFrame.SetActive(isBonusActive);
			componentsRefs.GirlAnim.SetBool("isShown", true);
			componentsRefs.BaseAnim.SetBool("isShown", true);
			componentsRefs.TabAnim.SetBool("isShown", true);
			componentsRefs.FXAnim.SetBool("isShown", true);
			componentsRefs.MultiplierTxtAnim.SetBool("isShown", true);
            componentsRefs.ShowPopUpBtn.interactable = true;
            componentsRefs.ShowPopUpBtn.image.raycastTarget = true;

			// Cancels first so a repeated show keeps a single idle loop.
			CancelInvoke("playIdle");
			Invoke("playIdle", UnityEngine.Random.Range(girl_idle_frequency.x,girl_idle_frequency.y));
			// Cancels first so a running hide tween does not fight this one. The shortcuts slide
			// right by their own width.
			LeanTween.cancel(componentsRefs.MakeItRainShortcuts.gameObject);
			LeanTween.move(componentsRefs.MakeItRainShortcuts, new Vector3(componentsRefs.MakeItRainShortcuts.rect.width+componentsRefs.MakeItRainInitXPos, componentsRefs.MakeItRainShortcuts.anchoredPosition3D.y, componentsRefs.MakeItRainShortcuts.anchoredPosition3D.z), .25f).setEaseInOutBack();
		}

		/// <summary>
		/// Plays random idle animations.
		/// </summary>
		private void playIdle()
		{
			if (componentsRefs.GirlAnim.gameObject.activeInHierarchy)
			{
				// The integer Range excludes the upper bound, so only 0 or 1 comes out.
				int randomIdle = UnityEngine.Random.Range(0, 2);
				switch (randomIdle)
				{
					case 0:
						componentsRefs.GirlAnim.SetTrigger("idle_a");
						break;
					case 1:
						componentsRefs.GirlAnim.SetTrigger("idle_b");
						break;

					default: Debug.LogError("Uknown id: " + randomIdle);
						break;
				}
			}
			// Reschedules even while the helper is inactive. The loop runs until HideAdButton
			// cancels it.
			Invoke("playIdle", UnityEngine.Random.Range(girl_idle_frequency.x, girl_idle_frequency.y));
		}

		/// <summary>
		/// Update UI.
		/// </summary>
		private void updateUI()
		{
			// Runs every frame from Update, so the bonus and button state follow the clock without
			// events.
			CalculateAdBonus();
			if (data.AdExpirationTs > DateTime.UtcNow.Ticks)
			{
				TimeSpan timeSpan = getExpirationTimespan();
				string timeText = string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
				componentsRefs.TimeFrameText.text = timeText;
				componentsRefs.TimePopUpText.text = timeText + " out of 08:00:00";
				// Fraction of the 8 h maximum: 6 h left gives 0.75.
				componentsRefs.timeCooldownWindowFrame.value = componentsRefs.timeCooldownFrame.value = (float)(timeSpan.TotalHours / 8);
				changeActiveState(true, false);
			}
			else
			{
				componentsRefs.timeCooldownWindowFrame.value = componentsRefs.timeCooldownFrame.value = 0;
				// Refreshed here too, because the Free or Buy choice depends on the bonus level.
				if (!AdsFrameworkManagerAdapter.Instance.CanWatchAd())
				{
					if (adBonus == 1)
					{
						componentsRefs.BuyBtn.gameObject.SetActive(false);
						componentsRefs.FreeBtn.gameObject.SetActive(true);
					}
					else
					{
						componentsRefs.BuyBtn.gameObject.SetActive(true);
						componentsRefs.FreeBtn.gameObject.SetActive(false);
					}
				}
				changeActiveState(false, false);
			}
		}

		/// <summary>
		/// Update bonus text.
		/// </summary>
		private void updateBonusText()
		{
			componentsRefs.MultiplierText.text = "x" + adBonus;
			// Preview of the next level, capped at 5: x3 shows x4, and x5 shows x5.
			componentsRefs.BonusText.text = "x" + Math.Min(MAX_AD_BONUS, (int)adBonus + 1);
		}

		/// <summary>
		/// Hides the get bonus button if the player has advertised more than the maximum advertising time.
		/// </summary>
		private void updateButtons()
		{
			// Above 8 h, reachable only with bonus time from AddBonusTicks, the bonus buttons stay
			// visible but cannot be clicked.
			if (getExpirationTimespan().TotalHours > MAX_AD_BONUS_DURATION)
			{
				showGetBonusButton(false);
			}
			else
			{
				showGetBonusButton(true);
			}
		}

		/// <summary>
		/// Shows a popup so the player can see the description of the advertising popup.
		/// </summary>
		public void ShowPopUp()
		{
			componentsRefs.AdsPopUpWindow.Show();
			updatePopUpText();
			// Removed again by onHiddenPopUp when the popup hides.
			componentsRefs.AdsPopUpWindow.HideWindowEvent += onHiddenPopUp;
		}

		private void onHiddenPopUp()
		{
			componentsRefs.AdsPopUpWindow.HideWindowEvent -= onHiddenPopUp;
		}

		/// <summary>
		/// Updates the popup description.
		/// </summary>
		private void updatePopUpText()
		{
			if (AdsFrameworkManagerAdapter.Instance.CanWatchAd())
			{
				// The text describes what the next ad or purchase adds at the current level. At x5
				// it only adds time.
				switch ((int)adBonus)
				{
					case 1: componentsRefs.AdsPopUpDescription.text = "Watch a short ad and DOUBLE your profits for 2 hours!";
						break;
					case 2: componentsRefs.AdsPopUpDescription.text = "Watch a short ad and TRIPLE your profits for 2 EXTRA hours!";
						break;
					case 3: componentsRefs.AdsPopUpDescription.text = "Watch a short ad and QUADRUPLE your profits for 2 EXTRA hours!";
						break;
					case 4: componentsRefs.AdsPopUpDescription.text = "Watch a short ad and QUINTUPLE your profits for 2 EXTRA hours!";
						break;
					case 5: componentsRefs.AdsPopUpDescription.text = "Watch a short ad to maximize your profit-multiplier!\n(The max duration is 8 hours!)";
						break;

					default: Debug.LogError("Unhandled ad bonus for text");
						break;
				}
			}
			else
			{
				switch ((int)adBonus)
				{
					case 1: componentsRefs.AdsPopUpDescription.text = "DOUBLE your profits for 2 hours!";
						break;
					case 2: componentsRefs.AdsPopUpDescription.text = "TRIPLE your profits for 2 EXTRA hours!";
						break;
					case 3: componentsRefs.AdsPopUpDescription.text = "QUADRUPLE your profits for 2 EXTRA hours!";
						break;
					case 4: componentsRefs.AdsPopUpDescription.text = "QUINTUPLE your profits for 2 EXTRA hours!";
						break;
					case 5: componentsRefs.AdsPopUpDescription.text = "Maximize your profit-multiplier!\n(The max duration is 8 hours!)";
						break;

					default: Debug.LogError("Unhandled ad bonus for text");
						break;
				}
			}
		}

		/// <summary>
		/// Defines the shop manager.
		/// </summary>
		public void RegisterShopManager(ShopManager newShop)
		{
			shop = newShop;
		}

		/// <summary>
		/// Struct that holds the components references.
		/// </summary>
		[Serializable]
		private struct ComponentsReferences
		{
			public WindowHandlerBase AdsPopUpWindow;
			public Text AdsPopUpDescription;
			public GameObject ActiveBonusFrame;
			public Text TimeFrameText;
			public Text MultiplierText;
			public Slider timeCooldownWindowFrame;
			public Slider timeCooldownFrame;
			public Text TimePopUpText;
			public Button WatchBtn;
			public Button BuyBtn;
			public Button FreeBtn;
			public Text BuyCostTxt;
			public Button ShowPopUpBtn;
			public Text BonusText;
			public Animator GirlAnim;
			public Animator BaseAnim;
			public Animator TabAnim;
			public Animator FXAnim;
			public Animator MultiplierTxtAnim;
			public RectTransform MakeItRainShortcuts;
			public float MakeItRainInitXPos;
		}
        /// <summary>
        /// The serialized value is overwritten with 1 in Awake.
        /// </summary>
        [SerializeField]
        private ObscuredInt adBonus;
    }
}
