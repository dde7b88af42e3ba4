/*
 * Keeps the player's gold balance and the running totals of gold bought and spent, and shows the
 * balance in a UI text. Gold enters through BoughtGold and GrantFreeGold, which both go through
 * addGold, and it leaves through UseUpGold, which does nothing while CanSpend is false. SetGold
 * overwrites the balance and both totals at once. Every change rewrites the displayed text.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Analytics;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.ScriptManagers
{
    public class ShopManager : ManagerBase
    {
        [SerializeField]
        private WindowHandlerBase shopWindow;

        [SerializeField]
        private Text canvasGoldText;

        /// <summary>
        /// While false, UseUpGold returns without changing the balance, the totals or analytics.
        /// </summary>
        public bool CanSpend = true;

        [Tooltip("Reference to the analytics to send data.")] [SerializeField]
        private AnalyticsController analytics;

        public event ActionBought UpgradedBuyClickedEvent;

        public ObscuredInt CurrentGold { get; private set; }

        public int TotalBoughtGold { get; private set; }

        public int TotalSpentGold { get; private set; }

        public event Action GoldBoughtEvent;

        private void Awake()
        {
            // The balance stays at zero until SetGold or a gain changes it.
            CurrentGold = 0;
            updateGoldText();
        }

        public void OpenShop()
        {
            shopWindow.Show();
        }

        private void updateGoldText()
        {
            canvasGoldText.text = CurrentGold.ToString();
        }

        public override void Reset(bool withGold)
        {
        }

        public void UseUpGold(ObscuredInt amount)
        {
            if (CanSpend)
            {
                CurrentGold -= amount;
                TotalSpentGold += amount;

                // The amount is subtracted whatever the balance; a negative result is kept and
                // reported as a critical error, so 10 gold minus 15 leaves -5 and logs the error.
                if(CurrentGold < 0)
                {
                    string errorMessage = "Removed " + amount + " to the final " + CurrentGold + " in version " + Application.version + " at code: " + StackTraceUtility.ExtractStackTrace();
                    Debug.LogError(errorMessage);
                    GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Critical, errorMessage);
                }

                updateGoldText();
                // The analytics controller receives the running spent total, while the Firebase
                // event carries only this spend's amount.
                analytics.GoldSpent(TotalSpentGold);
                Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("spend_virtual_currency", "gold", amount);
            }
        }

        public void SetGold(int newAmount, int spent, int gained)
        {
            // Overwrites all three values without raising events, sending analytics or touching
            // progressData.
            CurrentGold = newAmount;
            TotalSpentGold = spent;
            TotalBoughtGold = gained;
            updateGoldText();
        }

        public void BoughtGold(int amount)
        {
            addGold(amount);
            // TotalBoughtGold counts purchases only; gold from GrantFreeGold is not added to it.
            TotalBoughtGold += amount;
            analytics.GoldBought(TotalBoughtGold);

            if (GoldBoughtEvent != null) GoldBoughtEvent();
        }

        public void GrantFreeGold(int amount)
        {
            addGold(amount);
            // Free gold also advances the achievement's progress by the same amount.
            Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Treasury_Manager).AddToProgress(amount);
            Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("earn_virtual_currency", "gold", amount);
        }

        private void addGold(int amount)
        {
            CurrentGold += amount;
            // progressData.gold mirrors the new balance, and goldGainedFromAllSources counts both
            // purchased and free gold.
            GameManager.Instance.progressData.gold = CurrentGold;
            GameManager.Instance.progressData.goldGainedFromAllSources += amount;
            updateGoldText();
        }

        public void ResetBoughtList()
        {
        }

        public void SetBoughtUpgrades(int[] newBought)
        {
            throw new Exception("This should not be used.");
        }

        public void UpdateUpgrades()
        {
            throw new Exception("This should not be used.");
        }

        /// <summary>
        /// Used to remove the popup window
        /// </summary>
        public void ShowOnlyShopWindow()
        {
            WindowHandlerBase.HideAll();
            OpenShop();
        }

        /// <summary>
        /// Declared inside the class, this Action takes precedence over System.Action here, so
        /// GoldBoughtEvent uses this parameterless delegate.
        /// </summary>
        public delegate void Action();

        public delegate void ActionBought(GoldUpgrade upgradeRef);
    }
}
