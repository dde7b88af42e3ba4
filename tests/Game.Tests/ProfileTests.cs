using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Achievements;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Audio;
using WildWestSaga.Profile;
using WildWestSaga.Tutorial;
using WildWestSaga.WindowHandlers;
using Xunit;

namespace Game.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// A fresh game with the terms accepted; the achievement tables (a static the game keeps
        /// for the whole process) start over as at a program's start.
        /// </summary>
        private static GameServer.Server Start()
        {
            Play.Fresh();
            // The private static "instance" must keep this name. If it is renamed, GetField
            // returns null and this line throws before any test runs.
            typeof(AchievementsManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            GameServer.Server server = Example.Start.Prepare();
            Play.StartMain();
            // Terms are accepted and every window is hidden, so each test starts from the main
            // screen with nothing open.
            GameManager.Instance.ChooseTerms(true);
            WindowHandlerBase.HideAll();
            return server;
        }

        private static void Send(string target, string method, string arg = null)
        {
            Host.SendMessage(target, method, arg);
            // Half a second of frames lets the handler and anything it starts finish before the
            // caller asserts.
            Host.Run(0.5f);
        }

        /// <summary>
        /// What the stand-ins log while the action runs (the social, share, clipboard and
        /// analytics stand-ins only log).
        /// </summary>
        private static string Log(Action action, string until = null)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Synchronized, because the share writes from a task continuation while the frame
            // thread may write too.
            Console.SetOut(TextWriter.Synchronized(log));
            Host.LogEnabled = true;
            try
            {
                action();
                if (until != null)
                {
                    // The share runs in a task continuation, off the frame thread.
                    Play.Until(() => log.ToString().Contains(until));
                }
            }
            finally
            {
                // Restored in finally, so a failing action or wait never leaves the console
                // redirected or logging on.
                Host.LogEnabled = false;
                Console.SetOut(console);
            }
            return log.ToString();
        }

        private static string Text(string path)
        {
            // Splits at the first '/' only. The first part is a root object, found only while
            // active; the rest is a path under it. "PopUp/onlyDescriptionText" finds PopUp, then
            // its child.
            string[] parts = path.Split('/', 2);
            Transform found = GameObject.Find(parts[0]).transform;
            return (parts.Length > 1 ? found.Find(parts[1]) : found).GetComponent<Text>().text;
        }

        private static int Gold()
        {
            return (int)GameManager.Instance.GetShopManager().CurrentGold;
        }


        [Fact]
        public void DeedStageShowsTheBannerReportsItsTrophyAndIsSaved()
        {
            using (Start())
            {
                Belritia.Social.SocialManager.Instance.Connect(ok => { });
                // 12100 is enough for stage 6 of Tap_Achievements, the stage the banner names.
                string log = Log(() => { AchievementsManager.Instance.GetAchievement(AchievementIds.Tap_Achievements).SetProgress(12100d); Host.Run(0.5f); });

                Assert.Equal("Deed Unlocked! True Tap stage 6", Text("DeedBanner/descriptionTxt"));
                Assert.Contains("Social: progress PLAY_GAMES_ACHIEVEMENT_ID_001 100", log);
                GameManager.Instance.saveCurrentState();
                string saved = GameManager.Instance.progressData.ToJsonStr();
                // The save keeps the raw progress value, not just the stage.
                Assert.Contains("12100", saved);
                Play.NoErrors();
            }
        }

        [Fact]
        public void DeedClaimGrantsItsGoldOnceAndTheFilterListsClaimableRows()
        {
            using (Start())
            {
                // The first day's login reached Always_Here's first stage (row 13).
                Assert.True(GameObject.Find("HeroicDeedsManager").GetComponent<HeroicDeeds.HeroicDeedsManager>().HasUnlocked);
                Send("HeroicDeedsWindow", "Show");
                // With the filter on, only rows with something to claim stay active, so Deed0 is
                // hidden.
                Send("showOnlyClaimableBtn", "Press");
                Assert.True(GameObject.Find("HeroicDeedsWindow").transform.Find("Deed13").gameObject.activeSelf);
                Assert.False(GameObject.Find("HeroicDeedsWindow").transform.Find("Deed0").gameObject.activeSelf);
                Assert.Equal("3", Text("Deed13/rewardTxt"));

                int gold = Gold();
                // The full path picks Deed13's button, since each row has a child named claimBtn.
                Send("Canvas/HeroicDeedsWindow/Deed13/claimBtn", "Press");
                Assert.Equal(gold + 3, Gold());
                // After one claim the button is disabled, so the 3 gold cannot be paid twice.
                Assert.False(GameObject.Find("Deed13").transform.Find("claimBtn").GetComponent<Button>().interactable);
                Assert.Equal("1/20", Text("Deed13/stageTxt"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void TrophyShelfFollowsClaimsWhileShown()
        {
            using (Start())
            {
                AchievementsManager.Instance.GetAchievement(AchievementIds.Tap_Achievements).SetProgress(12100d);
                Send("ProfileWindow", "Show");
                Transform shelf = GameObject.Find("TrophiesTab").transform.Find("parentT");
                // Nothing is claimed yet, so the shelf starts empty even though progress is set.
                Assert.Equal(0, shelf.childCount);
                for (int i = 0; i < 6; i++)
                {
                    // Claims made while the window is shown must update the shelf. Six claims give
                    // one row holding one Bronze trophy.
                    Send("Deed0", "Claim");
                }
                Assert.Equal(1, shelf.childCount);
                Assert.Equal(1, shelf.GetChild(0).GetComponentsInChildren<Achievements.ProfileWindow.TrophyDesk>().Length);
                Assert.Equal("Bronze", shelf.GetChild(0).GetComponentInChildren<Image>().sprite.name);
                Play.NoErrors();
            }
        }

        [Fact]
        public void StyleSwitchesThePortraitAndIsSaved()
        {
            using (Start())
            {
                Send("ProfileWindow", "Show");
                Assert.Equal("Male", GameObject.Find("Character").GetComponent<Image>().sprite.name);
                // One press switches Male to Female and writes the style into progressData
                // straight away.
                Send("StyleButton", "ChangeStyleState");
                Assert.Equal("Female", GameObject.Find("Character").GetComponent<Image>().sprite.name);
                Assert.Equal((int)Styles.Female, GameManager.Instance.progressData.style);
                Play.NoErrors();

                // The scene is loaded again: the button and portrait it unloaded are not told.
                Image button = GameObject.Find("StyleButton").GetComponent<StyleButtonHandler>().Get<Image>("styleBtnImg");
                Image portrait = GameObject.Find("Character").GetComponent<Image>();
                Sprite buttonSprite = button.sprite;
                // References from the scene before the reload are still held.
                Play.StartMain();
                Send("StyleButton", "ChangeStyleState");
                // The old portrait keeps what it showed, and the old button's sprite is not
                // swapped.
                Assert.Equal("Female", portrait.sprite.name);
                Assert.Same(buttonSprite, button.sprite);
            }
        }

        [Fact]
        public void VolumesReachTheSourcesAreSavedAndAdsMuteThem()
        {
            using (Start())
            {
                Send("ProfileWindow", "Show");
                // The value goes in as a string, through the same path as a slider move.
                Send("musicBar", "set_value", "0.25");
                Send("sfxBar", "set_value", "0.5");
                AudioSource music = GameObject.Find("Music").GetComponent<MusicControl>().BaseSource;
                AudioSource sfx = GameObject.Find("Sfx").GetComponent<AudioSource>();
                Assert.Equal(0.25f, music.volume);
                Assert.Equal(0.5f, sfx.volume);
                // Saving copies the source volume into progressData.
                GameManager.Instance.saveCurrentState();
                Assert.Equal(0.25f, GameManager.Instance.progressData.MusicVolume);

                // The video ad mutes music to 0; it comes back to 0.25 only when the ad ends.
                Belritia.Ads.AdsFrameworkManager.Instance.ShowVideoAd();
                Assert.Equal(0f, music.volume);
                Play.Until(() => music.volume == 0.25f);
                Play.NoErrors();
            }
        }

        [Fact]
        public void NotificationTogglesAreSavedAndTheRemindersFollow()
        {
            using (Start())
            {
                // With every toggle on, the AdReady reminder is scheduled at start.
                Assert.Contains(UTNotifications.Manager.Instance.Scheduled, n => n.Id == (int)NotificationType.AdReady);
                Send("NotificationsWindow", "Show");
                Send("notificationsDancerToggle", "set_isOn", "false");
                Send("NotificationsWindow", "Hide");
                // The dancer toggle is the second of the four flags. Saved on Hide, clearing it
                // also removes the AdReady reminder.
                Assert.Equal(new[] { true, false, true, true }, GameManager.Instance.progressData.notificationsEnabled);
                Assert.DoesNotContain(UTNotifications.Manager.Instance.Scheduled, n => n.Id == (int)NotificationType.AdReady);
                Play.NoErrors();
            }
        }

        [Fact]
        public void TermsWindowKeepsConsentDeletesCancelsAndResets()
        {
            using (Start())
            {
                Send("ProfileWindow", "Show");
                Send("Settings", "OpenTermsPopUp");
                Send("personalizedAdsToggle", "set_isOn", "false");
                // The deletion request turns the button into a cancel whose label ends in a
                // parenthesised value. DeleteAccountCheck then undoes it.
                Send("TermsWindow", "FinalDeleteAcount");
                Play.Until(() => Text("deleteButtonText").StartsWith("Cancel Account Deletion ("));
                Send("TermsWindow", "DeleteAccountCheck");
                Play.Until(() => Text("deleteButtonText") == "Delete Account Permanently");
                Send("TermsWindow", "DownloadAccountInfo");
                Assert.Contains(Host.OpenedUrls, u => u.Contains("user-data?id="));
                Send("TermsWindow", "Hide");
                // The personalized-ads toggle is kept when the window closes.
                Assert.False(GameManager.Instance.progressData.hasPersonalizedAds);

                // The added 1000 cash must be gone after the reset.
                GameManager.Instance.GetMoneyHandler().AddCash(1000);
                Send("TermsWindow", "ResetAccount");
                Play.Until(() => GameObject.Find("PopUp") != null && Text("PopUp/onlyDescriptionText") == "Progress erased successfully!");
                Assert.True(GameManager.Instance.GetMoneyHandler().Cash.Amount < 1000);
                Play.NoErrors();
            }
        }

        [Fact]
        public void VoucherGrantsItsGoldOnceAndShowsEachError()
        {
            using (Start())
            {
                int gold = Gold();
                // Codes and expected texts pair by index. The repeated code must fail the second
                // time, so the 50 gold is paid once.
                string[] codes = { "WELCOME50", "WELCOME50", "NOSUCHCODE", "OLDTIMER" };
                string[] shown = { "Your voucher has given you 50 Gold Coins!", "already been redeemed", "does not exist", "has expired" };
                for (int i = 0; i < codes.Length; i++)
                {
                    Send("Settings", "OpenVoucherPopUp");
                    Send("VoucherField", "set_text", codes[i]);
                    Send("Settings", "SubmitVoucher");
                    Play.Until(() => GameObject.Find("PopUp") != null);
                    // Only the success popup uses onlyDescriptionText; the errors show in
                    // descriptionText.
                    Assert.Contains(shown[i], Text(i == 0 ? "PopUp/onlyDescriptionText" : "PopUp/descriptionText"));
                    // Closing before the next code makes the wait pick up a new popup, not the old
                    // one.
                    Send("PopUps", "ClosePopUp");
                }
                Assert.Equal(gold + 50, Gold());
                Play.NoErrors();
            }
        }

        [Fact]
        public void UsernameChangeIsShownAndAnEmptyNameShowsTheError()
        {
            using (Start())
            {
                Send("ProfileWindow", "Show");
                Send("Settings", "OpenChangeUsernamePopUp");
                Send("UsernameField", "set_text", "Dusty");
                Send("Settings", "ChangeUsername");
                // The change goes through the server, so the wait is for the field to update.
                Play.Until(() => Text("usernameTextField") == "Dusty");
                Assert.Null(GameObject.Find("UsernamePopUp"));
                Send("RanksWindow", "Show");
                // The ranks come back from the server with the new name.
                Play.Until(() => GameObject.Find("RanksWindow").GetComponentsInChildren<Text>().Any(t => t.text.Contains("Dusty")));

                Send("Settings", "OpenChangeUsernamePopUp");
                // Submitting with no text set shows an error popup, and the shown name stays
                // "Dusty".
                Send("Settings", "ChangeUsername");
                Play.Until(() => GameObject.Find("PopUp") != null);
                Assert.Equal("Dusty", Text("usernameTextField"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void FamilyShowsTheIdSetsAndCancelsAParentAndSharesTheLink()
        {
            using (GameServer.Server server = Start())
            {
                // The first player's uid, read before switching to a second player.
                string parentId = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("uid");
                // A second player on the same server.
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests").FullName);
                // A host reset and a new start on the fresh data path make a second player with
                // its own uid.
                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                GameManager.Instance.ChooseTerms(true);
                WindowHandlerBase.HideAll();

                Send("ProfileWindow", "Show");
                string uid = Text("uniqueIdTxt");
                Assert.NotEqual(parentId, uid);
                Assert.Equal("https://y424h.app.goo.gl/...", Text("linkLabel"));
                // The wait for "NativeShare" is needed because the share is logged off the frame
                // thread.
                string shared = Log(() => { Send("Family", "CopyInviteToClipboard"); Send("Family", "ShareParentId"); }, "NativeShare");
                Assert.Contains("UniPasteBoard copied: https://y424h.app.goo.gl/?", shared);
                // "%3D" is an encoded '=': the shared link carries parent=<this player's uid>.
                Assert.Contains("parent%3D" + uid, shared.Split("NativeShare")[1]);

                int gold = Gold();
                // Lower case on purpose: the id is still accepted.
                Send("input", "set_text", parentId.ToLower());
                Send("Family", "SetParent");
                Play.Until(() => GameObject.Find("cancelParentBtn") != null);
                Assert.NotNull(GameObject.Find("Canvas/ProfileWindow/Family"));
                // Setting a parent pays 100 gold.
                Assert.Equal(gold + 100, Gold());

                // An invite link that comes once a parent is set leaves it.
                DeepLinksHandler.Instance.GetValuesFromString("https://y424h.app.goo.gl/?parent=NOBODY");
                Play.Until(Play.NetworkIdle);
                Assert.StartsWith("You now have a happy family", Text("PopUp/onlyDescriptionText"));

                GameManager.Instance.GetShopManager().GrantFreeGold(200);
                Send("Family", "CancelParent");
                Play.Until(() => GameObject.Find("submitParentBtn") != null);
                Assert.Equal(gold + 100, Gold());
                Play.NoErrors();
            }
        }

        [Fact]
        public void HelpOpensTheTopicsPageAndPages()
        {
            using (Start())
            {
                // The first tap after a start opens the help tab.
                Send("HelpOutlaws", "ShowHelp");
                Assert.True(GameObject.Find("ProfileWindow").GetComponent<WindowHandlerBase>().IsVisible);
                // The help tab opens on the third of six pages, whose prefab is HelpPage2 (index
                // from 0).
                Assert.Equal("3/6", Text("pagesTxt"));
                Assert.StartsWith("Outlaws:", GameObject.Find("HelpPage2(Clone)").GetComponentInChildren<Text>().text);
                Send("Help", "showNext");
                Assert.Equal("4/6", Text("pagesTxt"));
                // Paging destroys the previous page's clone.
                Assert.Null(GameObject.Find("HelpPage2(Clone)"));

                Send("DeedsHelp", "ShowHelp");
                // This help shows as a simple popup, not the help tab.
                Assert.StartsWith("Heroic deeds", Text("SimplePopUp/onlyDescriptionText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void NewsAndStatisticsShowTheServersNewsAndThePlayersNumbers()
        {
            using (Start())
            {
                GameManager.Instance.GetMoneyHandler().AddCash(1234);
                Send("ProfileWindow", "Show");
                // The news comes from the server and needs more frames than Send gives.
                Host.Run(1.5f);
                Assert.StartsWith("Howdy, Pioneer", GameObject.Find("News").GetComponentInChildren<Text>().text);
                // The cash text uses the short form ("1.23 k"); the score text shows the full
                // 1,234 with a separator.
                Assert.Equal("1.23 k", Text("cashText"));
                Assert.Equal("1,234", Text("scoreText"));
                Assert.Equal("0", Text("totalResetsText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void RanksSwitchCategoryAndMode()
        {
            using (Start())
            {
                Send("RanksWindow", "Show");
                // Rows come from the server, so the wait is for the first one before switching.
                Play.Until(() => GameObject.Find("RankRow(Clone)") != null);
                Send("ResetsTab", "SelectCategory");
                Assert.Equal("RESETS", Text("ScoreText"));
                Send("RanksWindow", "SwitchCurrentRankMode");
                Assert.Equal("YOUR RANK", Text("TopTenText"));
                // After the mode switch the rows refill; the first row shown is numbered "1. ".
                Play.Until(() => GameObject.Find("RankRow(Clone)") != null && Text("RankRow(Clone)/nameTxt").StartsWith("1. "));
                Play.NoErrors();
            }
        }

        [Fact]
        public void RatingOpensTheStoreAndGrantsFiftyGoldOnReturnOnce()
        {
            using (Start())
            {
                int gold = Gold();
                Send("RateGamePopUp", "Show");
                Send("RateGamePopUp", "YesPressed");
                Send("RateGamePopUp", "RatePressed");
                Assert.Contains(Host.OpenedUrls, u => u.StartsWith("market://details?id="));
                // Losing and regaining focus after the store opens pays the 50 gold.
                Host.Focus(false);
                Host.Focus(true);
                Assert.Equal(gold + 50, Gold());
                Assert.Equal("Thanks for rating! Here are 50 gold.", Text("thankRatePopUpGo/Text"));
                // A pause and resume afterwards must not pay again.
                Host.Pause(true);
                Host.Pause(false);
                Host.Run(0.5f);
                Assert.Equal(gold + 50, Gold());
                Play.NoErrors();
            }
        }

        [Fact]
        public void TutorialStepsFollowTheirConditionsSkipAndAreSaved()
        {
            using (Start())
            {
                // The first tutorial bubble appears only after some frames.
                Host.Run(0.5f);
                Assert.Equal("Howdy! Tap the first business to put it to work.", Text("TutorialOverlay/TutorFrame/BubbleFrame/BubbleBg/Text"));
                // A tap step offers to skip; "No" keeps the tutorial.
                Send("Skip", "Press");
                Assert.Equal("Are you sure you want to skip the tutorial?", Text("PopUp/onlyDescriptionText"));
                Send("Canvas/PopUps/PopUp/NoButton", "Press");
                // FireInteraction finishes the tap step, as a tap on the business would.
                Send("TutorialOverlay", "FireInteraction");
                Assert.StartsWith("Buy a level", Text("TutorialOverlay/TutorFrame/BubbleFrame/BubbleBg/Text"));
                // The cash pays for the level that the next step asks for.
                GameManager.Instance.GetMoneyHandler().AddCash(1000);
                Send("Business0", "UpgradeClicked");
                Host.Run(1f);
                // Only Business1 is done; declining the skip did not end the tutorial.
                Assert.Equal(new[] { (int)TutorialCollection.TutorialsIds.Business1 }, TutorialsManager.Instance.GetTutorialsDone());

                Send("Tutorials", "ShowTutorialSkippedPopUp");
                GameManager.Instance.saveCurrentState();
                Assert.Equal(new[] { 0, 1 }, GameManager.Instance.progressData.TutorialsCompleted);
                Host.Run(1f);
                Assert.Null(TutorialsManager.Instance.TutorialActive);
                Play.NoErrors();
            }
        }

        [Fact]
        public void EscapeClosesTheTopWindowThenAsksToExit()
        {
            using (Start())
            {
                Send("ProfileWindow", "Show");
                Send("NotificationsWindow", "Show");
                // Each Escape closes only the window shown last. Once none is open, it asks to
                // exit.
                Input.PressKey(KeyCode.Escape);
                Host.Run(0.2f);
                Assert.Null(GameObject.Find("NotificationsWindow"));
                Assert.NotNull(GameObject.Find("ProfileWindow"));
                Input.PressKey(KeyCode.Escape);
                Host.Run(0.2f);
                Assert.Null(GameObject.Find("ProfileWindow"));
                Input.PressKey(KeyCode.Escape);
                Host.Run(0.2f);
                Assert.Equal("Confirm Exit", Text("PopUp/titleText"));
                // The Yes button's click is invoked directly, then the quit request is checked.
                GameObject.Find("PopUp").transform.Find("YesButton").GetComponent<Button>().onClick.Invoke();
                Assert.True(Host.QuitRequested);
                Play.NoErrors();
            }
        }

        [Fact]
        public void MilestoneAnalyticsAreSentOncePerThreshold()
        {
            using (Start())
            {
                string log = Log(() =>
                {
                    // 25 bought in two purchases: the 20 mark is reported, and 30 is not reached.
                    GameManager.Instance.GetShopManager().BoughtGold(20);
                    GameManager.Instance.GetShopManager().BoughtGold(5);
                    GameManager.Instance.GetShopManager().UseUpGold(10);
                });
                Assert.Contains("[Analytics] 4-PAY00020 tokens bought 20", log);
                Assert.DoesNotContain("4-PAY00030", log);
                // The trailing space keeps longer numbers such as 100 from matching. This event
                // must appear exactly once.
                Assert.Equal(1, log.Split("tokens bought 10 ").Length - 1);
                Assert.Contains("tokens spent", log);
                Play.NoErrors();
            }
        }
    }
}
