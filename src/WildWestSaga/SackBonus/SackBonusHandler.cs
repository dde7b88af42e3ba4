/*
 * Runs a timed random "loot bag" bonus: each frame it ends an expired boost, then drops a
 * clickable sack on a rope tween once a randomly chosen show time passes, and raises it again when
 * the tween ends. When the sack is activated, a bonus type is rolled and a pop-up reports it,
 * sometimes offering a bigger reward for an ad or for gold. Each pop-up answer ends in
 * grantBonuses, with index 0 for the base reward or 1 for the upgraded one. grantBonuses publishes
 * BonusType and BonusModifier through BonusChangedEvent and schedules the next show, and inPopUp,
 * isShown and isActiveBonus gate that schedule in between.
 */
using WildWestSaga.AdsFramework;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Text;
using WildWestSaga.PopUp;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.SackBonus;
using WildWestSaga.ScriptManagers;


namespace WildWestSaga.SackBonus
{
	public class SackBonusHandler : MonoBehaviour
	{
		public enum RandomBonusType
		{
			Boost,
			Gold,
			Profits
		}

		/// <summary>
		/// Inside this class, this nested delegate hides System.Action, so BonusChangedEvent takes
		/// parameterless handlers of this type.
		/// </summary>
		public delegate void Action();

		/// <summary>
		/// Raised after a bonus is granted and again when a boost expires; handlers read BonusType
		/// and BonusModifier to apply it.
		/// </summary>
		public event Action BonusChangedEvent;

		GameManager gm;

		[SerializeField] RectTransform ropeRectT;
		[SerializeField] GameObject sackGo;
		Button sackBtn;
		/// <summary>
		/// Both timestamps are UTC DateTime ticks, compared against DateTime.UtcNow.Ticks each
		/// frame.
		/// </summary>
		long resetTimestamp;
		long showTimestamp;

		/// <summary>
		/// Set when the sack starts dropping and cleared only by assignNewTimestamp, so a sack
		/// shows at most once per schedule.
		/// </summary>
		bool isShown;

		SimplePopUpHandler shownPopUp;

		/// <summary>
		/// True while a reward pop-up is open; it blocks the show schedule until an answer handler
		/// clears it.
		/// </summary>
		bool inPopUp;

		[Tooltip ("Duration in seconds the bonus will be interactible.")]
		[SerializeField] int duration;

		[Tooltip ("Minimum frequency in seconds to show the random bonus.")]
		[SerializeField] int minFreq;

		[Tooltip ("Maximum frequency in seconds to show the random bonus.")]
		[SerializeField] int maxFreq;

		[Tooltip ("2-length table which contains the duration in seconds of the boost in profits without ad and with.")]
		[SerializeField] int[] boostBonusDuration = new int[2];
		[SerializeField] int boostBonusMultiplier;

		[Tooltip ("2-length table which contains the amount of gold bonus without ad and with.")]
		[SerializeField] int[] goldBonusAmount = new int[2];

		[Tooltip ("2-length table containing the minutes for the timewarp for cash.")]
		[SerializeField] int[] profitsDivisor = new int[2];


		[Tooltip ("Gold cost for platform that don't support ads.")]
		[SerializeField] int goldCost;

		public int BoostBonusMultiplier {
			get { return boostBonusMultiplier; }
		}

		/// <summary>
		/// Set by getRandomBonus when the sack is activated; grantBonuses switches on it to choose
		/// what BonusModifier means.
		/// </summary>
		public RandomBonusType BonusType { get; private set; }

		/// <summary>
		/// Holds the gold amount, the boost multiplier or the profits divisor, depending on
		/// BonusType; it is reset to 1 only when a boost expires.
		/// </summary>
		public int BonusModifier { get; private set; }

		public long ActiveBonusEndTs { get { return activeBonusEndTs; } }

		long activeBonusEndTs;

		public bool IsActiveBonus { get { return isActiveBonus; } }

		bool isActiveBonus;

		System.Random rnd;

		void Awake ()
		{
			rnd = new System.Random ();
			sackBtn = sackGo.GetComponent<Button> ();
		}

		void Start ()
		{
			assignNewTimestamp ();
		}

		void Update ()
		{
			checkCurrentBonus ();
			checkToShow ();
		}

		public void RegisterGameManager (GameManager newGm)
		{
			gm = newGm;
		}

