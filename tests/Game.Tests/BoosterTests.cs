using System;
using System.Collections.Generic;
using Belritia.Ads;
using Example.Scenes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Ads;
using WildWestSaga.Audio;
using WildWestSaga.Businesses;
using WildWestSaga.CardsAd;
using WildWestSaga.IAP;
using WildWestSaga.PopUp;
using WildWestSaga.SackBonus;
using WildWestSaga.ScriptManagers;
using Xunit;

namespace Game.Tests
{
    public class BoosterTests
    {
        private static GameManager Gm => GameManager.Instance;
        private static BusinessHandler Business0 => Gm.GetCollectorsManager().Businesses[0];
        private static ShopManager Shop => Gm.GetShopManager();
        private static double Cash => Gm.GetMoneyHandler().Cash.Amount;
        private static T Part<T>(string name) => GameObject.Find(name).GetComponent<T>();
        private static PopUpHandler PopUp => PopUpManager.Instance.Get<PopUpHandler>("popUpHandler");

        private static void Tap(Component popUp, string button)
        {
            // Invoking onClick runs the listeners directly, whether or not the button is
            // interactable.
            popUp.Get<Button>(button).onClick.Invoke();
        }

        /// <summary>
        /// Main with the terms accepted and the offline-profit window hidden, the state every
        /// booster test starts from.
        /// </summary>
        private static void Start()
        {
            Play.StartMain();
            Gm.ChooseTerms(true);
            Host.SendMessage("OfflineProfitWindow", "Hide", null);
        }

