/*
 * Tracks pioneer and settler counts across a chain of cities and drives the panel that shows them.
 * Awake loads the city tables and takes the first target from city 0. Update then recomputes the
 * claimable pioneers every half second: the pioneers the area profits allow, minus everything
 * already held, settled or sacrificed. When that claim passes the target, it raises the
 * HasUnlocked notice. Reset claims those pioneers, turns a city-defined share into settlers,
 * advances the city index and derives new pioneer and cash targets. Most mutators refresh the
 * texts and raise OnPioneersChanged so listeners can re-read totals.
 */
using System;
using System.Text;
using Achievements;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga.Analytics;
using WildWestSaga.Map;
using WildWestSaga.PopUp;
using WildWestSaga.SaveLoadData;
using WildWestSaga.ScriptManagers;
using WildWestSaga.Tutorial.Conditions;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Pioneers
{
    public class PioneersManager : ManagerNotificationBase
    {
        #region DATA
        [Tooltip("Reference to the window.")]
        [SerializeField]
        private WindowHandlerBase window;
        [Tooltip("Reference for the map handler to show and save info.")]
        [SerializeField]
        MapScrollViewHandler mapHandler;
        /// <summary>
        /// Holds every persisted counter (current, claimable, sacrificed, settlers, targets, city
        /// index), so all methods here read and write the same instance.
        /// </summary>
        [SerializeField]
        PioneerData currentData;
        [SerializeField]
        CityPioneersList cityPioneerData;
        /// <summary>
        /// Compared against the share of current pioneers a spend would take; at or above this,
        /// IsSafeToSpend refuses and a confirmation pop up is shown instead.
        /// </summary>
        [Tooltip("Percentage from 0-100 at which an equal or higher cost would trigger a confirmation pop up.")]
        [SerializeField]
        int investorsPercentageSpendWarning;

        public PioneerData CurrentData => currentData;
        public int InvestorsPercentageSpendWarning => investorsPercentageSpendWarning;
        /// <summary>
        /// Whole number of pioneers the current area profits are worth, rewritten by
        /// calculateTotalPioneers before each claim recalculation.
        /// </summary>
        public double AreaPioneers { get; private set; }

		/// <summary>
		/// Game time after which Update may recalculate again; Reset sets it to now so the next
		/// frame recalculates at once.
		/// </summary>
		float nextCalculationTS;
        /// <summary>
        /// Duration to recalculate the investors to claim after a reset.
        /// </summary>
		const float RECALCULATE_DURATION = 0.5f;
        const double INVESTORS_DIVISOR = 632455.5320336758;
        public bool pioneersLimitReached = false;
        [Tooltip("Reference to the reset button to add listener when it's clicked.")]
        [SerializeField]
        Button resetBtn;
        [Tooltip("Current amount of investors.")]
        [SerializeField]
        Text totalPioneersTxt;
        [Tooltip("Text to show pioneers to claim.")]
        [SerializeField]
        Text claimPioneersTxt;
        [Tooltip("Reference to the text showing the amount of investors earned with a reset.")]
        [SerializeField]
        Text totalSupportersTxt;
        [Tooltip("Target pioneers to aim for to get to the next city.")]
        [SerializeField]
        Text targetPioneersTxt;
        [Tooltip("Current city index.")]
        [SerializeField]
        Text cityTxt;
        [Tooltip("Show the current area and town")]
        [SerializeField]
        Text areaTownTxt;
        [Tooltip("Reference to the analytics to send data.")]
        [SerializeField]
        AnalyticsController analytics;
        /// <summary>
        /// Stays true until the window is first shown; while true, UpdateClaimPioneers may set
        /// HasUnlocked as soon as a reset is possible.
        /// </summary>
        bool firstForceCheck = true;
        #endregion DATA
        /// <summary>
        /// Checks from ResetManager if it's allowed to sacrifice investors.
        /// </summary>
        public bool CanSpend = true;

        public delegate void InvestorsChanged();
        public event InvestorsChanged OnPioneersChanged;
		/// <summary>
		/// Initialise all values.
		/// </summary>
		void Awake()
        {
            // The city tables must be loaded here before GetCityInfo is queried a few lines down.
            GameDataHandler.Instance.InitialiseFromCityPioneersList(cityPioneerData);
            currentData.Initialise();
            mapHandler.Initialise(this);
			nextCalculationTS = Time.time;
            currentData.BonusPerPioneer = currentData.InitialBonusPerPioneer;
            currentData.CityIndex = 0;
            // The first target is the raw multiplier of map 0, city 0, not scaled by any pioneer
            // count.
            currentData.TargetPioneers.SetAmount(GameDataHandler.Instance.GetCityInfo(0, 0).TargetMultiplier);
            // Each time the window opens, the notice is cleared and the map is redrawn.
            window.ShowWindowEvent += onShowWindow;
            showTotalSupporters();
        }
        #region UPDATE UI
        void Start()
        {
            UpdateClaimPioneers();
            updateUI();
        }

        /// <summary>
        /// Recalculates the pioneers to claim every 0.5 seconds.
        /// </summary>
        void Update()
		{

			// Strict comparison, so after Reset sets the timestamp to now, the recalculation runs
			// on the following frame.
			if (Time.time > nextCalculationTS)
			{
				UpdateClaimPioneers();
				nextCalculationTS = Time.time + RECALCULATE_DURATION;            
            }


		}
        /// <summary>
        /// Hide the investors map.
        /// </summary>
        public void HideMap()
        {
            window.Hide();
        }
        void updateUI()
        {
            showTotalPioneers();
            showClaimPioneers();
            showTotalSupporters();
            showTargetPioneers();
            showCurrentCity();
        }

        void showCurrentCity()
        {
            cityTxt.text = "City " + currentData.CityIndex;
            StringBuilder sb = new StringBuilder("Area ");
            // Area and town numbers are shown one-based, while the underlying indexes are
            // zero-based.
            sb.Append(GameProgressStatics.GetAreaIndex(currentData.CityIndex) + 1);
            sb.Append(" Town ");
            sb.Append(GameProgressStatics.GetCityIndexInArea(currentData.CityIndex) + 1);
            sb.Append("/");
            sb.Append(60);
            areaTownTxt.text = sb.ToString();
        }

        void showTotalPioneers()
        {
            totalPioneersTxt.text = $"{currentData.CurrentPioneers.ToStringMinimal()} x {Mathf.RoundToInt(currentData.BonusPerPioneer)}%";
        }

        void showTotalSupporters()
        {
            totalSupportersTxt.text = $"{currentData.Settlers.ToStringMinimal()} x {Mathf.RoundToInt(currentData.BonusPerSettler)}%";
        }

        void showClaimPioneers()
        {
            claimPioneersTxt.text = currentData.ClaimPioneers.ToStringMinimal();
        }

        void showTargetPioneers()
        {
            targetPioneersTxt.text = $"/ {currentData.TargetPioneers.ToStringMinimal()}";
        }
        #endregion UPDATE UI
        #region RESET

        /// <summary>
        /// Opening the window acknowledges the notice and ends the first-check period, so later
        /// unlocks come only from the clearTargetReach path in UpdateClaimPioneers.
        /// </summary>
        void onShowWindow()
        {
            HasUnlocked = false;
            firstForceCheck = false;
            // Without loaded game data there is no valid city to map, so the window is closed
            // again.
            if (GameDataHandler.Instance.Loaded)
            {
                int mapIndex = GameProgressStatics.GetMapIndex(currentData.CityIndex);
                mapHandler.MapMax = mapIndex;
                mapHandler.ShowMap(mapIndex);
            }
            else
                window.Hide();
        }

        public override void Reset(bool withGold)
        {
            // Refreshes the claim first so the amount added next reflects the latest profits.
            UpdateClaimPioneers();
            // Pioneers are claimed before settlers are taken, so the settler share is computed
            // from a total that already includes this claim.
            claimPioneers();
            // Runs while CityIndex still points at the city being left, so that city's settler
            // percentage and its CitiesSettlers slot are used.
            claimSettlers(currentData.CityIndex);
            // Sacrifices of the finished city are folded into the lifetime total; both totals
            // still count against the claim, so spent pioneers cannot be reclaimed.
            currentData.SacrificedPioneers.Amount += currentData.CurrentSacrificedPioneers.Amount;
            currentData.CurrentSacrificedPioneers.Amount = 0;
            currentData.CityIndex++;
            int mapIndex = GameProgressStatics.GetMapIndex(currentData.CityIndex);
            int cityIndex = GameProgressStatics.GetCityIndexInMap(currentData.CityIndex);
            // Grows the per-city settler array to CityIndex + 1 so the slot for the new city
            // exists before the next Reset writes to it.
            CreateCitiesSupporters(currentData.CityIndex + 1);
            // The new target scales with the pioneers now held; for example 750 pioneers with a
            // multiplier of 4 give a target of 3000.
            currentData.TargetPioneers.SetAmount(currentData.CurrentPioneers.Amount * GameDataHandler.Instance.GetCityInfo(mapIndex, cityIndex).TargetMultiplier);
            // A city index that is a multiple of 60 starts a new area, so the cash target is built
            // from zero profits and the table multiplier rather than from accumulated values.
            var areaStartProfits = (currentData.CityIndex % 60 == 0) ? 0 : moneyHandler.AreaProfits;
            var areaStartPioneers = (currentData.CityIndex % 60 == 0) ? GameDataHandler.Instance.GetCityInfo(mapIndex, cityIndex).TargetMultiplier : currentData.TargetPioneers.Amount;

            // The same profit-to-pioneer expression as calculateTotalPioneers, without truncation,
            // added to the starting pioneers. The sum is then inverted into a cash figure. With 0
            // profits and 1 starting pioneer: 316.23 / 683.7 ≈ 0.46, plus 1 gives 1.46, and (444 ×
            // 1.46)^2.2857 − 100000 is about 2.6 million.
            var end1 = Math.Pow(areaStartProfits + 100000, .5);
            var end2 = 444 * Math.Pow(areaStartProfits + 1000, 0.0625);
            var pioneersAdded = end1 / end2 + areaStartPioneers;
            currentData.TargetCash.SetAmount(Math.Pow(444 * pioneersAdded, 2.285714222) - 100000);
            currentData.TargetCash.HandleInfinity();
            nextCalculationTS = Time.time;
            // A reset without gold drops the bonus accumulated through
            // ImproveInvestorEffectiveness back to its initial value; with gold it is kept.
            if (!withGold)
            {
                currentData.BonusPerPioneer = currentData.InitialBonusPerPioneer;
            }
            mapHandler.MapMax = mapIndex;
            mapHandler.ShowMap(mapIndex);
            updateUI();
            HasUnlocked = false;
            AchievementsManager.Instance.GetAchievement(AchievementIds.Great_Founder).IncrementByOne();
            sendAnalytics();
            analytics.Cities(currentData.CityIndex);
        }

        /// <summary>
        /// Clears held, settled and lifetime sacrificed pioneers and resets the target to the raw
        /// table multiplier. CityIndex and the current-city sacrifices are left unchanged.
        /// </summary>
        public void ResetArea()
        {
            currentData.Settlers.SetAmount(0);
            currentData.CurrentPioneers.SetAmount(0);
            currentData.SacrificedPioneers.SetAmount(0);
            int cityIndex = GameProgressStatics.GetCityIndexInMap(currentData.CityIndex);
            int mapIndex = GameProgressStatics.GetMapIndex(currentData.CityIndex);
            currentData.TargetPioneers.SetAmount(GameDataHandler.Instance.GetCityInfo(mapIndex, cityIndex).TargetMultiplier);
            sendAnalytics();
            updateUI();
            if (OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }

        void sendAnalytics()
        {
            int areaIndex = GameProgressStatics.GetAreaIndex(currentData.CityIndex);
            analytics.LifetimePioneers(currentData.GetLifetimePioneers(), areaIndex);
            analytics.SacrificedPioneers(currentData.GetLifetimeSacrificedPioneers(), areaIndex);
            analytics.CurrentSettlers(currentData.Settlers.Amount, areaIndex);
        }


        /// <summary>
        /// Strictly greater: a claim equal to the target does not allow a reset.
        /// </summary>
        public bool CanReset()
        {
            double claim = currentData.ClaimPioneers.Amount;
            double target = currentData.TargetPioneers.Amount;
            return target < claim;
        }

        /// <summary>
        /// Only ever sets HasUnlocked to true and also notifies listeners; ForceCheckOnLoad instead
        /// sets the flag either way and raises no event.
        /// </summary>
        public void ForceCheck()
        {
            updateUI();
            if (CanReset())
            {
                HasUnlocked = true;
            }
            if(OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }

        public void ForceCheckOnLoad()
        {
            updateUI();
            if (CanReset())
            {
                HasUnlocked = true;
            }
            else HasUnlocked = false;
        }
        #endregion RESET

        #region INVESTORS


        /// <summary>
        /// Checks to see if it will exceed the set percentage to spend investors and triggeres a confirmation pop up.
        /// </summary>
        /// <param name="cost">Amount to spend.</param>
        /// <param name="confirmAction">Action to trigger if user confirms.</param>
        public void CheckSafetyToSpendInvestors(ObscuredDouble cost, UnityAction confirmAction)
        {
            if (IsSafeToSpend(cost))
            {
                confirmAction();
            }
            else
            {
                InfiniteNumber iNum = new InfiniteNumber(cost);
                PopUpManager.Instance.ShowPopUp(() => yesAction(confirmAction), $"Are you sure you want to spend {iNum.ToStringMinimal(string.Empty)} Pioneers?");
            }
        }

        /// <summary>
        /// Checks to see if the amount to be spend is safe to spend.
        /// </summary>
        /// <param name="cost">Amount to spend.</param>
        /// <returns>True if it's safe to spend, false if it's not safe.</returns>
        public bool IsSafeToSpend(ObscuredDouble cost)
        {
            // Cost as a percentage of held pioneers; for example 30 out of 200 is 15, allowed when
            // the warning threshold is 20.
            ObscuredDouble percentageToSpend = (cost * 100) / currentData.CurrentPioneers.Amount;
            if (percentageToSpend > 100)
            {
                Debug.LogException(new Exception("Cost is more than the available amount"));
                return false;
            }
            if (percentageToSpend >= investorsPercentageSpendWarning)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invokes a confirm action and closes the pop up.
        /// </summary>
        /// <param name="confirmAction">Action to call on confirmation.</param>
        void yesAction(UnityAction confirmAction)
        {
            // The pop up is closed before the action runs, so any pop up the action opens is not
            // closed by this call.
            PopUpManager.Instance.ClosePopUp();
            confirmAction();
        }
        /// <summary>
        /// Get an array of cards probabilities based on the cards amount to be added on reset.
        /// </summary>
        /// <param name="cardsAmount">Amount of cards earned after a reset.</param>
        /// <returns></returns>
        public int[] GetCardProbabilitiesFromReset(int cardsAmount)
        {
            // By card count: 10 or more gives all five entries set, 7 to 9 gives {0,1,1,1,1}, 2 to
            // 6 gives {0,1,1,0,0}, and 1 or fewer gives {0,1,0,0,0}.
            if (cardsAmount > 9)
                return new int[] { 1, 1, 1, 1, 1 };
            else if (cardsAmount > 6)
                return new int[] { 0, 1, 1, 1, 1 };
            else if (cardsAmount > 1)
                return new int[] { 0, 1, 1, 0, 0 };
            else
                return new int[] { 0, 1, 0, 0, 0 };
        }

        /// <summary>
        /// Calculate how many cards would be earned on reset.
        /// </summary>
        /// <returns>Number of cards.</returns>
        public int CalculateCardsEarnedForReset()
        {
            // Ratio of claim to target, capped at 5 cards by 1 + 2·ln(ratio + 0.333) rounded down.
            // A ratio of 1 gives 1.58, so 1 card; a ratio of 2 gives 2.69, so 2 cards; below 1
            // gives none.
            double multiplyVal = (double)currentData.ClaimPioneers.Amount / currentData.TargetPioneers.Amount;
            if (multiplyVal < 1)
                return 0;
            double val = Math.Min(Math.Floor(1 + 2 * Math.Log(multiplyVal + 0.333)), 5);
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Square root of profits over a slowly growing power of profits, truncated. For 1e9
        /// profits: 31624 / (444 × 3.65) ≈ 19.5, so AreaPioneers becomes 19.
        /// </summary>
        void calculateTotalPioneers()
        {
            var money = moneyHandler.AreaProfits;
            var end1 = Math.Sqrt(money + 100000);
            var end2 = 444 * Math.Pow(money + 1000, 0.0625);
            AreaPioneers = Math.Truncate(end1 / end2);
        }


        /// <summary>
        /// Updated the investors to claim for next reset.
        /// </summary>
        public void UpdateClaimPioneers()
		{
            // Records whether the previous claim already exceeded the target, before the claim is
            // recomputed below.
            bool clearTargetReach = false;
            if(currentData.TargetPioneers.Amount < currentData.ClaimPioneers.Amount)
            {
                clearTargetReach = true;
            }

			calculateTotalPioneers();
			var sum = currentData.SacrificedPioneers.Amount + currentData.CurrentSacrificedPioneers.Amount + currentData.Settlers.Amount + currentData.CurrentPioneers.Amount;
            var pioneers = AreaPioneers - sum;
			// Negative results clamp to 0. For example, 19 area pioneers with 12 already accounted
			// for leaves 7 to claim; with 25 accounted for, it leaves 0.
			var ans = Math.Max(Math.Truncate(pioneers), 0);
			currentData.ClaimPioneers.SetAmount(ans);
			TutorialCondition.UpdateClaimablePioneers(currentData.ClaimPioneers.Amount);
			showClaimPioneers();
            // HasUnlocked is touched only when a reset is possible. It becomes true during the
            // first-check period or when the target was already passed before this recalculation;
            // otherwise it becomes false.
            if (CanReset())
            {
                if (firstForceCheck || clearTargetReach)
                    HasUnlocked = true;
                else
                    HasUnlocked = false;
            }
        }
        
        /// <summary>
        /// Improve investors effectiveness.
        /// </summary>
        /// <param name="modifier">Bonus amount.</param>
        public void ImproveInvestorEffectiveness(float modifier)
        {
            currentData.BonusPerPioneer += modifier;
            showTotalPioneers();
            if (OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }
        /// <summary>
        /// Adding claim investors to the current pioneers.
        /// </summary>
        void claimPioneers()
        {
            currentData.CurrentPioneers.AddAmount(currentData.ClaimPioneers.Amount);
            AchievementsManager.Instance.GetAchievement(AchievementIds.Great_Leader).AddToProgress((double)currentData.ClaimPioneers.Amount);
            updateUI();
            if(OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }


        /// <summary>
        /// Get how many investors are needed to reset.
        /// </summary>
        /// <returns>Investors amount needed.</returns>
        public double GetNeededPioneersForReset()
        {
            // When the claim equals the target this returns 0 from the subtraction even though
            // CanReset is still false.
            if (CanReset())
                return 0;
            return currentData.TargetPioneers.Amount - currentData.ClaimPioneers.Amount;
        }

        /// <summary>
        /// Get the amount of cash needed to reset.
        /// </summary>
        /// <returns>Cash amount needed.</returns>
        public double GetTargetCashAmount()
        {
            return currentData.TargetCash.Amount;
        }

        /// <summary>
        /// Get the amount of cash earned in area.
        /// </summary>
        /// <returns>Area earned cash.</returns>
        public double GetAreaTotalEarningsOnResetAmount()
        {
            return currentData.AreaTotalEarningsOnReset.Amount;
        }
        #endregion INVESTORS

        #region SUPPORTERS

        /// <summary>
        /// Get the percentage amount from 0-1 of pioneers to settlers (supporters).
        /// </summary>
        /// <returns>Percentage amount 0-1.</returns>
        public float GetSettlersPercentageOfCurrentCity()
        {
            int cityIndex = GameProgressStatics.GetCityIndexInMap(currentData.CityIndex);
            int mapIndex = GameProgressStatics.GetMapIndex(currentData.CityIndex);
            // A fraction from 0 to 1 read from the table entry for the current city.
            return GameDataHandler.Instance.GetCityInfo(mapIndex, cityIndex).SettlerPercent;
        }

        /// <summary>
        /// Converts pioneers to settlers (supporters).
        /// </summary>
        /// <param name="cityIndex">Current city index.</param>
        void claimSettlers(int cityIndex)
        {
            // Rounded down: 1000 pioneers at 0.25 move 250 into settlers and leave 750.
            double investorsToClaim = Math.Floor(currentData.CurrentPioneers.Amount * GetSettlersPercentageOfCurrentCity());
            currentData.Settlers.AddAmount(investorsToClaim);
            currentData.CurrentPioneers.RemoveAmount(investorsToClaim);
            // Overwrites rather than adds, so each city slot holds the settlers taken when that
            // city was left.
            currentData.CitiesSettlers[cityIndex] = investorsToClaim;
            AchievementsManager.Instance.GetAchievement(AchievementIds.Mayor).AddToProgress(investorsToClaim);
            updateUI();
            if (OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }
        #endregion SUPPORTERS

        /// <summary>
        /// Add to the current amount of pioneers.
        /// </summary>
        /// <param name="amountToAdd">Pioneers to add.</param>
        public void AddToPioneers(ObscuredDouble amountToAdd)
        {
            currentData.CurrentPioneers.AddAmount(amountToAdd);
            updateUI();
            if (OnPioneersChanged != null)
                OnPioneersChanged.Invoke();
        }

        #region SACRIFICING INVESTORS
        /// <summary>
        /// Removes a certain amount of investors.
        /// </summary>
        /// <param name="amount">Amount to spend.</param>
        public void SacrificePioneers(ObscuredDouble amount)
        {
            // When spending is blocked, nothing is removed and no event is raised.
            if (CanSpend)
            {
                currentData.CurrentPioneers.RemoveAmount(amount);
                // Moved into the current-city sacrifice total, which UpdateClaimPioneers still
                // subtracts from the claimable amount.
                currentData.CurrentSacrificedPioneers.AddAmount(amount);
                AchievementsManager.Instance.GetAchievement(AchievementIds.Collateral_Damage_Specialist).AddToProgress((double)amount);
                int areaIndex = GameProgressStatics.GetAreaIndex(currentData.CityIndex);
                analytics.SacrificedPioneers(currentData.GetLifetimeSacrificedPioneers(), areaIndex);
                showTotalPioneers();
                if (OnPioneersChanged != null)
                    OnPioneersChanged.Invoke();
            }
        }
        #endregion SACRIFICING INVESTORS

        #region GAME DATA

        /// <summary>
        /// Get the amount of investors effectiveness.
        /// </summary>
        /// <returns>Investors effectiveness amount.</returns>
        public double GetPioneersEffectiveness()
        {

            // Each group contributes count × percent / 100. For example, 200 pioneers at 5 percent
            // plus 50 settlers at 2 percent give 10 + 1, so the result is 12.
            double pioneersEffectiveness = currentData.CurrentPioneers.Amount * currentData.BonusPerPioneer / 100f;
            double settlersEffectiveness = (currentData.Settlers.Amount * currentData.BonusPerSettler / 100f);
            return 1 + (pioneersEffectiveness + settlersEffectiveness);
        }

        /// <summary>
        /// Get available investors.
        /// </summary>
        /// <returns></returns>
        public InfiniteNumber GetPioneersAvailable()
        {
            return currentData.CurrentPioneers;
        }
        /// <summary>
        /// Returns true if CurrentAmount is equal or greater than amount function parameter.
        /// </summary>
        /// <param name="amount">Amount to compare to current amount.</param>
        /// <returns></returns>
        public bool HasEnoughPioneers(ObscuredDouble amount)
        {
            // While spending is blocked this reports enough for any amount, matching
            // SacrificePioneers, which then removes nothing.
            if(CanSpend)
                return currentData.CurrentPioneers.Amount >= amount;
            return true;
        }
        public void SetCityData(int newCityIndex, ObscuredDouble newPioneersTarget, ObscuredDouble newSupporters, ObscuredDouble[] citiesSupporters)
        {
            currentData.CityIndex = newCityIndex;
            currentData.TargetPioneers.SetAmount(newPioneersTarget);
            currentData.Settlers.SetAmount(newSupporters);
            // The passed array itself is stored, so later writes by claimSettlers land in the
            // caller's array.
            currentData.CitiesSettlers = citiesSupporters;
            
            if (GameDataHandler.Instance.Loaded)
            {
                int mapIndex = GameProgressStatics.GetMapIndex(currentData.CityIndex);
                mapHandler.MapMax = mapIndex;
                mapHandler.ShowMap(mapIndex);
            }
        }

        /// <summary>
        /// Create supporters amount for extended cities.
        /// </summary>
        /// <param name="newLength">New supporters array length.</param>
        public void CreateCitiesSupporters(int newLength)
        {
            // Only grows the array; existing entries are kept and new slots are zero. For example,
            // length 3 grown to 5 gives [a, b, c, 0, 0], and a smaller newLength changes nothing.
            if (currentData.CitiesSettlers.Length < newLength)
            {
                ObscuredDouble[] toFill = new ObscuredDouble[newLength];
                for (int i = 0; i < newLength; i++)
                {
                    if (i < currentData.CitiesSettlers.Length)
                        toFill[i] = currentData.CitiesSettlers[i];
                    else toFill[i] = 0;
                }
                currentData.CitiesSettlers = toFill;
            }
        }
        #endregion GAME DATA
    }
}
