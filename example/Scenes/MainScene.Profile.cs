using System.Collections.Generic;
using Achievements;
using Achievements.ProfileWindow;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.PopUp;
using WildWestSaga.Profile;
using WildWestSaga.RateGame;
using WildWestSaga.Ranks;
using WildWestSaga.Tutorial;
using WildWestSaga.Tutorial.Actions;
using WildWestSaga.Tutorial.Conditions;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// The profile's parts that the first build left out: the deed banner, the trophy shelf,
    /// style, notification and terms windows, the voucher and username fields, help pages and
    /// buttons, the rank tabs, the rate-the-game pop-up and the tutorial's collections.
    /// </summary>
    public static partial class MainScene
    {
        /// <summary>
        /// The order matches HelpIds, because the index is cast to HelpIds below. helpTexts[4] is
        /// the deeds help, so reordering changes which page each id opens.
        /// </summary>
        private static readonly string[] helpTexts =
        {
            "Businesses: tap a business to start its work, buy levels to earn more each round.",
            "Profit multipliers: every few levels a business pays more for each round.",
            "Outlaws: hire an outlaw and a business works on its own.",
            "Upgrades: spend cash or pioneers to multiply the profits of your businesses.",
            "Heroic deeds and daily login: reach a stage, claim its gold, come back each day.",
            "Family: give your family ID to friends; each time they go West your family earns gold.",
        };

        private static void BuildProfileParts()
        {
            // profileMan and deedsMan must already be built when this runs.
            Transform profile = profileMan.Get<WindowHandlerBase>("window").transform;
            GameObject deedsWindow = deedsMan.Get<WindowHandlerBase>("window").gameObject;
            HeroicDeeds.HeroicDeedsIcons deedIcons = deedsMan.Get<HeroicDeeds.HeroicDeedsIcons>("deedsIcons");

            // The banner that slides in when a deed's stage is reached.
            Add<NotificationHandler>("DeedBanner", canvas).Set("achievementIcons", deedIcons);

            // The trophy shelf in the profile's trophies tab: a desk of five per row.
            GameObject desk = Scenes.Build.Prefab("TrophiesDesk");
            // There is one slot per trophy the desk holds.
            Image[] slots = new Image[TrophiesDesk.TROPHIES_IN_DESK];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Add<Image>("Trophy" + i, desk);
                slots[i].gameObject.AddComponent<TrophyDesk>();
            }
            desk.AddComponent<TrophiesDesk>().Set("trophies", slots).Set("trophyIcons", TrophyIcons());
            profile.Find("TrophiesTab").gameObject.AddComponent<TrophiesController>().Set("trophiesDeskGo", desk);
            Add<WindowHelpInfo>("DeedsHelp", deedsWindow).Set("helpfulInfoString", helpTexts[4]);

            // Style button and portrait in the settings tab.
            Add<StyleButtonHandler>("StyleButton", settings.gameObject).Set("styleBtnSprites", Sprites(2).Sprites);
            Add<Image>("Character", settings.gameObject).gameObject.AddComponent<CharacterHandler>()
                .Set("femaleChar", Resources.Load<Sprite>("Female")).Set("maleChar", Resources.Load<Sprite>("Male"));

            NotificationsWindowHandler notifications = Window<NotificationsWindowHandler>("NotificationsWindow");
            // Each window's "window" field points to its own WindowHandlerBase component.
            notifications.Set("window", notifications.GetComponent<WindowHandlerBase>());
            TermsWindowHandler terms = Window<TermsWindowHandler>("TermsWindow");
            terms.Set("window", terms.GetComponent<WindowHandlerBase>());
            settings.Set("termsWindow", terms.GetComponent<WindowHandlerBase>());
            // The toggle's new value is dropped. Only the handler is called.
            terms.Get<Toggle>("personalizedAdsToggle").onValueChanged.AddListener(on => terms.UpdatePersonalizedAdsSetting());
            terms.Get<Toggle>("countryKeepToggle").onValueChanged.AddListener(on => terms.UpdateCountrySetting());
            settings.Get<Scrollbar>("musicBar").onValueChanged.AddListener(value => settings.OnMusicValueChanged());
            settings.Get<Scrollbar>("sfxBar").onValueChanged.AddListener(value => settings.OnSfxValueChanged());

            // The voucher and username fields sit in their pop-ups.
            GameObject popUps = canvas.transform.Find("PopUps").gameObject;
            InputField voucher = Add<InputField>("VoucherField", popUps.transform.Find("VoucherPopUp").gameObject);
            InputField username = Add<InputField>("UsernameField", popUps.transform.Find("UsernamePopUp").gameObject);
            settings.Set("voucherInputField", voucher).Set("usernameInputField", username);
            // One username field is shared by the settings and the change-username pop-up.
            popUps.transform.Find("UsernamePopUp").GetComponent<PopUpChangeUsernameHandler>().Set("usernameInputField", username);

            // One help page per topic, and a help button for each.
            HelpController help = profileMan.Get<HelpController>("helpCon");
            GameObjectsArray pages = ScriptableObject.CreateInstance<GameObjectsArray>();
            pages.Prefabs = new GameObject[helpTexts.Length];
            for (int i = 0; i < helpTexts.Length; i++)
            {
                pages.Prefabs[i] = Scenes.Build.Prefab("HelpPage" + i);
                pages.Prefabs[i].AddComponent<HelpPageController>().Set("helpId", (HelpIds)i);
                Add<Text>("Text", pages.Prefabs[i]).text = helpTexts[i];
                // Buttons are named after the id, for example "Help" plus the HelpIds name.
                Add<HelpButtonHandler>("Help" + (HelpIds)i, canvas).Set("helpId", (HelpIds)i).Set("helpCon", help);
            }
            help.Set("helpPages", pages);

            // The rank tabs beside the score tab.
            RanksManager ranks = gameManager.ranksMan;
            ranks.Get<RanksCategoryHandler>("selectedCategoryTab").titleTxt.text = "Score";
            string[] tabs = { "ResetsTab", "FamilyResetsTab" };
            for (int i = 0; i < tabs.Length; i++)
            {
                RanksCategoryHandler tab = Add<RanksCategoryHandler>(tabs[i], ranks.gameObject);
                // These tabs follow the score tab: Resets gets id 1 and FamilyResets gets id 2.
                tab.categoryId = i + 1;
                // "ResetsTab" is shown as "Resets".
                tab.titleTxt.text = tabs[i].Replace("Tab", "");
            }

            RateGamePopUpHandler rate = Window<RateGamePopUpHandler>("RateGamePopUp");
            string[] rateTexts = { "Enjoying the West? Rate us!", "Tell us what to make better.", "Rate the game in the store.", "Thanks for rating! Here are 50 gold." };
            string[] rateParts = { "ratePopUpGo", "commentsPopUpGo", "goRatePopUpGo", "thankRatePopUpGo" };
            for (int i = 0; i < rateParts.Length; i++)
            {
                // Texts are paired with rateParts by index.
                Add<Text>("Text", rate.Get<GameObject>(rateParts[i])).text = rateTexts[i];
            }
            Add<RateGameHandler>("RateGame", scripts).Set("pionMan", pioneersMan).Set("colman", businessesMan)
                .Set("popUp", rate).Set("gm", gameManager).Set("shopMan", shopMan);

            // The same closed-windows condition serves as the start condition of every step.
            TutorialCondition[] closed = { Scenes.Build.Asset<TutorialAllWindowsClosed>("TutorialWindowsClosed") };
            tutorials.Set("tutorials", new[]
            {
                Tutorial(TutorialCollection.TutorialsIds.Business1,
                    Step("Howdy! Tap the first business to put it to work.", true, closed, new TutorialCondition[0]),
                    Step("Buy a level of the first business: each level earns more.", false, closed,
                        new TutorialCondition[] { Scenes.Build.Asset<TutorialBusinessLevelCondition>("TutorialFirstLevel") })),
                Tutorial(TutorialCollection.TutorialsIds.Business2,
                    Step("Deeds pay gold. Open the heroic deeds.", false,
                        new TutorialCondition[] { closed[0], Scenes.Build.Asset<TutorialHasNotification>("TutorialHasDeed") },
                        new TutorialCondition[] { Scenes.Build.Asset<TutorialWindowCondition>("TutorialDeedsOpen") })),
            });
        }

        /// <summary>
        /// Trophy icons for each achievement's trophy stages (three at most), from a throwaway
        /// copy of the achievement tables.
        /// </summary>
        private static TrophiesIcons TrophyIcons()
        {
            AchievementsManager tables = new AchievementsManager();
            tables.Initialise();
            Dictionary<AchievementIds, TrophyData> byId = new Dictionary<AchievementIds, TrophyData>();
            foreach (TrophyInfo trophy in tables.GetTrophiesAll())
            {
                if (!byId.TryGetValue(trophy.Id, out TrophyData data))
                {
                    // Three -1 entries mark three free stage slots.
                    data = byId[trophy.Id] = new TrophyData { Id = trophy.Id, StageIndex = new[] { -1, -1, -1 }, Icon = new Sprite[3] };
                }
                // This takes the first free slot. A fourth stage for one id gets -1 here, and the
                // store below throws.
                int slot = System.Array.IndexOf(data.StageIndex, -1);
                data.StageIndex[slot] = trophy.StageIndex;
                data.Icon[slot] = Resources.Load<Sprite>(trophy.type);
            }
            TrophiesIcons icons = ScriptableObject.CreateInstance<TrophiesIcons>();
            icons.AllIcons = new List<TrophyData>(byId.Values).ToArray();
            return icons;
        }

        private static TutorialCollection Tutorial(TutorialCollection.TutorialsIds id, params TutorialState[] steps)
        {
            // Each collection object is named after its tutorial id.
            return Add<TutorialCollection>(id.ToString(), tutorials.gameObject).Set("tutorialId", id).Set("tutorials", steps);
        }

        private static TutorialState Step(string description, bool tap, TutorialCondition[] init, TutorialCondition[] end)
        {
            return new TutorialState().Set("description", description).Set("isInteractible", tap)
                .Set("initConditions", init).Set("endConditions", end).Set("actionArrow", new TutorialActionArrow());
        }
    }
}