        [Fact]
        public void EachAdRaisesTheMultiplierUpToFiveForEightHours()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                AdsPanelHandler ads = Part<AdsPanelHandler>("AdsPanel");
                double profit = Business0.GetProfitPerCycle();
                Host.SendMessage("ShowPopUpBtn", "Press", null);
                for (int bonus = 2; bonus <= 5; bonus++)
                {
                    Host.SendMessage("WatchBtn", "Press", null);
                    // The press alone does not raise the bonus; it rises only once the ad has
                    // finished.
                    Assert.Equal(bonus - 1, (int)ads.AdBonus);
                    Play.Until(() => ads.AdBonus == bonus);
                    // Profit per cycle is the base times the ad tier: x2, x3, x4, then x5.
                    Assert.Equal(profit * bonus, Business0.GetProfitPerCycle());
                }
                // A sixth ad at the top tier: the timer then reads just under 8 h, and the expiry
                // is never more than 8 h ahead.
                Host.SendMessage("WatchBtn", "Press", null);
                Host.Run(0.2f);
                Assert.StartsWith("07:59:5", GameObject.Find("TimeFrameText").GetComponent<Text>().text);
                Assert.True(ads.Data.AdExpirationTs - DateTime.UtcNow.Ticks <= TimeSpan.TicksPerHour * 8);
                Play.NoErrors();
            }
        }

        [Fact]
        public void TheAdGirlIdlesAtMostOnceInHerShortestInterval()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Host.SendMessage("ShowPopUpBtn", "Press", null);
                Host.SendMessage("WatchBtn", "Press", null);
                Host.Run(1f);
                // One idle loop: triggers come 5 to 15 s apart (girl_idle_frequency).
                Animator girl = Part<Animator>("GirlAnim");
                // lastAt starts at -100 so the first loop seen gives an interval over 100 s, which
                // cannot become the shortest.
                float last = girl.GetCurrentAnimatorStateInfo(0).normalizedTime, lastAt = -100f, shortest = float.MaxValue;
                // 1200 frames at 30 fps is 40 s, enough for several loops even when they are 15 s
                // apart.
                for (int frame = 0; frame < 40 * 30; frame++)
                {
                    Host.Frame(1f / 30f);
                    AnimatorStateInfo state = girl.GetCurrentAnimatorStateInfo(0);
                    // A drop in normalizedTime within an idle state marks the start of a new loop.
                    if ((state.IsName("idle_a") || state.IsName("idle_b")) && state.normalizedTime < last)
                    {
                        shortest = Math.Min(shortest, Time.time - lastAt);
                        lastAt = Time.time;
                    }
                    last = state.normalizedTime;
                }
                // The range is 5 to 15 s widened by 0.1 s, more than one 1/30 s frame of slack.
                Assert.InRange(shortest, 4.9f, 15.1f);
            }
        }

        [Fact]
        public void GoldBuysTheAdBonusAndDailyHoursPastADayKeepTheTopTier()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                AdsPanelHandler ads = Part<AdsPanelHandler>("AdsPanel");
                Host.SendMessage("AdsPanel", "BuyBonus", null);
                Assert.Equal(1, (int)ads.AdBonus);
                // With no gold the purchase is refused: the tier stays at 1 and the pop-up says
                // so.
                Assert.Equal("Not enough gold!", PopUp.Get<Text>("titleText").text);

                Shop.GrantFreeGold(15);
                Host.SendMessage("AdsPanel", "BuyBonus", null);
                // 15 gold leaves 5, so one tier costs 10.
                Assert.Equal(5, (int)Shop.CurrentGold);
                Assert.Equal(2, (int)ads.AdBonus);
                Host.SendMessage("AdsPanel", "GetFreeBonus", null);
                Assert.Equal(3, (int)ads.AdBonus);

                // A daily reward's hours (AddBonusTicks) take the time left past a day.
                ads.AddBonusTicks(TimeSpan.TicksPerHour * 25);
                Host.Run(0.2f);
                Assert.Equal(5, (int)ads.AdBonus);
                // 28:59:5x after adding 25 h means just under 4 h were left; the total past a day
                // lifts the tier to 5.
                Assert.StartsWith("28:59:5", GameObject.Find("TimeFrameText").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void PianoDoublesProfitWithItsMusicAndTapsShortenTheCooldown()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                ProfitBoosterHandler piano = Part<ProfitBoosterHandler>("Piano");
                MusicControl music = Part<MusicControl>("Music");
                Text countdown = piano.Get<Text>("countdownText");
                double profit = Business0.GetProfitPerCycle();
                Assert.Equal("READY!", countdown.text);

                Host.SendMessage("Piano", "ButtonPressed", null);
                Host.Run(0.1f);
                Assert.True(piano.IsBoosterActive);
                Assert.Equal(profit * 2, Business0.GetProfitPerCycle());
                Assert.True(music.Get<bool>("PianoEnabled"));
                // The boost runs for 120 s.
                Assert.Equal("120s", countdown.text);

                // The two minutes run out.
                piano.Data.LastProfitSurgeTs -= TimeSpan.TicksPerSecond * 121;
                Host.Run(0.1f);
                Assert.False(piano.IsBoosterActive);
                Assert.Equal(profit, Business0.GetProfitPerCycle());
                Assert.False(music.Get<bool>("PianoEnabled"));
                // After the boost the countdown shows the cooldown as a TimeSpan.
                TimeSpan before = TimeSpan.Parse(countdown.text);
                for (int i = 0; i < 5; i++)
                {
                    Host.SendMessage("Piano", "ButtonPressed", null);
                }
                Host.Run(0.1f);
                // Five taps take 5 s off the cooldown; the extra second of range covers the 0.1 s
                // run and rounding.
                Assert.InRange((before - TimeSpan.Parse(countdown.text)).TotalSeconds, 5, 6);
                Host.SendMessage("Piano", "ButtonPressed", null);
                // A tap during the cooldown does not start the boost.
                Assert.False(piano.IsBoosterActive);
                Play.NoErrors();
            }
        }

        /// <summary>
        /// The sack's own dice, in the order ActivateBonus rolls them: reward kind, then the offer.
        /// </summary>
        private class Rolls : System.Random
        {
            private readonly Queue<double> rolls;

            public Rolls(params double[] values)
            {
                rolls = new Queue<double>(values);
            }

            /// <summary>
            /// Only NextDouble is replaced. A roll beyond those queued throws
            /// InvalidOperationException, so each test queues exactly the rolls it expects.
            /// </summary>
            public override double NextDouble()
            {
                return rolls.Dequeue();
            }
        }

        /// <summary>
        /// The ad SDK with no ad loaded.
        /// </summary>
        private class NoAds : IAdsFramework
        {
            public void RegisterWatchedAdCallback(UnityAction action) { }
            public void RegisterErrorWatchingAdCallback(UnityAction action) { }
            /// <summary>
            /// With nothing cached, an ad offer cannot be served.
            /// </summary>
            public bool HasCached() => false;
            public void ShowInterstitial() { }
            public void reInit() { }
        }

        [Fact]
        public void SackDropsAndOpensIntoABoost()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                SackBonusHandler sack = Part<SackBonusHandler>("Sack");
                long wait = sack.Get<long>("showTimestamp") - DateTime.UtcNow.Ticks;
                // The sack is due between 58 s and 180 s after the start.
                Assert.InRange(wait, TimeSpan.TicksPerSecond * 58, TimeSpan.TicksPerSecond * 180);
                // Both timestamps move back by the same amount, so the sack is due now and their
                // gap is kept.
                sack.Set("showTimestamp", sack.Get<long>("showTimestamp") - wait);
                sack.Set("resetTimestamp", sack.Get<long>("resetTimestamp") - wait);
                Host.Run(0.1f);
                Assert.True(GameObject.Find("SackButton").GetComponent<Button>().interactable);

                double profit = Business0.GetProfitPerCycle();
                // With 0.3 then 0.9 the sack gives the x5 profit boost for 60 s.
                sack.Set("rnd", new Rolls(0.3, 0.9));
                Host.SendMessage("SackButton", "Press", null);
                Assert.Equal("Great job! Your profits will be increased x5 for 60 seconds!", PopUp.Get<Text>("descriptionText").text);
                Tap(PopUp, "yesBtn");
                Assert.False(PopUp.gameObject.activeSelf);
                Assert.True(sack.IsActiveBonus);
                Assert.Equal(profit * 5, Business0.GetProfitPerCycle());
                // 59 to 60 s remain: a 60 s boost, less the time already run.
                Assert.InRange(sack.ActiveBonusEndTs - DateTime.UtcNow.Ticks, TimeSpan.TicksPerSecond * 59, TimeSpan.TicksPerSecond * 60);
                Play.NoErrors();
            }
        }

        [Fact]
        public void SackOffersTheBetterRewardForAnAdAndGrantsTheBaseOnceWithoutOne()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                SackBonusHandler sack = Part<SackBonusHandler>("Sack");
                Gm.GetMoneyHandler().SetCityProfits(1000);

                // Cash, no offer: a hundredth of the city's profits.
                double cash = Cash;
                sack.Set("rnd", new Rolls(0.9, 0.9));
                Host.SendMessage("Sack", "ActivateBonus", null);
                Tap(PopUp, "yesBtn");
                Assert.Equal(cash + 10, Cash, 3);

                // Gold, the ad offered and watched: the better amount.
                sack.Set("rnd", new Rolls(0.6, 0.1));
                Host.SendMessage("Sack", "ActivateBonus", null);
                Tap(PopUp, "yesBtn");
                Play.Until(() => Shop.CurrentGold == 5);
                Assert.False(PopUp.gameObject.activeSelf);

                // Gold offered, but the ad is gone when asked for: the base amount, once.
                AdsFrameworkManager ads = AdsFrameworkManager.Instance;
                IAdsFramework sdk = ads.Get<IAdsFramework>("mediator");
                sack.Set("rnd", new Rolls(0.6, 0.1));
                Host.SendMessage("Sack", "ActivateBonus", null);
                // The SDK is swapped after the offer is shown, so the ad disappears between the
                // offer and the tap.
                ads.Set("mediator", new NoAds());
                Tap(PopUp, "yesBtn");
                ads.Set("mediator", sdk);
                // 6 is the 5 from before plus a base of 1, paid once.
                Assert.Equal(6, (int)Shop.CurrentGold);
                Assert.False(PopUp.gameObject.activeSelf);
                Assert.False(sack.Get<bool>("inPopUp"));
            }
        }

        [Fact]
        public void MakeItRainPaysHoursOfProfitForItsGold()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.Run(0.1f);
                double perHour = Gm.GetMakeItRainProfit(1);
                Assert.True(perHour > 0);
                // 25 gold less the 20 this booster costs leaves the 5 asserted below.
                Shop.GrantFreeGold(25);
                double cash = Cash;

                Host.SendMessage("MakeItRain0", "BuyBooster", null);
                PopUpImageHandler popUp = PopUpManager.Instance.Get<PopUpImageHandler>("imgBuyPopUp");
                // This booster pays 4 hours of the per-hour profit.
                Assert.Equal("Collect " + new InfiniteNumber(perHour * 4).ToStringMinimal("n2", false, 3) + " right now.", popUp.Get<Text>("descriptionText").text);
                Tap(popUp, "yesBtn");
                Assert.Equal(cash + perHour * 4, Cash, 3);
                Assert.Equal(5, (int)Shop.CurrentGold);

                // The day-long one costs 90: too much.
                Host.SendMessage("MakeItRain1", "BuyBooster", null);
                Tap(popUp, "yesBtn");
                Assert.Equal("Not enough gold!", PopUp.Get<Text>("titleText").text);
                // The refused purchase changes neither cash nor gold.
                Assert.Equal(cash + perHour * 4, Cash, 3);
                Assert.Equal(5, (int)Shop.CurrentGold);
                Play.NoErrors();
            }
        }

        /// <summary>
        /// Time away: every timestamp the game keeps moves back, as the device clock would show.
        /// </summary>
        private static void Away(TimeSpan time)
        {
            // Every stored timestamp moves back by the same span, so the game sees the time as
            // passed without waiting.
            Gm.Set("RegisterProfitsLastTS", Gm.Get<long>("RegisterProfitsLastTS") - time.Ticks);
            long[] collects = Gm.progressData.businessesCollectTimestamps;
            for (int i = 0; i < collects.Length; i++)
            {
                // Zero entries stay zero; only timestamps that are set move.
                collects[i] -= collects[i] == 0 ? 0 : time.Ticks;
            }
            Gm.progressData.lastSaveTs -= time.Ticks;
            Gm.progressData.AdsData.AdExpirationTs -= time.Ticks;
            Gm.progressData.AdsData.BonusExpirationTs -= time.Ticks;
            Gm.progressData.ProfitBooster.LastProfitSurgeTs -= time.Ticks;
        }

        [Fact]
        public void TimeAwayPaysTheManagedBusinessWithTheBonusesThatRan()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                Gm.GetMoneyHandler().AddCash(1000000);
                Host.SendMessage("Outlaw0", "buyRequest", null);
                for (int bonus = 2; bonus <= 4; bonus++)
                {
                    Host.SendMessage("AdsPanel", "ShowAd", null);
                    Play.Until(() => Part<AdsPanelHandler>("AdsPanel").AdBonus == bonus);
                }
                Host.SendMessage("Piano", "ButtonPressed", null);
                Assert.True(Business0.Autopilot);
                // One cycle a second; x4 by the ad (6 h to 5 h left) for the hour, x2 more by the
                // piano's two minutes.
                double profit = Business0.GetProfitPerCycle() / 8;

                Host.Pause(true);
                Away(TimeSpan.FromHours(1));
                // Cash is read while paused, so the difference counts only what resuming pays out.
                double cash = Cash;
                Host.Pause(false);

                double earned = Cash - cash;
                // The base earns x4 for 3600 s, and the piano's 120 s add a further x4 each:
                // 4·(3600+120) base cycles. The upper bound allows 2 to 3 s of drift.
                Assert.InRange(earned, profit * 4 * (3600 + 120), profit * 4 * (3602 + 123));
                OfflineProfitHandler window = Part<OfflineProfitHandler>("OfflineProfitWindow");
                Assert.Equal("$" + new InfiniteNumber(earned).ToStringMinimal(string.Empty, false, 3) + "!!!", window.Get<Text>("earnedText").text);

                Host.SendMessage("OfflineProfitWindow", "ShowAd", null);
                // The ad pays the offline amount once more, doubling it.
                Play.Until(() => Cash - cash >= 2 * earned);
                Assert.Equal(2 * earned, Cash - cash, 3);
                Play.NoErrors();
            }
        }

        [Fact]
        public void AShortPauseShowsNothingAndAnIdleBusinessEarnsNothing()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                double cash = Cash;
                Host.Pause(true);
                Away(TimeSpan.FromHours(1));
                Host.Pause(false);
                // An untapped, unmanaged business earns nothing in an hour, and no window appears.
                Assert.Equal(cash, Cash);
                Assert.Null(GameObject.Find("OfflineProfitWindow"));

                // A tapped business finishes its one cycle while away; under a minute shows no window.
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.Run(0.1f);
                Host.Pause(true);
                Away(TimeSpan.FromSeconds(30));
                Host.Pause(false);
                // 30 s pays exactly one cycle.
                Assert.Equal(cash + Business0.GetProfitPerCycle(), Cash, 3);
                Assert.Null(GameObject.Find("OfflineProfitWindow"));
            }
        }

        /// <summary>
        /// Taps the shop tile of a booster, then the buy pop-up's yes.
        /// </summary>
        private static IAPCell Buy(string id)
        {
            // The cell is looked up by its item id. An id with no matching cell gives null, and
            // the next line throws.
            IAPCell cell = Part<IAPManager>("IAP").Get<List<IAPCell>>("cells").Find(c => (string)c.Item.id == id);
            PopUpImageHandler popUp = PopUpManager.Instance.Get<PopUpImageHandler>("imgBuyPopUp");
            cell.Panel.GetComponent<Button>().onClick.Invoke();
            // The description is checked before confirming, so a wrong pop-up fails here rather
            // than after the purchase.
            Assert.Equal(Gm.GetBoosterBuyDescription(cell.Item), popUp.Get<Text>("descriptionText").text);
            Tap(popUp, "yesBtn");
            return cell;
        }

        [Fact]
        public void ShopBoostersTakeTheirGoldAndApply()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                ProfitBoosterHandler piano = Part<ProfitBoosterHandler>("Piano");
                CardsAdManager cardAds = Gm.Get<CardsAdManager>("cardAdMan");
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.Run(0.1f);
                Shop.GrantFreeGold(1000);

                // Order matters: TuneThePiano expects the piano that Indefatigable just started to
                // have stopped. This relies on the Dictionary enumerating in insertion order,
                // which holds because nothing is removed.
                Dictionary<string, Func<bool>> applied = new Dictionary<string, Func<bool>>();
                double cash = Cash;
                applied["MakeItRain"] = () => Cash > cash;
                applied["Indefatigable"] = () => piano.IsBoosterActive && piano.Data.IsBought && piano.Data.BoosterDurationInTicks > TimeSpan.TicksPerHour * 4;
                applied["TuneThePiano"] = () => !piano.IsBoosterActive;
                applied["PaysBetter"] = () => cardAds.CardsKept == 2;
                applied["IncreaseAdChances"] = () => cardAds.ActiveChancesIndex == 1;
                // Both values are captured before any purchase so the checks can expect exactly
                // one more.
                int keep = Gm.progressData.CardBoosterGetAmount, show = Gm.progressData.CardBoosterShowAmount;
                applied["KeepMoreFreeCards"] = () => Gm.progressData.CardBoosterGetAmount == keep + 1;
                applied["ShowMoreFreeCards"] = () => Gm.progressData.CardBoosterShowAmount == show + 1;
                applied["GetRarerFreeCards"] = () => Gm.progressData.CardBoosterFree == 1;
                applied["GetAnExtra"] = () => Gm.progressData.CardsResetEarnedBooster == 1;
                foreach (KeyValuePair<string, Func<bool>> booster in applied)
                {
                    int gold = Shop.CurrentGold;
                    IAPCell cell = Buy(booster.Key);
                    Assert.True(booster.Value(), booster.Key);
                    // Each purchase takes exactly the item's price in gold.
                    Assert.Equal(gold - cell.Item.gold, (int)Shop.CurrentGold);
                }
                Play.NoErrors();
            }
        }

        [Fact]
        public void TheShopRefusesABoosterShortOfGoldAndHidesOneBoughtOut()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Start();
                CardsAdManager cardAds = Gm.Get<CardsAdManager>("cardAdMan");
                Shop.GrantFreeGold(30);
                IAPCell cell = Buy("PaysBetter");
                // At 30 gold, 10 short means PaysBetter costs 40. A refused purchase takes no gold
                // and keeps one card.
                Assert.Equal("You need 10 more gold to buy this item.", PopUp.Get<Text>("onlyDescriptionText").text);
                Assert.Equal(1, (int)cardAds.CardsKept);
                Assert.Equal(30, (int)Shop.CurrentGold);

                Shop.GrantFreeGold(10);
                Buy("PaysBetter");
                Assert.Equal(2, (int)cardAds.CardsKept);
                // After the purchase its tile is hidden.
                Assert.False(cell.gameObject.activeSelf);
            }
        }
    }
}
