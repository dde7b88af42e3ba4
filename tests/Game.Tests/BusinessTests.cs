using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Businesses;
using WildWestSaga.CashMachine;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.UpgradesHandler;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from Play.Fresh and runs inside a prepared server that is disposed when the
    /// test ends, so no state carries over from one test to the next.
    /// </summary>
    public class BusinessTests
    {
        /// <summary>
        /// Indexes follow the manager's list. Index 0 is the business with the 1 s cycle, and the
        /// tests use it throughout.
        /// </summary>
        private static BusinessHandler Business(int i)
        {
            return GameManager.Instance.GetCollectorsManager().Businesses[i];
        }

        private static MoneyHandler Money
        {
            get { return GameManager.Instance.GetMoneyHandler(); }
        }

        /// <summary>
        /// The text at a path under the Canvas, or null while it is hidden.
        /// </summary>
        private static string Shown(string path)
        {
            return Play.TextOf("Canvas/" + path);
        }

        private static string Counter()
        {
            // Reads the cash machine as the player sees it, so the expected strings include its
            // padding and trailing space.
            return Example.Program.Counter(GameObject.Find("Canvas/CashMachine").GetComponent<CashMachine>());
        }

        /// <summary>
        /// The short run after the message lets the effects settle before the asserts read cash,
        /// levels or texts.
        /// </summary>
        private static void Send(string target, string method)
        {
            Host.SendMessage(target, method, null);
            Host.Run(0.1f);
        }

        [Fact]
        public void NewGameShowsTheFirstBusinessAndTheStartingCash()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // The trailing space is part of the machine's format, so the expected string must
                // keep it.
                Assert.Equal("000.00 ", Counter());
                Assert.Equal("1", Shown("Business0/CollectorGO/LevelsCountText"));
                // Business 0 starts unlocked, so only its collector texts are active. Business 1
                // shows only its locked texts.
                Assert.Null(Shown("Business0/CollectorLockedGO/LockedName"));
                Assert.Equal("Shoe Shine", Shown("Business1/CollectorLockedGO/LockedName"));
                Assert.Null(Shown("Business1/CollectorGO/LevelsCountText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void TappedBusinessPaysItsProfitAndASecondTapShortensTheCycle()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // A 1 s cycle. The two runs below add up to 0.9 s, so a payout within them shows
                // that the second tap shortened the cycle.
                Assert.Equal(1f, Business(0).GetProfitDuration());
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.Run(0.3f, 30f, true);
                // After 0.3 s of a 1 s cycle nothing has been paid yet.
                Assert.Equal(0, Money.Cash.Amount);
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.Run(0.6f, 30f, true);
                Assert.Equal(1, Money.Cash.Amount);
                Assert.Equal("001.00 ", Counter());
                // One payout ends the work; the business does not start another cycle on its own.
                Assert.False(Business(0).IsWorking);
            }
        }

        [Fact]
        public void LevelUpSetsShowTheMatchingCosts()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // The button cycles through five sets and the fifth lands on the same x1 set at
                // the same cost. x24 takes the business from level 1 to the next bonus at 25.
                string[] sets = { "BUY x10", "BUY x100", "BUY x1", "BUY x24", "BUY x1" };
                string[] costs = { "54.00", "52.94", "4.00", "237.00", "4.00" };
                for (int i = 0; i < sets.Length; i++)
                {
                    Send("LevelUpSets", "OnClick");
                    Assert.Equal(sets[i], Shown("Business0/CollectorGO/LevelUpBtn/LevelsSetText"));
                    Assert.Equal(costs[i], Shown("Business0/CollectorGO/LevelUpBtn/LevelsCostText"));
                    // Checked only on the first pass. The locked price of business 1 does not
                    // depend on the set chosen for business 0.
                    Assert.True(i > 0 || Shown("Business1/CollectorLockedGO/LockedPrice") == "$ 1.21 k");
                }

                // Next bonus once every bonus is taken: the price of the next level.
                Send("LevelUpSets", "OnClick");
                Send("LevelUpSets", "OnClick");
                Send("LevelUpSets", "OnClick");
                Business(0).SetToLevel(200);
                // SetToLevel changes the model only. The run lets the button refresh before its
                // texts are read.
                Host.Run(0.1f);
                Assert.Equal("BUY x1", Shown("Business0/CollectorGO/LevelUpBtn/LevelsSetText"));
                Assert.Equal("3.01", Shown("Business0/CollectorGO/LevelUpBtn/LevelsCostText"));
                // The magnitude suffix lives in its own text, separate from the cost digits.
                Assert.Equal("m", Shown("Business0/CollectorGO/LevelUpBtn/CostSuffixText"));
            }
        }

        [Fact]
        public void UpgradeBuysTheChosenLevelsOrNothing()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // 100 cash and the x10 set: level 1 goes to 11 at 54.00, leaving 46.
                Money.AddCash(100);
                Send("LevelUpSets", "OnClick");
                Send("Business0", "UpgradeClicked");
                Assert.Equal(11, (int)Business(0).LevelCount);
                Assert.Equal(46, Money.Cash.Amount);

                // At 46, neither ten more levels nor unlocking business 1 is affordable. Each
                // refused purchase leaves cash and levels untouched.
                Send("Business0", "UpgradeClicked");
                Send("Business1", "UpgradeClicked");
                Assert.Equal(11, (int)Business(0).LevelCount);
                Assert.False(Business(1).Unlocked);
                Assert.Equal(46, Money.Cash.Amount);

                // 46 + 1200 covers the locked price of 1.21 k. With the x10 set still chosen, the
                // unlocked business lands on level 10.
                Money.AddCash(1200);
                Send("Business1", "UpgradeClicked");
                Assert.True(Business(1).Unlocked);
                Assert.Equal(10, (int)Business(1).LevelCount);
                Assert.Equal("10", Shown("Business1/CollectorGO/LevelsCountText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void LevelBonusesShortenCyclesAndShowInThePopUps()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // Enough cash that no purchase below can be refused.
                Money.AddCash(1e13);
                for (int i = 0; i < 4; i++)
                {
                    Send("LevelUpSets", "OnClick");
                }
                // The fourth set is the next-bonus set: 1 + 24 levels = 25, and the level-25 bonus
                // halves the 1 s cycle.
                Send("Business0", "UpgradeClicked");
                Assert.Equal(25, Business(0).TotalLevels);
                Assert.Equal(0.5f, Business(0).GetProfitDuration());
                Send("Business0", "LevelsClicked");
                Assert.Equal("Next bonus at Level 50\nBonus 50% time reduced for profits on Lemonade Stall", Shown("BusinessLevelsPopUp/businessInfoTxt"));

                // Once all ten businesses reach 25, the shared bonus halves business 0 again, from
                // 0.5 to 0.25.
                for (int i = 1; i < 10; i++)
                {
                    Send("Business" + i, "UpgradeClicked");
                }
                Assert.Equal(0.25f, Business(0).GetProfitDuration());
                Assert.Equal(0.75f, Business(1).GetProfitDuration());
                Send("BusinessesManager", "ShowBeltPopUp");
                Assert.Equal("Next All Businesses bonus at Level 50\nBonus 100% profit on All Businesses", Shown("BeltLevelsPopUp/allBusinessesInfoTxt"));
                // The belt counts businesses at the next shared level (50), and none is there yet.
                Assert.Equal("0/10", Shown("Belt/counterTxt"));

                // Statistics count the bonuses earned: ten businesses and the shared one.
                WildWestSaga.Profile.StatisticsController statistics = Object.FindObjectOfType<WildWestSaga.ScriptManagers.ProfileManager>().Get<WildWestSaga.Profile.StatisticsController>("statistics");
                Assert.Equal("11", statistics.Get<Text>("unlocksEarnedText").text);
                Play.NoErrors();
            }
        }
            /// <summary>
            /// Outlaw0 costs exactly 1000: 999 is refused and nothing is taken, then one more makes
            /// the exact price and leaves 0.
            /// </summary>
            [Fact]
        public void CashOutlawsRunTheBusinessOrUnlockQuickBuyOnlyWhenPaid()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Send("OutlawsWindow", "Show");
                Money.AddCash(999);
                Send("Outlaw0", "buyRequest");
                Assert.False(Business(0).Autopilot);
                Assert.Equal(999, Money.Cash.Amount);

                Money.AddCash(1);
                Send("Outlaw0", "buyRequest");
                Assert.True(Business(0).Autopilot);
                Assert.Equal(0, Money.Cash.Amount);
                // A bought outlaw leaves the window.
                Assert.Null(GameObject.Find("Canvas/OutlawsWindow/Outlaw0"));
                // 1.2 s is longer than one 1 s cycle, so autopilot pays without a tap.
                Host.Run(1.2f, 30f, true);
                Assert.True(Money.Cash.Amount >= 1);

                QuickBuyHandler quickBuy = Object.FindObjectOfType<UpgradesManager>().GetCashUpgradesManager().Get<QuickBuyHandler>("quickBuy");
                Assert.False(quickBuy.btn.interactable);
                Money.AddCash(10000);
                // Outlaw11 is the one that enables the quick-buy button.
                Send("Outlaw11", "buyRequest");
                Assert.True(quickBuy.btn.interactable);
                Play.NoErrors();
            }
        }

        [Fact]
        public void PioneerOutlawsAskBeforeASharpSpendAndKeepTheirDiscountAfterLoad()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // Pioneer outlaws need the terms accepted first.
                GameManager.Instance.ChooseTerms(true);
                InfiniteNumber pioneers = Money.InvestorsManager.GetPioneersAvailable();
                // With the pioneers at hand, the first request buys nothing.
                Send("Outlaw21", "buyRequest");
                Assert.False(Business(0).ShowProfitPerSec);

                // The accountant costs 1 of 3 pioneers, above the 20% warning: asked first.
                pioneers.SetAmount(3);
                Send("Outlaw21", "buyRequest");
                Assert.False(Business(0).ShowProfitPerSec);
                // The purchase waits for the warning pop-up and completes only on Yes.
                Send("Canvas/PopUps/PopUp/YesButton", "Press");
                Assert.True(Business(0).ShowProfitPerSec);
                Assert.Equal(2, pioneers.Amount);
                Assert.Equal(10f, Business(0).GetProfitDuration());

                // The discount costs 10 of 100, below the warning: bought at once.
                pioneers.SetAmount(100);
                // 10 of 100 is 10%, under the 20% warning, so no pop-up appears and the purchase
                // applies in this one message.
                Send("Outlaw22", "buyRequest");
                Assert.Equal(90, pioneers.Amount);
                Assert.Equal(330f, Business(0).GetProfitDuration());
                Assert.Equal("1.00", Shown("Business0/CollectorGO/LevelUpBtn/LevelsCostText"));
                Host.Quit();

                // A quit followed by a reset reloads from saved data. The same duration and cost
                // afterwards show that the discount was saved.
                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                Assert.Equal(330f, Business(0).GetProfitDuration());
                Assert.Equal("1.00", Shown("Business0/CollectorGO/LevelUpBtn/LevelsCostText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void StatsWindowShowsCardBoostsAndDiscounts()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // Cards are added by id straight into the manager, without opening a pack.
                Object.FindObjectOfType<WildWestSaga.Cards.CardsManager>().AddCards(new[] { 1, 180 });
                Send("BusinessStatsWindow", "Show");
                Assert.Equal("Lemonade Stall", Shown("BusinessStatsWindow/Stats0/nameTxt"));
                // Card 1 boosts Lemonade Stall; triple card 180 boosts it, Barber, and discounts Bank.
                Assert.Equal("54%", Shown("BusinessStatsWindow/Stats0/modifierTxt"));
                // A dash means no discount applies to that business.
                Assert.Equal("-", Shown("BusinessStatsWindow/Stats0/discountTxt"));
                Assert.Equal("25%", Shown("BusinessStatsWindow/Stats2/modifierTxt"));
                Assert.Equal("9%", Shown("BusinessStatsWindow/Stats7/discountTxt"));
                Assert.Equal("-", Shown("BusinessStatsWindow/Stats19/modifierTxt"));
            }
        }
    }
}