		/// <summary>
		/// Does nothing while a boost runs; checkCurrentBonus calls it again when the boost ends.
		/// UnityEngine's int Range excludes maxFreq, so with 60 and 120 the delay is 60 to 119
		/// seconds. For a delay of 60, reset is due at 59 s and show at 60 s, so the rope can
		/// return to 140 in its 0.5 s tween before the next drop.
		/// </summary>
		void assignNewTimestamp ()
		{
			if (!isActiveBonus) {
				int time = UnityEngine.Random.Range (minFreq, maxFreq);


				resetTimestamp = (DateTime.UtcNow.AddSeconds (time - 1)).Ticks;
				showTimestamp = (DateTime.UtcNow.AddSeconds (time)).Ticks;

				isShown = false;
			}
		}

		/// <summary>
		/// Once the boost end time passes, it restores the neutral modifier, notifies listeners and
		/// starts a new schedule.
		/// </summary>
		void checkCurrentBonus ()
		{
			if (isActiveBonus) {
				if (activeBonusEndTs <= DateTime.UtcNow.Ticks) {
					isActiveBonus = false;
					BonusModifier = 1;
					if (BonusChangedEvent != null)
						BonusChangedEvent ();
					assignNewTimestamp ();
				}
			}
		}

		/// <summary>
		/// The reset runs only while the sack object is still active, and resetBonusPosition
		/// deactivates it, so it fires once per cycle.
		/// </summary>
		void checkToShow ()
		{
			if (!isShown && !inPopUp && !isActiveBonus) {
				if (sackGo.activeSelf) {
					if (resetTimestamp <= DateTime.UtcNow.Ticks) {
						resetBonusPosition ();
					}
				}
				if (showTimestamp <= DateTime.UtcNow.Ticks) {
					showBonus ();
				}
			}
		}


		/// <summary>
		/// Lengthens the rope to -1400 over duration seconds, which is the window in which the
		/// button can be clicked; the completion handler then pulls it back.
		/// </summary>
		void showBonus ()
		{
			isShown = true;
			sackGo.SetActive (true);
			sackBtn.interactable = true;

			LeanTween.value (this.gameObject, ropeRectT.sizeDelta.y, -1400, duration).setOnUpdate (onUpdateSize).setOnComplete (onSackShownCompleted);


		}

		/// <summary>
		/// Used both when the drop tween ends and when the sack is activated: it disables the
		/// button and tweens to -1600. The completion of that tween reschedules through
		/// onSackWasHidden.
		/// </summary>
		void onSackShownCompleted ()
		{
			LeanTween.value (this.gameObject, ropeRectT.sizeDelta.y, -1600, 0.5f).setOnUpdate (onUpdateSize).setOnComplete (onSackWasHidden);
			sackBtn.interactable = false;
		}

		void onSackWasHidden ()
		{
			assignNewTimestamp ();



		}


		/// <summary>
		/// Cancels any running rope tween before it starts the 0.5 s tween back to 140.
		/// </summary>
		void resetBonusPosition ()
		{
			sackGo.SetActive (false);
			LeanTween.cancel (this.gameObject);
			LeanTween.value (this.gameObject, ropeRectT.sizeDelta.y, 140, 0.5f).setOnUpdate (onUpdateSize);

		}


		void onUpdateSize (float value)
		{
			ropeRectT.sizeDelta = new Vector2 (ropeRectT.sizeDelta.x, value);

		}



		/// <summary>
		/// Cancelling first stops the drop tween's completion handler from running a second
		/// retract. Setting inPopUp at the end keeps the sack from reappearing until an answer
		/// handler clears it.
		/// </summary>
		public void ActivateBonus ()
		{
			LeanTween.cancel (this.gameObject);
			onSackShownCompleted ();

			BonusType = getRandomBonus ();

			Achievements.AchievementsManager.Instance.GetAchievement (Achievements.AchievementIds.Town_Marshal).IncrementByOne ();

			bool offerUpgrade = false;
			// offerUpgrade decides whether an upgrade is offered: about 1 in 6 when an ad
			// is ready. Without ads it is 1 in 10, and never for Gold.
			if (AdsFrameworkManagerAdapter.Instance.CanWatchAd ()) {
				if (AdsFrameworkManagerAdapter.Instance.HasAdReady () && rnd.NextDouble () <= 0.1666) {
					offerUpgrade = true;
				}
			} else {
                
				if (BonusType != RandomBonusType.Gold && rnd.NextDouble () <= 0.1) {
					offerUpgrade = true;
				}

			}
            

			shownPopUp = null;

			// Each case builds either an upgrade offer (an ad pop-up if ads are possible,
			// otherwise a gold-cost pop-up) or a single OK pop-up whose button grants the base
			// reward.
			switch (BonusType) {
			case RandomBonusType.Gold:

				if (offerUpgrade) {
					StringBuilder sb = new StringBuilder ("You received  ").Append (goldBonusAmount [0]).Append (" Gold Coin for stopping the cunning robber!");
					int amountMoreGold = goldBonusAmount [1] - goldBonusAmount [0];

					if (AdsFrameworkManagerAdapter.Instance.CanWatchAd ()) {

						sb.Append (" Would you like to watch a short ad and receive ").Append (amountMoreGold).Append (" more Gold Coins?");

						shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
							watchAd ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString ());


					} else {
						sb.Append (" Would you like to pay a small amount of gold and receive ").Append (amountMoreGold).Append (" more Gold Coins?");

						shownPopUp = PopUpManager.Instance.ShowCostBuyPopUp (() => {
							buyMulti ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString (), goldCost);
					}

					shownPopUp.DisableClickOnFade ();
				} else {

					shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
						dontWatchAd ();
					}, () => {
						dontWatchAd ();
					}, "You just saved the Loot Bag!", "You received " + goldBonusAmount [0] + " Gold Coin for stopping the cunning robber!");

					PopUpManager.Instance.HideNoButton ();
					PopUpManager.Instance.ChangeYesButtonText ("OK!");
				}

