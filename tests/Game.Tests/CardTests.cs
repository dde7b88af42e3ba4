using System.Collections.Generic;
using System.Linq;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Businesses;
using WildWestSaga.Cards;
using WildWestSaga.CardsAd;
using WildWestSaga.CardsBoost;
using WildWestSaga.ScriptManagers;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Cards: boosts, the free and gold packs, boost upgrades, ad cards, the shop's cards and
    /// packs, the collection and the cards of a reset.
    /// </summary>
    public class CardTests
    {
        private static GameManager Gm => GameManager.Instance;
        private static ShopManager Shop => Gm.GetShopManager();
        private static CardsManager Cards => GameObject.Find("Scripts/CardsManager").GetComponent<CardsManager>();

        /// <summary>
        /// Counts copies, not distinct cards: two of one id give 2.
        /// </summary>
        private static int Owned => Cards.CardAmounts.Sum(n => (int)n);

        private static void Start()
        {
            Play.StartMain();
            // The terms are accepted and the offline-profit window is hidden, so each card test
            // starts on the main screen with nothing in front.
            Gm.ChooseTerms(true);
            Host.SendMessage("OfflineProfitWindow", "Hide", null);
        }

        private static void Send(string target, string method, string arg = null)
        {
            Host.SendMessage(target, method, arg);
            Host.Run(0.1f);
        }

        /// <summary>
        /// The texts shown under an object, by name (the last one of each name).
        /// </summary>
        private static Dictionary<string, string> Shown(string path)
        {
            GameObject go = GameObject.Find(path);
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (Text text in go == null ? new Text[0] : go.GetComponentsInChildren<Text>())
            {
                // Names repeat in some windows, and a later text overwrites an earlier one of the
                // same name.
                texts[text.name] = text.text;
            }
            return texts;
        }

        private static bool Visible(string name)
        {
            // GameObject.Find only finds active objects, so a hidden window counts as not visible.
            return GameObject.Find(name) != null;
        }


        [Fact]
        public void CardsRaiseIncomeCutCostsAndShowTheirLevel()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                BusinessHandler stall = Gm.GetCollectorsManager().Businesses[0];
                // Triple card E14 slot 2 (id 310): boosts E14 by 1.5 and E16 by 1.25, and divides
                // the costs of E1 by 1.1.
                Assert.Equal("4.00", Shown("Business0")["LevelsCostText"]);
                Send("CardsManager", "AddCard", "310");
                Assert.Equal("3.00", Shown("Business0")["LevelsCostText"]);
                // Compared to 5 decimal places, because the boosts are computed in floating point.
                Assert.Equal(1.5, CardsBoostManager.manager.GetTotalBoost(CardType.E14), 5);
                Assert.Equal(1.25, CardsBoostManager.manager.GetTotalBoost(CardType.E16), 5);

                Gm.GetMoneyHandler().AddCash(1000);
                // Nine upgrades at the default x1 set take the stall from level 1 to 10 before the
                // profit is read.
                for (int i = 0; i < 9; i++)
                {
                    Send("Business0", "UpgradeClicked");
                }
                double profit = stall.GetProfitPerCycle();
                // ALL Titanium (id 168): 0.75 * level + 1 for every business.
                Send("CardsManager", "AddCard", "168");
                Assert.Equal(System.Math.Truncate(profit * 1.75), stall.GetProfitPerCycle());
                Send("CardsManager", "AddCard", "168");
                Assert.Equal(System.Math.Truncate(profit * 2.5), stall.GetProfitPerCycle());
                Send("CardsWindow", "Show");
                Send("CardsTabs", "ActivateTabIndex", "3");
                Assert.Equal("2", Shown("Canvas/CardsWindow/Showcase/Unique")["levelTxt"]);
                // The card shows 150% at level 2, the added 0.75 * 2.
                Assert.Equal("150%", Shown("Canvas/CardsWindow/Showcase/Unique")["GainText0"]);
                Play.NoErrors();
            }
        }

        [Fact]
        public void CardTablesReadTheSameUnderACommaDecimalLocale()
        {
            Play.Fresh();
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // The boost tables are cached in this static field. Clearing it forces them to be
            // parsed again under the culture set below.
            System.Reflection.FieldInfo loaded = typeof(CardsBoostManager).GetField("_manager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            try
            {
                // de-DE writes decimals with a comma, which would misread the tables if they were
                // parsed with the current culture.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                loaded.SetValue(null, null);
                // Triple card 310 as above, and ALL Leader (id 161): 0.05 * level + 1.
                CardsBoostManager.manager.SetCard(310, 1);
                CardsBoostManager.manager.SetCard(161, 1);
                CardsBoostManager.manager.CalculateAllBonuses();
                // Boosts on one type multiply: 1.5 from card 310 times 1.05 from Leader at level
                // 1.
                Assert.Equal(1.5 * 1.05, CardsBoostManager.manager.GetTotalBoost(CardType.E14), 5);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                // The cache is cleared again after the culture is restored, so later tests rebuild
                // the tables under their own culture.
                loaded.SetValue(null, null);
            }
        }

        [Fact]
        public void FreePackIsDrawnFlippedTakenAndWaitsOutItsCooldown()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Send("CardsBoostButton", "Press");
                Send("Pack0", "AttemptToBuy");
                CardPreview[] shown = GameObject.Find("EarnedCardsWindow").GetComponentsInChildren<CardPreview>();
                Assert.Equal(3, shown.Length);
                // The Basic pack gives no Multi (triple) card.
                Assert.DoesNotContain(shown, card => CardsBoostManager.IsTripleCard(card.CardId));
                Send("Frame0", "CardClicked");
                // The first card is left a second to finish turning before the next tap.
                Host.Run(1f);
                Send("Frame1", "CardClicked");
                Assert.True(Visible("CardInfoWindow"));
                Send("CardInfoWindow", "TakeCard");
                // The basic pack keeps one card: the one taken from the info window, not the first
                // one flipped.
                Assert.Equal(1, (int)Cards.CardAmounts[shown[1].CardId]);
                Assert.Equal(1, Owned);
                Assert.False(Visible("EarnedCardsWindow"));
                // After the free pack, the button stays disabled through its cooldown, and
                // pressing it opens nothing.
                Assert.False(GameObject.Find("CardsBoostButton").GetComponent<Button>().interactable);
                Send("CardsBoostButton", "Press");
                Assert.False(Visible("CardsBoostWindow"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void GoldPackAsksTakesItsGoldAndIsRefusedWithoutIt()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Send("CardsBoostButton", "Press");
                Send("Pack1", "AttemptToBuy");
                Assert.Equal("Confirm Your Purchase!", Shown("PopUp")["titleText"]);
                // The gold check comes after confirmation. Without gold the pack is refused and no
                // cards are drawn.
                Send("YesButton", "Press");
                Assert.Equal("Not enough gold!", Shown("PopUp")["titleText"]);
                Assert.False(Visible("EarnedCardsWindow"));
                Send("PopUp", "ClosePopUp");

                Shop.GrantFreeGold(25);
                Send("Pack1", "AttemptToBuy");
                Send("YesButton", "Press");
                // 25 - 5 left means the gold pack costs 20.
                Assert.Equal(5, (int)Shop.CurrentGold);
                Assert.Equal(3, GameObject.Find("EarnedCardsWindow").GetComponentsInChildren<CardPreview>().Length);
                Play.NoErrors();
            }
        }

        [Fact]
        public void BoostUpgradesShowMoreKeepMoreAndFreeARarerPackAndAreSaved()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Send("CardsBoostWindow", "ShowBuyShowMoreCards");
                Send("YesButton", "Press");
                Assert.Equal("Not enough gold!", Shown("PopUp")["titleText"]);
                Assert.Equal(3, Gm.progressData.CardBoosterShowAmount);
                Send("PopUp", "ClosePopUp");

                // 150 gold is exactly the three upgrades together, leaving 0.
                Shop.GrantFreeGold(150);
                foreach (string boost in new[] { "ShowBuyShowMoreCards", "ShowBuyKeepMoreCards", "ShowBuyFreeCardPack" })
                {
                    Send("CardsBoostWindow", boost);
                    Send("YesButton", "Press");
                }
                Assert.Equal(0, (int)Shop.CurrentGold);
                Send("CardsBoostButton", "Press");
                // With the free-pack upgrade, Pack0 is no longer offered, and Pack1 opens without
                // gold (the balance is 0).
                Assert.False(Visible("Pack0"));
                Send("Pack1", "AttemptToBuy");
                // Four cards shown and two kept: the show-more and keep-more upgrades each add one
                // to the defaults of 3 and 1.
                Assert.Equal(4, GameObject.Find("EarnedCardsWindow").GetComponentsInChildren<CardPreview>().Length);
                Assert.Equal("Take 2 cards", Shown("EarnedCardsWindow")["description"]);

                Host.Quit();
                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                Assert.Equal(4, Gm.progressData.CardBoosterShowAmount);
                Assert.Equal(2, Gm.progressData.CardBoosterGetAmount);
                Assert.Equal(1, Gm.progressData.CardBoosterFree);
                Play.NoErrors();
            }
        }

        [Fact]
        public void AdCardsAreClaimedUpToTheLimitDrawnAndAdded()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                CardsAdButtonHandler button = GameObject.Find("CardsAdButton").GetComponent<CardsAdButtonHandler>();
                for (int claim = 1; claim <= 3; claim++)
                {
                    Send("CardsAdButton", "Press");
                    Send("CardsAdWindow", "ShowAd");
                    // The ad finishes asynchronously, so the test waits for the claim count to
                    // reach this round before showing cards.
                    Play.Until(() => button.ClaimedCards == claim);
                    Send("CardsAdWindow", "ShowCards");
                    Assert.Equal("Select a card", Shown("CardsAdShowCards")["cardsDescription"]);
                    Send("Card0", "CardClicked");
                    // A tap after the pick, while the cards still flip, changes nothing.
                    Send("Card1", "CardClicked");
                    Assert.Equal(claim, Owned);
                    Host.Run(1f);
                    Assert.True(Visible("Canvas/CardsAdWindow/CardsAdShowCards/CloseButton"));
                    Send("Canvas/CardsAdWindow/CardsAdShowCards/CloseButton", "Press");
                    Assert.False(Visible("CardsAdWindow"));
                }
                // After three claims the button is disabled.
                Assert.False(GameObject.Find("CardsAdButton").GetComponent<Button>().interactable);
                Play.NoErrors();
            }
        }

        [Fact]
        public void AdBoostersTakeGoldAndChangeTheDraw()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Send("CardsAdButton", "Press");
                CardsAdManager ads = GameObject.Find("CardsAdWindow").GetComponent<CardsAdManager>();
                // Refused without gold: the cards kept stay at 1.
                Send("CardsAdWindow", "BuyExtraCardBonus");
                Send("YesButton", "Press");
                Assert.Equal(1, (int)ads.CardsKept);
                Send("PopUp", "ClosePopUp");

                // 40 for the extra card and 49 for the chances level, spent to 0.
                Shop.GrantFreeGold(40 + 49);
                Send("CardsAdWindow", "BuyExtraCardBonus");
                Send("YesButton", "Press");
                Send("CardsAdWindow", "BuyExtraChancesLevel");
                Send("YesButton", "Press");
                Assert.Equal(0, (int)Shop.CurrentGold);
                Assert.Equal(1, ads.ActiveChancesIndex);
                Assert.Equal(139, ads.GetIncreasedChancesBonus());
                Send("CardsAdWindow", "ShowAd");
                Play.Until(() => Visible("CardsAdClaimPopUp"));
                Send("CardsAdWindow", "ShowCards");
                Assert.Equal("Select 2 cards", Shown("CardsAdShowCards")["cardsDescription"]);
                // A second tap on a card still flipping is no second pick.
                foreach (string card in new[] { "Card0", "Card0", "Card1", "Card2" })
                {
                    Send(card, "CardClicked");
                }
                Assert.Equal(2, Owned);
                Play.NoErrors();
            }
        }

        [Fact]
        public void ShopCardOfTheDayIsBoughtAndItsQualityPriceRises()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                // The shop builds its daily cards from this saved key, so it must exist before the
                // shop opens.
                Play.Until(() => CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("dailyCards"));
                Send("Patents", "OnShowIAP");
                WildWestSaga.IAP.IAPCell daily = GameObject.Find("Patent1").GetComponent<WildWestSaga.IAP.IAPCell>();
                int id = int.Parse(daily.Item.id);
                Assert.Equal(CardQualityType.Plain, CardsBoostManager.GetCardQualityType(id));
                Assert.Equal("10", Shown("Patent1")["Cost"]);
                Send("Patent1", "OnBuy");
                Send("YesButton", "Press");
                // With no gold the message names the full price, 10, and no card is added.
                Assert.Equal("You need 10 more gold to buy this item.", Shown("PopUp")["onlyDescriptionText"]);
                Assert.Equal(0, Owned);
                Send("PopUp", "ClosePopUp");

                Shop.GrantFreeGold(10);
                Send("Patent1", "OnBuy");
                Send("YesButton", "Press");
                Assert.Equal(1, (int)Cards.CardAmounts[id]);
                Assert.Equal(0, (int)Shop.CurrentGold);
                // Buying raises the price of that quality, here from 10 to 19.
                Assert.Equal("19", Shown("Patent1")["Cost"]);
                Assert.Equal("15", Shown("Patent4")["Cost"]);
                Play.NoErrors();
            }
        }

        [Fact]
        public void ShopPackAddsFiveCardsAndShowsThem()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                // The pack costs 30, so with no gold the whole price is asked for.
                Send("CardPack0", "OnBuy");
                Send("YesButton", "Press");
                Assert.Equal("You need 30 more gold to buy this item.", Shown("PopUp")["onlyDescriptionText"]);
                Send("PopUp", "ClosePopUp");

                Shop.GrantFreeGold(30);
                Send("CardPack0", "OnBuy");
                Send("YesButton", "Press");
                Assert.Equal(5, Owned);
                Assert.Equal(0, (int)Shop.CurrentGold);
                Assert.Equal(5, GameObject.Find("ShowcaseWindow").GetComponentsInChildren<CardPreview>().Length);
                Play.NoErrors();
            }
        }

        [Fact]
        public void CollectionTabsListTheOwnedCardsWithTheirLevels()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                // Two copies of id 2 list once, at level 2. A card is listed once per id, on its
                // own tab.
                foreach (string id in new[] { "1", "2", "2", "179" })
                {
                    Send("CardsManager", "AddCard", id);
                }
                Send("CardsWindow", "Show");
                string[][] tabs = { new[] { "E1 Leader 1" }, new[] { "E1 Iron 2" }, new string[0], new string[0], new[] { "Triple 11 1" } };
                for (int tab = 0; tab < tabs.Length; tab++)
                {
                    Send("CardsTabs", "ActivateTabIndex", tab.ToString());
                    IEnumerable<string> listed = GameObject.Find("CardsWindow").GetComponentsInChildren<CardPreview>()
                        .Select(card => card.Get<Text>("cardTitleTxt").text + " " + card.Get<Text>("levelTxt").text);
                    Assert.Equal(tabs[tab], listed);
                }
                Play.NoErrors();
            }
        }

        [Fact]
        public void MovingOnGrantsCardsByTheClaim()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Gm.GetMoneyHandler().AddCash(2e8);
                // A short run lets the claim in pioneers catch up with the added cash.
                Host.Run(0.6f);
                WildWestSaga.Pioneers.PioneerData data = Gm.GetMoneyHandler().InvestorsManager.CurrentData;
                double ratio = data.ClaimPioneers.Amount / data.TargetPioneers.Amount;
                // Worked number: ratio 2 gives floor(1 + 2 * ln 2.333) = floor(2.69) = 2, and the
                // result is capped at 5. The range check keeps the test meaningful if the claim
                // shifts.
                int earned = (int)System.Math.Min(System.Math.Floor(1 + 2 * System.Math.Log(ratio + 0.333)), 5);
                Assert.InRange(earned, 2, 4);
                Send("GameManager", "RequestFreeReset");
                // The reset is done once the city index moves to 1. The cards are granted with it,
                // before the showcase appears.
                Play.Until(() => data.CityIndex == 1);
                Assert.Equal(earned, Owned);
                // The showcase can appear well after the reset, hence the longer wait.
                Play.Until(() => Visible("ShowcaseWindow"), 20f);
                Assert.Equal(earned, GameObject.Find("ShowcaseWindow").GetComponentsInChildren<CardPreview>().Length);
                Play.NoErrors();
            }
        }
    }
}
