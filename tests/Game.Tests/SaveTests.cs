using System;
using System.Collections.Generic;
using System.Linq;
using Belritia.Network;
using Belritia.Social;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WildWestSaga;
using WildWestSaga.SaveLoadData;
using WildWestSaga.Profile;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        static GameManager gm { get { return GameManager.Instance; } }

        static JObject saved(string key)
        {
            return JObject.Parse(ObscuredPrefs.GetString(key));
        }

        /// <summary>
        /// A second device signed in to the same platform account sends its progress (forced, as
        /// after its own "keep local").
        /// </summary>
        static void saveFromOtherDevice(int gold)
        {
            ProgressDataHandler other = new ProgressDataHandler();
            other.gold = gold;
            NetworkManagerAdapter net = gm.netReqs.NetMan;
            bool stored = false;
            // With force set to 1 the server accepts this save even over a newer one. The shared
            // googleId ties both devices to one account.
            net.PostRequest(net.MURL("player/save"), new Dictionary<string, string>
            {
                ["id"] = "other-device", ["googleId"] = SocialManager.Instance.GetId(), ["save"] = other.ToJsonStr(), ["force"] = "1",
            }, r => stored = true);
            // Block until the server has stored the save, or the sync check could run before it
            // exists.
            Play.Until(() => stored);
        }

        static void promptSync()
        {
            // The cloud save is what finds the other device's save and opens the SyncPanel.
            gm.saveToCloud(false);
            Play.Until(() => GameObject.Find("SyncPanel") != null);
        }

        [Fact]
        public void ARestartLoadsWhatWasPlayedAndKeepsAResetSnapshot()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // The key that the clock test reads as the reset snapshot exists right after the
                // first start, before any play.
                Assert.True(ObscuredPrefs.HasKey("asdfasghj"));
                gm.GetMoneyHandler().AddCash(1e7);
                Host.SendMessage("Business0", "UpgradeClicked", null);
                Host.SendMessage("Business0", "BusinessTapped", null);
                Host.SendMessage("Outlaw0", "BuyManager", null);
                gm.GetShopManager().GrantFreeGold(25);
                gm.GrantCard(5);
                StyleController.Instance.InvertStyle();
                gm.progressData.notificationsEnabled[1] = false;
                Host.Run(0.5f);
                Host.Quit();
                JObject before = saved("dfjaldfj");
                Assert.True((double)before["pioneersClaim"] > 0);
                // Reset drops the running game but keeps the prefs, which is what the second start
                // loads.
                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                // Save now so after holds exactly what was loaded.
                gm.saveCurrentState();
                JObject after = saved("dfjaldfj");

                // These keys must match exactly. Cash is left out because it keeps growing and is
                // range-checked instead.
                foreach (string key in new[] { "gold", "businessesLevels", "cashUpgrades", "managers",
                    "pioneers", "pioneersClaim", "CardAmounts", "AchievementsProgress", "TutorialsCompleted", "style", "MusicVolume", "notificationsEnabled" })
                {
                    Assert.True(JToken.DeepEquals(before[key], after[key]), key + ": " + before[key] + " / " + after[key]);
                }
                // The outlaw keeps business 0 working, so cash has only grown.
                Assert.InRange((double)after["cash"], (double)before["cash"], (double)before["cash"] * 1.01);
                // One upgrade from the starting level 1 gives 2. The 25 gold is the free grant.
                Assert.Equal(2, (int)after["businessesLevels"][0]);
                Assert.Equal(25, (int)after["gold"]);
                Assert.Equal(1, (int)after["managers"][0]);
                Assert.False((bool)after["notificationsEnabled"][1]);
                Play.NoErrors();
            }
        }

        [Fact]
        public void AClockSetBackRollsBackToTheResetSnapshot()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                gm.GetMoneyHandler().AddCash(100);
                Host.SendMessage("Business0", "UpgradeClicked", null);
                // This save writes lastSaveTs, against which the focus check compares the clock.
                gm.saveCurrentState();

                // 20 s behind the last save is within the tolerance.
                gm.progressData.lastSaveTs = DateTime.UtcNow.AddSeconds(20).Ticks;
                // A focus event runs the clock check. Being 20 s ahead is tolerated, so no PopUp.
                Host.SendMessage("GameManager", "OnApplicationFocus", "true");
                Assert.Null(GameObject.Find("PopUp"));

                // The clock set back a day: the last save and the snapshot are both ahead of it.
                long ahead = DateTime.UtcNow.AddDays(1).Ticks;
                // Only moving both the snapshot and the live lastSaveTs ahead triggers the
                // rollback.
                JObject snapshot = saved("asdfasghj");
                snapshot["lastSaveTs"] = ahead;
                ObscuredPrefs.SetString("asdfasghj", snapshot.ToString());
                gm.progressData.lastSaveTs = ahead;
                Host.SendMessage("GameManager", "OnApplicationFocus", "true");

                // The snapshot predates both the upgrade and the 100 cash, so level 1 and 0 cash
                // prove it was loaded.
                Assert.Equal(1, (int)gm.GetCollectorsManager().Businesses[0].LevelCount);
                Assert.Equal(0, gm.GetMoneyHandler().Cash.Amount);
                Assert.Contains("clock", GameObject.Find("PopUp").GetComponentInChildren<UnityEngine.UI.Text>().text);
                // After the rollback the snapshot's stamp no longer lies ahead of the clock.
                Assert.True((long)saved("asdfasghj")["lastSaveTs"] <= DateTime.UtcNow.Ticks);
            }
        }

        [Fact]
        public void ASaveFromAnotherDevicePromptsASyncAndEitherSideCanBeKept()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                // Connect before start so GetId returns the account id that saveFromOtherDevice
                // posts under.
                SocialManager.Instance.Connect(null);
                Play.StartMain();
                saveFromOtherDevice(77);
                promptSync();
                Assert.Equal("0", GameObject.Find("localGoldText").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("77", GameObject.Find("cloudGoldText").GetComponent<UnityEngine.UI.Text>().text);
                Host.SendMessage("SyncPanel", "KeepLocal", null);
                Assert.Null(GameObject.Find("SyncPanel"));
                // KeepLocal keeps this device's 0 gold and closes the panel.
                Assert.Equal(0, (int)gm.GetShopManager().CurrentGold);

                // The forced save replaced the other device's: loading from the cloud brings 0 back.
                gm.GetShopManager().GrantFreeGold(5);
                // The 5 granted gold would survive if the forced local save had not replaced the
                // 77. Getting 0 back proves it did.
                gm.LoadFromCloud();
                Play.Until(() => gm.GetShopManager().CurrentGold == 0);

                saveFromOtherDevice(55);
                promptSync();
                Host.SendMessage("SyncPanel", "KeepCloud", null);
                Assert.Equal(55, (int)gm.GetShopManager().CurrentGold);
                // KeepCloud also writes the cloud save into the local prefs.
                Assert.Equal(55, (int)saved("dfjaldfj")["gold"]);

                // Kept from the cloud, this device holds the latest save until another one saves.
                gm.saveToCloud(false);
                Play.Until(Play.NetworkIdle);
                Assert.Null(GameObject.Find("SyncPanel"));
                saveFromOtherDevice(33);
                promptSync();
                Play.NoErrors();
            }
        }

        static int gold { get { return gm.GetShopManager().CurrentGold; } }

        [Fact]
        public void TheDailyLoginBringsNewsMapsCardsAndTheFamilyOnceADay()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Host.SendMessage("ProfileWindow", "Show", null);
                Assert.Contains(GameObject.Find("News").GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text.StartsWith("Howdy"));
                Assert.True(GameDataHandler.Instance.GetMapsLength() > 1);
                // City indices are zero-based, so index 5 in map 0 is named "Outlaw Camp 6".
                Assert.Equal("Outlaw Camp 6", GameDataHandler.Instance.GetCityInfo(0, 5).CityName);
                Assert.True(GameDataHandler.Instance.CardInfos.ContainsKey(1));
                Assert.Equal(0, gm.progressData.familySize);

                // A child joins the family; a resume the same day does not log in again, the next day does.
                NetworkManagerAdapter net = gm.netReqs.NetMan;
                bool joined = false;
                // This registers a child device under this player's uid. familySize only changes
                // on the next daily login.
                net.PostRequest(net.MURL("player/parent"), new Dictionary<string, string> { ["id"] = "child-device", ["parentUid"] = ObscuredPrefs.GetString("uid") }, r => joined = true);
                Play.Until(() => joined);
                Host.Pause(true);
                Host.Pause(false);
                Host.Run(1f);
                Assert.Equal(0, gm.progressData.familySize);
                // Moving the last login back one day makes the next resume count as a new day.
                gm.progressData.dailyRewardsLastLogIn -= TimeSpan.TicksPerDay;
                Host.Pause(true);
                Host.Pause(false);
                Play.Until(() => gm.progressData.familySize == 1);
            }
        }

        [Fact]
        public void AMapPastTheKnownMapsGrowsTheCityGrid()
        {
            Play.Fresh();
            GameDataHandler data = new GameDataHandler();
            // A fresh handler knows one map. Setting cities for map id 2 must grow the grid so
            // that (1, 1) can be read.
            Assert.Equal(1, data.GetMapsLength());
            data.SetCities(JToken.Parse("{\"id\": 2, \"cities\": {\"17\": {\"CityName\": \"Dry Creek\"}}}"));
            Assert.Equal("Dry Creek", data.GetCityInfo(1, 1).CityName);
        }

        [Fact]
        public void TheDailyRewardIsGrantedOnceADayAndTheStreakRaisesProfits()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                DateTime today = DateTime.UtcNow;
                // Pin the server clock so the day changes only when the test moves it.
                server.Clock = () => today;
                Play.StartMain();
                Host.SendMessage("GameManager", "CheckToShowDailyReward", null);
                Host.SendMessage("collectBtn", "Press", null);
                Play.Until(() => gold == 10 + 30);
                Host.SendMessage("DailyRewardsWindow", "RequestReward", null);
                Host.Run(1f);
                // A second request on the same day grants nothing, so gold stays 40.
                Assert.Equal(40, gold);

                // The next day: day 2 of the calendar is two hours of dancer (ad) bonus.
                gm.progressData.dailyRewardsLastLogIn -= TimeSpan.TicksPerDay;
                // The local last login and the server clock both move one day, so client and
                // server agree on a new day.
                today = today.AddDays(1);
                Host.SendMessage("GameManager", "CheckToShowDailyReward", null);
                Assert.NotNull(GameObject.Find("DailyRewardsWindow"));
                Host.SendMessage("collectBtn", "Press", null);
                Play.Until(() => gold == 70);
                Assert.Equal(2, (int)gm.progressData.dailyRewardsDays);
                Assert.Equal(2, (int)GameObject.Find("AdsPanel").GetComponent<WildWestSaga.Ads.AdsPanelHandler>().AdBonus);

                // A seven-day streak multiplies profits by 1.5.
                gm.GetMoneyHandler().AddCash(1e6);
                for (int i = 0; i < 9; i++) Host.SendMessage("Business0", "UpgradeClicked", null);
                WildWestSaga.Businesses.BusinessHandler business = gm.GetCollectorsManager().Businesses[0];
                business.CalculateCostAndProfit();
                double profit = business.GetProfitPerCycle();
                gm.progressData.dailyRewardsDays = 7;
                business.CalculateCostAndProfit();
                // The bonus multiplies the profit exactly. Profit must be recalculated after
                // dailyRewardsDays changes.
                Assert.Equal(profit * 1.5, business.GetProfitPerCycle());
                // Nine days in, the next tier (14 days) is four rewards after today's.
                gm.progressData.dailyRewardsDays = 9;
                Host.SendMessage("GameManager", "ShowDailyReward", null);
                Assert.Equal("4 days left for level 2 (+50%)", Play.TextOf("streakProfitsInfoText"));
                Play.NoErrors();
            }
        }

        static int[] reminders()
        {
            // Ids 4 to 6 are the come-back reminders.
            return UTNotifications.Manager.Instance.Scheduled.Select(n => n.Id).Where(id => id >= 4 && id <= 6).ToArray();
        }

        [Fact]
        public void APauseSchedulesTheComeBackRemindersTheSettingsAllow()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                UTNotifications.Manager.Instance.Scheduled.Clear();
                Host.Pause(true);
                // Integer division by 86400 turns the trigger into whole days: 2, 10 and 30.
                Assert.Equal(new[] { 2, 10, 30 }, UTNotifications.Manager.Instance.Scheduled.Where(n => n.Id >= 4 && n.Id <= 6).Select(n => n.TriggerInSeconds / 86400));
                Host.Pause(false);

                // Reminders turned off are cancelled, and the next pause schedules none.
                UTNotifications.Manager.Instance.ScheduleNotification(60, "t", "ad", (int)NotificationType.AdReady);
                gm.progressData.notificationsEnabled[(int)NotificationSetting.GlobalReminder] = false;
                gm.progressData.notificationsEnabled[(int)NotificationSetting.AdReady] = false;
                gm.UpdateAllNotificationSettings();
                Assert.Empty(reminders());
                Assert.DoesNotContain(UTNotifications.Manager.Instance.Scheduled, n => n.Id == (int)NotificationType.AdReady);
                Host.Pause(true);
                Assert.Empty(reminders());
                Host.Pause(false);
            }
        }

        [Fact]
        public void TheTermsPopUpStoresTheConsentAndSaves()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Host.SendMessage("Decline", "Press", null);
                Assert.Null(GameObject.Find("TermsPopUp"));
                Assert.True((bool)saved("dfjaldfj")["clickedTermsPopUp"]);
                Assert.False((bool)saved("dfjaldfj")["hasPersonalizedAds"]);
                // The default passed is the opposite of the expected value, so a missing key fails
                // the check.
                Assert.False(ObscuredPrefs.GetBool("hasPersonalizedAds", true));

                gm.ChooseTerms(true);
                Assert.True((bool)saved("dfjaldfj")["hasPersonalizedAds"]);
                Assert.True(ObscuredPrefs.GetBool("hasPersonalizedAds", false));
                Play.NoErrors();
            }
        }

        [Fact]
        public void AnOldGameVersionIsAskedToUpdate()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Assert.Null(GameObject.Find("UpdateWindow"));
                // Raising the minimum above the running version must make the next cloud save's
                // answer open the UpdateWindow.
                server.MinVersion = 17;
                gm.saveToCloud(false);
                Play.Until(() => GameObject.Find("UpdateWindow") != null);
                Host.SendMessage("linkBtn", "Press", null);
                Assert.StartsWith("market://", Host.OpenedUrls.Last());
            }
        }
    }
}