				break;

			case RandomBonusType.Boost:

				if (offerUpgrade) {
					StringBuilder sb = new StringBuilder ("Great job! Your profits will be increased x5 for ").Append (boostBonusDuration [0]).Append (" seconds!");
					if (AdsFrameworkManagerAdapter.Instance.CanWatchAd ()) {

						sb.Append (" Would you like to watch a short ad and increase that time to ").Append (boostBonusDuration [1]).Append (" seconds?");

						shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
							watchAd ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString ());

					} else {
						sb.Append (" Would you like to pay a small amount of gold and incrase that time to ").Append (boostBonusDuration [1]).Append (" seconds?");

						shownPopUp = PopUpManager.Instance.ShowCostBuyPopUp (() => {
							buyMulti ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString (), goldCost);
					}

					shownPopUp.DisableClickOnFade ();
				} else {

					shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
						dontWatchAd ();
					}, () => {
						dontWatchAd ();
					}, "You just saved the Loot Bag!", "Great job! Your profits will be increased x5 for " + boostBonusDuration [0] + " seconds!");

					PopUpManager.Instance.HideNoButton ();
					PopUpManager.Instance.ChangeYesButtonText ("OK!");
				}

				break;

			case RandomBonusType.Profits:
				MoneyHandler moneyHandler = gm.GetMoneyHandler ();
				// The value shown is city profits divided by the divisor, so profits of 250 with a
				// divisor of 4 give 62.5 before rounding, with a minimum of 1. The granted value
				// is not stored here: grantBonuses passes only the divisor on through
				// BonusModifier.
				InfiniteNumber timewarpNotAd = new InfiniteNumber ((ObscuredDouble)((double)moneyHandler.CityProfits / profitsDivisor [0]));
				timewarpNotAd.SetAmount (Math.Max (Math.Round ((double)timewarpNotAd.Amount), 1));

				if (offerUpgrade) {
					InfiniteNumber timewarpAd = new InfiniteNumber ((ObscuredDouble)((double)moneyHandler.CityProfits / profitsDivisor [1]));
					timewarpAd.SetAmount (Math.Max (Math.Round ((double)timewarpAd.Amount), 1));
					StringBuilder sb = new StringBuilder ("You received a cash reward of ").Append (timewarpNotAd.ToStringMinimal ("n2", false, 3)).Append (" Wild Dollars as a token of our appreciation!");
					if (AdsFrameworkManagerAdapter.Instance.CanWatchAd ()) {

						sb.Append (" Would you like to watch a short ad and get ").Append (timewarpAd.ToStringMinimal ("n2", false, 3)).Append (" Wild Dollars instead?");

						shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
							watchAd ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString ());

					} else {
						sb.Append (" Would you like to pay a small amount of gold and get ").Append (timewarpAd.ToStringMinimal ("n2", false, 3)).Append (" Wild Dollars instead?");

						shownPopUp = PopUpManager.Instance.ShowCostBuyPopUp (() => {
							buyMulti ();
						}, () => {
							dontWatchAd ();
						}, "You just saved the Loot Bag!", sb.ToString (), goldCost);
					}

					shownPopUp.DisableClickOnFade ();
				} else {
                    

					shownPopUp = PopUpManager.Instance.ShowPopUp (() => {
						dontWatchAd ();
					}, () => {
						dontWatchAd ();
					}, "You just saved the Loot Bag!", "You received a cash reward of  " + timewarpNotAd.ToStringMinimal ("n2", false, 3) + " Wild Dollars as a token of our appreciation!");

					PopUpManager.Instance.HideNoButton ();
					PopUpManager.Instance.ChangeYesButtonText ("OK!");
				}

				break;


			default:
				Debug.LogException (new Exception ("Uknown bonus type: " + BonusType));
				break;
			}

			inPopUp = true;
		}

		/// <summary>
		/// Spends goldCost and grants the upgraded reward if the player has enough gold. Otherwise
		/// the shortfall is shown, so with goldCost 20 and 15 gold the message asks for 5 more, and
		/// its OK still grants the base reward through dontWatchAd.
		/// </summary>
		void buyMulti ()
		{
			PopUpManager.Instance.CloseCostPopUp ();
			ShopManager shopManager = gm.GetShopManager ();


			if ((int)shopManager.CurrentGold >= goldCost) {
				shopManager.UseUpGold (goldCost);
				inPopUp = false;
				grantBonuses (1);
			} else {
				PopUpManager.Instance.ShowPopUp (() => {
					dontWatchAd ();
				}, "You need " + (goldCost - (int)shopManager.CurrentGold) + " more gold to buy this item.");
				PopUpManager.Instance.HideNoButton ();
				PopUpManager.Instance.ChangeYesButtonText ("Ok");

			}
		}

		void watchAd ()
		{
			addAdListeners ();
			AdsFrameworkManagerAdapter.Instance.ShowInterstitial ();
		}


		/// <summary>
		/// Removing first keeps repeated calls from subscribing the handlers twice; removing a
		/// handler that is not subscribed does nothing.
		/// </summary>
		void addAdListeners ()
		{
			removeAdListeners ();
			AdsFrameworkManagerAdapter.Instance.AdWatchedEvent += watchedAd;
			AdsFrameworkManagerAdapter.Instance.NotAvailableAd += notAvailableAd;
		}

		void removeAdListeners ()
		{
			AdsFrameworkManagerAdapter.Instance.AdWatchedEvent -= watchedAd;
			AdsFrameworkManagerAdapter.Instance.NotAvailableAd -= notAvailableAd;
		}

		/// <summary>
		/// Closes both pop-up kinds because it answers both the ad pop-up and the cost pop-up, then
		/// grants the base reward.
		/// </summary>
		void dontWatchAd ()
		{
			PopUpManager.Instance.CloseCostPopUp ();
			PopUpManager.Instance.ClosePopUp ();
			inPopUp = false;

			grantBonuses (0);
            
		}

		void watchedAd ()
		{
			PopUpManager.Instance.ClosePopUp ();
			inPopUp = false;
			removeAdListeners ();

			grantBonuses (1);
		}

		/// <summary>
		/// When no ad can be shown, it detaches the handlers and falls back to the base reward.
		/// </summary>
		void notAvailableAd ()
		{
			removeAdListeners ();
			dontWatchAd ();
		}

		/// <summary>
		/// index 0 picks the base entry of the two-element tables and 1 the upgraded one. Only
		/// Boost sets isActiveBonus, so the assignNewTimestamp call at the end does nothing for a
		/// boost, and rescheduling waits for checkCurrentBonus.
		/// </summary>
		void grantBonuses (int index)
		{


			switch (BonusType) {

			case RandomBonusType.Gold:
				BonusModifier = goldBonusAmount [index];

				break;

			case RandomBonusType.Boost:
				BonusModifier = boostBonusMultiplier;
				activeBonusEndTs = DateTime.UtcNow.AddSeconds (boostBonusDuration [index]).Ticks;
				isActiveBonus = true;

				break;

			case RandomBonusType.Profits:
				BonusModifier = profitsDivisor [index];
				break;


			default:
				Debug.LogException (new Exception ("Uknown bonus type: " + BonusType));
				break;
			}

			if (BonusChangedEvent != null)
				BonusChangedEvent ();
			assignNewTimestamp ();
		}

		/// <summary>
		/// Splits one uniform roll into 50% Boost (up to 0.5), 30% Gold (up to 0.8) and 20%
		/// Profits, so a roll of 0.65 gives Gold.
		/// </summary>
		RandomBonusType getRandomBonus ()
		{
			double prob = rnd.NextDouble ();
			RandomBonusType type = RandomBonusType.Boost;

			if (prob <= 0.50) {
				type = RandomBonusType.Boost;

			} else if (prob <= 0.80) {
				type = RandomBonusType.Gold;
			} else {
				type = RandomBonusType.Profits;
			}

			return type;
		}
	}
}
