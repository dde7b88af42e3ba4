using System.Collections.Generic;
using HeroicDeeds;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Ads;
using WildWestSaga.Audio;
using WildWestSaga.Cards;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.CardsAd;
using WildWestSaga.CardsBoost;
using WildWestSaga.DailyCheckIn;
using WildWestSaga.IAP;
using WildWestSaga.MakeItRainBoost;
using WildWestSaga.PopUp;
using WildWestSaga.PopUpReset;
using WildWestSaga.Profile;
using WildWestSaga.Ranks;
using WildWestSaga.SackBonus;
using WildWestSaga.ScriptManagers;
using WildWestSaga.StarterPack;
using WildWestSaga.SyncPanel;
using WildWestSaga.Tutorial;
using WildWestSaga.Unlockables;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// GameManager's own object, the pop-ups, the shop, cards, profile, ranks, boosters and the
    /// tutorial, and the references GameManager holds to all of them.
    /// </summary>
    public static partial class MainScene
    {
        private static GameManager gameManager;
        /// <summary>
        /// Holds references, keyed by GameManager member name, until WireGameManager creates
        /// GameManager. The compiler never checks these strings.
        /// </summary>
        private static readonly Dictionary<string, object> gameManagerRefs = new Dictionary<string, object>();
        private static PopUpHandler soundPopUp;
        private static IAPCards patents;
        private static TutorialsManager tutorials;
        private static SettingsController settings;
        private static ShopManager shopMan;
        private static CardsManager cardsMan;
        private static CardShowInfoHandler cardInfo;
        private static CardsEarnedManager cardsEarned;
        private static ProfileManager profileMan;
        private static HeroicDeedsManager deedsMan;
        private static IAPManager iapManager;
        private static CanvasGroupWindowHandler shopWindow;

        private static void BuildCore()
        {
            // Passing false keeps it switched off until BuildProfile moves it under the profile
            // window and turns it on, so BuildCore must run first.
            settings = Add<SettingsController>("Settings", canvas, false);

            PopUpManager popUps = Add<PopUpManager>("PopUps", canvas);
            GameObject p = popUps.gameObject;
            // The reset handler sits on the same object as its plain PopUpHandler, and its three
            // progress bars are its children.
            PopUpResetHandler reset = PopUp<PopUpHandler>("ResetPopUp", p).gameObject.AddComponent<PopUpResetHandler>();
            reset.Set("cardsProgress", Add<CardsProgressHandler>("CardsProgress", reset.gameObject))
                .Set("pioneersProgress", Add<ProgressHandler>("PioneersProgress", reset.gameObject))
                .Set("supportersProgress", Add<ProgressHandler>("SupportersProgress", reset.gameObject));
            popUps.Set("popUpHandler", PopUp<PopUpHandler>("PopUp", p))
                .Set("popUpCostHandler", PopUp<PopUpCostHandler>("CostPopUp", p))
                .Set("popUpChangeUsernameHandler", PopUp<PopUpChangeUsernameHandler>("UsernamePopUp", p))
                .Set("popUpVoucherHandler", PopUp<PopUpHandler>("VoucherPopUp", p))
                .Set("popUpMaintenanceHandler", PopUp<PopUpHandler>("MaintenancePopUp", p))
                .Set("popUpCrossPlatformHandler", PopUp<PopUpCrossPlatformHandler>("CrossPlatformPopUp", p))
                .Set("popUpCrossPlatformWarningHandler", PopUp<PopUpHandler>("CrossPlatformWarningPopUp", p))
                .Set("imgBuyPopUp", PopUp<PopUpImageHandler>("ImagePopUp", p))
                .Set("simplePopUp", PopUp<SimplePopUpHandler>("SimplePopUp", p))
                .Set("patentsPackPopUp", PopUp<PopUpPatentsPackHandler>("PatentsPackPopUp", p))
                .Set("resetPopUp", reset);
            // Kept apart from PopUpManager because it goes to GameManager's sound handler in
            // WireGameManager.
            soundPopUp = PopUp<PopUpHandler>("SoundPopUp", p);
        }

        private static void BuildWindows()
        {
            // The cards, shop and ads builders all read shopWindow and shopMan, so BuildWindows
            // must come before them.
            shopWindow = Panel("ShopWindow");
            shopMan = Add<ShopManager>("ShopManager", scripts);
            shopMan.Set("shopWindow", shopWindow);

            // Only the objects are made here. BuildSave gives these buttons their text and
            // listeners.
            GameObject terms = Window("TermsPopUp").gameObject;
            LabelledButton("Accept", terms);
            LabelledButton("Decline", terms);
        }

        private static void BuildCards()
        {
            GameObjectWindowHandler cardsWindow = Window("CardsWindow");
            cardInfo = Window<CardShowInfoHandler>("CardInfoWindow");
            CardPreview infoCard = Card("Card", cardInfo.gameObject);
            cardInfo.Set("window", cardInfo.GetComponent<GameObjectWindowHandler>()).Set("card", infoCard);

            // One slot prefab serves both this showcase and the earned-cards showcase below.
            GameObject slot = Scenes.Build.Prefab("CardSlot");
            slot.AddComponent<CardShowcaseHandler>();
            Face(slot.AddComponent<CardPreview>());
            CardsShowcaseHandler showcase = Add<CardsShowcaseHandler>("Showcase", cardsWindow.gameObject);
            showcase.Set("cardSlotPrefab", slot).Set("showInfoHandler", cardInfo).Set("grids", CardGrids(showcase.gameObject));

            cardsEarned = Window<CardsEarnedManager>("EarnedCardsWindow");
            GameObject[] frames = new GameObject[5];
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i] = Card("Frame" + i, cardsEarned.gameObject).gameObject;
            }
            cardsEarned.Set("CardsFrameGo", frames).Set("frameSprites", SpriteSets(4, 4)).Set("cardInfoHandler", cardInfo);

            cardsMan = Add<CardsManager>("CardsManager", scripts);
            cardsMan.Set("window", cardsWindow)
                .Set("tabMan", CardTabs(cardsMan, showcase))
                .Set("showcaseHandler", showcase)
                .Set("cardsEarnedMan", cardsEarned);
            // Set only now because cardInfo is built before cardsMan exists, and the two refer to
            // each other.
            cardInfo.Set("cardsMan", cardsMan);

            EarnedCardsShowcaseManager earnedShowcase = Window<EarnedCardsShowcaseManager>("ShowcaseWindow");
            earnedShowcase.Set("window", earnedShowcase.GetComponent<GameObjectWindowHandler>())
                .Set("cardSlotPrefab", slot)
                .Set("cardsMan", cardsMan)
                .Set("showInfoHandler", cardInfo);
            GmRef("earnedCardsShowcaseMan", earnedShowcase);

            // The free card pack window and its button.
            CardsBoostWindowManager boostWindow = Window<CardsBoostWindowManager>("CardsBoostWindow");
            // Pack i gets (PackTypes)i and the i-th chance list. The five names below must
            // therefore follow the enum's order, and there must be at least as many lists as
            // packs.
            CardsBoostPackHandler[] packs = new CardsBoostPackHandler[5];
            IntegerList[] packChances = Chances("PackChancesBasic", "PackChancesSilver", "PackChancesGold", "PackChancesPlatinum", "PackChancesLegendary");
            for (int i = 0; i < packs.Length; i++)
            {
                packs[i] = Add<CardsBoostPackHandler>("Pack" + i, boostWindow.gameObject);
                Add<CardsBoostChancesHandler>("Chances", packs[i].gameObject);
                packs[i].Set("packType", (PackTypes)i)
                    .Set("buyHandler", Add<CardsBoostBuyButtonHandler>("Buy", packs[i].gameObject))
                    .Set("names", Scenes.Build.Asset<NameList>("PackNames"))
                    .Set("chances", packChances[i]);
            }
            boostWindow.Set("packHandlers", packs)
                .Set("costs", Scenes.Build.Asset<IntegerList>("BoostCosts"))
                .Set("RarerCardsCosts", Scenes.Build.Asset<IntegerList>("RarerCardsCosts"))
                .Set("shopWindow", shopWindow)
                .Set("cardsEarnedMan", cardsEarned)
                .Set("buyHandler", Add<BoosterBuyHandler>("BoosterBuy", boostWindow.gameObject))
                .Set("boostsTitles", Scenes.Build.Asset<NameList>("PackNames"))
                .Set("boostsDescriptions", Scenes.Build.Asset<NameList>("PackNames"))
                .Set("boostsSprites", Sprites(3))
                .Set("keepMoreCardsData", Item("KeepMoreFreeCards", 50))
                .Set("showMoreCardsData", Item("ShowMoreFreeCards", 50))
                .Set("getRarerCardsData", Item("GetRarerFreeCards", 50));
            CardBoostButtonHandler boostButton = Add<CardBoostButtonHandler>("CardsBoostButton", canvas);
            boostButton.gameObject.AddComponent<Button>().onClick.AddListener(boostWindow.GetComponent<GameObjectWindowHandler>().Show);
            // 240 minutes is four hours, the same span as the ad button's hoursInterval of 4
            // below.
            boostButton.Set("minutesForReclaim", 240);

            // Cards from watched ads.
            CardsAdManager adCards = Window<CardsAdManager>("CardsAdWindow");
            CardsAdShowCards adShow = Window<CardsAdShowCards>("CardsAdShowCards", adCards.gameObject);
            // Listeners run in the order added, so the card display hides before its outer ad
            // window.
            Button closeCards = LabelledButton("CloseButton", adShow.gameObject);
            closeCards.onClick.AddListener(adShow.Hide);
            closeCards.onClick.AddListener(adCards.GetComponent<GameObjectWindowHandler>().Hide);
            adShow.Set("closeGo", closeCards.gameObject).Set("cardsPreview", new[] { Card("Card0", adShow.gameObject), Card("Card1", adShow.gameObject), Card("Card2", adShow.gameObject) })
                .Set("cardsMan", cardsMan)
                .Set("cardInfoWindow", cardInfo);
            adCards.Set("window", adCards.GetComponent<GameObjectWindowHandler>())
                .Set("shopWindow", shopWindow)
                .Set("shopMan", shopMan)
                .Set("showAdPopUp", Window<CardsAdShowAdPopUp>("CardsAdShowAdPopUp", adCards.gameObject))
                .Set("claimInfoPopUp", Window<CardsAdClaimPopUp>("CardsAdClaimPopUp", adCards.gameObject))
                .Set("showCardsPopUp", adShow)
                .Set("cardChances", Chances("AdCardChances0", "AdCardChances1", "AdCardChances2"))
                .Set("extraCardBonus", Add<CardsAdBonusHandler>("ExtraCard", adCards.gameObject).Set("itemData", Item("PaysBetter", 40)))
                .Set("increaseChancesBonus", Add<CardsAdBonusHandler>("IncreaseChances", adCards.gameObject).Set("itemData", Item("IncreaseAdChances", 49)))
                .Set("imgBuyPopUp", PopUp<PopUpImageHandler>("CardsAdBuyPopUp", adCards.gameObject))
                .Set("goldCost", (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)20);
            CardsAdButtonHandler adButton = Add<CardsAdButtonHandler>("CardsAdButton", canvas);
            Button adCardsButton = adButton.gameObject.AddComponent<Button>();
            // The button opens through CardsAdManager.Show, not straight through the window
            // handler.
            adCardsButton.onClick.AddListener(adCards.Show);
            adButton.Set("cardsAdManager", adCards).Set("hoursInterval", 4).Set("maxClaims", 3).Set("adCardsBtn", adCardsButton);

            GmRef("cardsBoostWindow", boostWindow);
            GmRef("cardsBoostBtnHandler", boostButton);
            GmRef("cardsAdBtnHandler", adButton);
            GmRef("cardAdMan", adCards);
        }

        /// <summary>
        /// A card face with the widgets CardPreview sets.
        /// </summary>
        private static CardPreview Card(string name, GameObject parent)
        {
            return Face(Add<CardPreview>(name, parent));
        }

        /// <summary>
        /// Also used on the bare slot prefab's component, which has no name of its own. The three
        /// Gain arrays run in parallel and each holds three entries.
        /// </summary>
        private static CardPreview Face(CardPreview card)
        {
            card.Set("CardDim", Scenes.Build.Object("Dim", card.gameObject, false))
                .Set("BacksOfCards", Textures(5))
                .Set("FrontsOfCards", Sprites(4))
                .Set("BusinessesIcon", Sprites(AllBusinesses + 1))
                .Set("AreaHighlights", Objects("Area", card.gameObject, Businesses))
                .Set("GainGO", Objects("Gain", card.gameObject, 3))
                .Set("GainBusiness", new[] { Add<Image>("GainBusiness0", card.gameObject), Add<Image>("GainBusiness1", card.gameObject), Add<Image>("GainBusiness2", card.gameObject) })
                .Set("Gain", new[] { Add<Text>("GainText0", card.gameObject), Add<Text>("GainText1", card.gameObject), Add<Text>("GainText2", card.gameObject) });
            return card;
        }

        /// <summary>
        /// Names run from name0 to name(count - 1), for example Area0 and Area1. A count of 0 gives
        /// an empty array.
        /// </summary>
        private static GameObject[] Objects(string name, GameObject parent, int count)
        {
            GameObject[] objects = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                objects[i] = Scenes.Build.Object(name + i, parent);
            }
            return objects;
        }

        /// <summary>
        /// Loads Texture0 to Texture(count - 1). Resources.Load returns null for a missing asset,
        /// so that slot stays null.
        /// </summary>
        private static TexturesArray Textures(int count)
        {
            TexturesArray array = ScriptableObject.CreateInstance<TexturesArray>();
            array.Textures = new Texture[count];
            for (int i = 0; i < count; i++)
            {
                array.Textures[i] = Resources.Load<Texture2D>("Texture" + i);
            }
            return array;
        }

        /// <summary>
        /// Every text field repeats the id, and cost is gold as digits, for example 50 gives "50".
        /// The type is always Booster, so callers that want another type overwrite it.
        /// </summary>
        private static ShopItemData Item(string id, int gold)
        {
            return new ShopItemData { id = id, title = id, description = id, DescriptionExtended = id, cost = gold.ToString(), gold = gold, type = IAPManager.ItemType.Booster };
        }

        private static void BuildShop()
        {
            GameObject cell = Scenes.Build.Prefab("ShopCell");
            Cell(cell.AddComponent<IAPCell>());
            GameObject patent = Scenes.Build.Prefab("PatentCell");
            // The patent tile uses the same Cell setup, so it also gets panel sprites and a buy
            // button.
            Cell(patent.AddComponent<IAPPatent>());
            patent.AddComponent<PatentTileName>();

            patents = Add<IAPCards>("Patents", shopWindow.gameObject);
            patents.PatentsShop = Scenes.Build.Asset<ShopItemList>("PatentsShop");
            patents.PatentsPackShop = Scenes.Build.Asset<ShopItemList>("CardPacks");
            patents.Set("patentsThumbs", Sprites(379))
                .Set("PatentItem", patent)
                .Set("shopManager", shopMan)
                .Set("showInfoHandler", cardInfo)
                .Set("cardsPackChances", Chances("PackChancesBasic", "PackChancesSilver", "PackChancesGold", "PackChancesPlatinum", "PackChancesLegendary"))
                .Set("patentBuyPopUp", PatentPopUp());

            iapManager = Add<IAPManager>("IAP", shopWindow.gameObject);
            iapManager.Set("shopManager", shopMan)
                .Set("iapCards", patents)
                .Set("shopItems", Scenes.Build.Asset<ShopItemList>("ShopItems"))
                .Set("itemPrefab", cell);

            // Added to the shared scripts object itself, not to a child of its own.
            StarterPackManager starterPack = scripts.AddComponent<StarterPackManager>();
            // A gold pack the store sells, at an offer price.
            ShopItemData offer = Item("gold_550", 550);
            // These overwrite what Item set: Booster becomes Gold, and the cost "550" becomes a
            // shown price. The id and the 550 gold stay, and DescriptionExtended stays "gold_550".
            offer.title = offer.description = "Starter Pack";
            offer.type = IAPManager.ItemType.Gold;
            offer.cost = "$1.99";
            starterPack.Set("iapManager", iapManager)
                .Set("offerCell", Cell(Add<IAPCell>("StarterPackOffer", canvas, false)))
                .Set("offerItem", offer)
                .Set("minutesBeforeOffer", 10f)
                .Set("offerHours", 48);

            // Boosters: Make It Rain buttons, the piano, the ads panel, the loot sack.
            MakeItRainBoosterManager rain = Add<MakeItRainBoosterManager>("MakeItRain", canvas);
            // Both items share the id MakeItRain, so only their index tells them apart. Their
            // AdditionalValue is 4 and 24.
            ShopItemData[] rainItems = { Item("MakeItRain", 20), Item("MakeItRain", 90) };
            rainItems[0].AdditionalValue = 4;
            rainItems[1].AdditionalValue = 24;
            rainItems[0].DescriptionExtended = rainItems[1].DescriptionExtended = "Collect {x} right now.";
            // One handler per item, paired by index.
            MakeItRainBoosterHandler[] rainButtons = new MakeItRainBoosterHandler[rainItems.Length];
            for (int i = 0; i < rainButtons.Length; i++)
            {
                rainButtons[i] = Add<MakeItRainBoosterHandler>("MakeItRain" + i, rain.gameObject);
                rainButtons[i].Set("manager", rain).Set("shopItemData", rainItems[i]);
            }
            rain.Set("shopWindow", shopWindow).Set("makeItRainBoosters", rainItems).Set("makeItRainBoosterHandlers", rainButtons);

            ProfitBoosterHandler piano = Add<ProfitBoosterHandler>("Piano", canvas);
            piano.gameObject.AddComponent<Animator>();
            // 120 seconds is a two-minute booster against a 30-minute cooldown.
            piano.Set("cooldownMinutesDuration", 30).Set("boosterDurationInSeconds", 120).Set("boosterMultiplier", 2).Set("secondsEarnedWithClick", 5);

            AdsPanelHandler ads = Add<AdsPanelHandler>("AdsPanel", canvas);
            GameObjectWindowHandler adsPopUp = Window("AdsPopUp", ads.gameObject);
            // If componentsRefs is a struct, Get hands back a boxed copy, and the edit lands only
            // on that copy. Writing it back makes the change stick.
            object adsRefs = ads.Get<object>("componentsRefs");
            adsRefs.Set("AdsPopUpWindow", adsPopUp);
            ads.Set("componentsRefs", adsRefs);
            Widgets(ads, "componentsRefs");
            // Find returns null for a missing child name, and GetComponent would then throw.
            ads.transform.Find("WatchBtn").GetComponent<Button>().onClick.AddListener(ads.ShowAd);
            ads.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(ads.BuyBonus);
            ads.transform.Find("FreeBtn").GetComponent<Button>().onClick.AddListener(ads.GetFreeBonus);
            ads.transform.Find("ShowPopUpBtn").GetComponent<Button>().onClick.AddListener(ads.ShowPopUp);
            ads.Set("shopWindow", shopWindow).Set("goldCost", (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)10)
                .Set("adBonus", (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)2).Set("girl_idle_frequency", new Vector2(5f, 15f));

            SackBonusHandler sack = Add<SackBonusHandler>("Sack", canvas);
            Add<Button>("SackButton", sack.gameObject).onClick.AddListener(sack.ActivateBonus);
            // Find works here because Add just named a child of sack SackButton.
            sack.Set("sackGo", sack.transform.Find("SackButton").gameObject)
                .Set("duration", 10).Set("minFreq", 60).Set("maxFreq", 180)
                .Set("boostBonusDuration", new[] { 60, 300 }).Set("boostBonusMultiplier", 5)
                .Set("goldBonusAmount", new[] { 1, 5 }).Set("profitsDivisor", new[] { 100, 20 }).Set("goldCost", 5);

            GmRef("makeItRainBoosterManager", rain);
            GmRef("profitBooster", piano);
            GmRef("adsHandler", ads);
            GmRef("sackBonusHandler", sack);
            GmRef("iapManager", iapManager);
            GmRef("starterPackMan", starterPack);
        }

        /// <summary>
        /// A shop tile: its panel image is the buy button.
        /// </summary>
        private static IAPCell Cell(IAPCell cell)
        {
            // The returned cell lets callers chain, as the starter pack offer does.
            cell.Set("panelBackgrounds", Sprites(4));
            // The Panel image must already be assigned on the cell, or Get yields nothing to put
            // the Button on.
            cell.Get<Image>("Panel").gameObject.AddComponent<Button>();
            return cell;
        }

        private static PopUpPatentHandler PatentPopUp()
        {
            // This uses cardsMan and cardInfo, so BuildShop must run after BuildCards.
            PopUpPatentHandler popUp = PopUp<PopUpPatentHandler>("PatentPopUp", canvas);
            popUp.Set("card", Card("Card", popUp.gameObject)).Set("cardsMan", cardsMan).Set("cardShowInfo", cardInfo);
            return popUp;
        }

        private static void BuildProfile()
        {
            GameObjectWindowHandler profileWindow = Window("ProfileWindow");
            // With false the settings keep their local layout under the new parent. They are only
            // turned on once they are in place.
            settings.transform.SetParent(profileWindow.transform, false);
            settings.gameObject.SetActive(true);
            StatisticsController statistics = Add<StatisticsController>("Statistics", profileWindow.gameObject);
            // Both counters start at "0" until the statistics fill them.
            statistics.Get<Text>("totalResetsText").text = "0";
            statistics.Get<Text>("totalResetsTextBack").text = "0";
            NewsController news = Add<NewsController>("News", profileWindow.gameObject);
            GameObject newsItem = Scenes.Build.Prefab("NewsItem");
            newsItem.AddComponent<NewsHandler>();
            news.Set("newsPrefab", newsItem);
            ParentController parent = Add<ParentController>("Family", profileWindow.gameObject);
            parent.Set("copiedToClipboard", Add<CheckIcon>("Copied", parent.gameObject)).Set("checkIcon", Add<CheckIcon>("Check", parent.gameObject)).Set("eraseParentCost", 200);
            HelpController help = Add<HelpController>("Help", profileWindow.gameObject);
            GameObjectsArray pages = ScriptableObject.CreateInstance<GameObjectsArray>();
            pages.Prefabs = new GameObject[] { Scenes.Build.Prefab("HelpPage") };
            pages.Prefabs[0].AddComponent<HelpPageController>();
            help.Set("helpPages", pages);
            profileMan = Add<ProfileManager>("ProfileManager", scripts);
            profileMan.Set("window", profileWindow)
                .Set("prestige", settings)
                .Set("statistics", statistics)
                .Set("news", news)
                .Set("parentCon", parent)
                .Set("helpCon", help)
                .Set("tabMan", Tabs("ProfileTabs", profileWindow.gameObject, settings.gameObject, statistics.gameObject, news.gameObject, parent.gameObject, Scenes.Build.Object("TrophiesTab", profileWindow.gameObject), help.gameObject));
            // In both pairs index 0 is On and index 1 is Off.
            settings.Set("notificationsBtnStates", new[] { Resources.Load<Sprite>("On"), Resources.Load<Sprite>("Off") })
                .Set("fullscreenBtnStates", new[] { Resources.Load<Sprite>("On"), Resources.Load<Sprite>("Off") });

            ScoreHandler score = Add<ScoreHandler>("Score", scripts);
            score.Set("profileManager", profileMan);
            RanksManager ranks = Window<RanksManager>("RanksWindow");
            GameObject row = Scenes.Build.Prefab("RankRow");
            row.AddComponent<RankRowHandler>();
            ranks.Set("window", ranks.GetComponent<GameObjectWindowHandler>())
                .Set("scoreHandler", score)
                .Set("rankPrefab", row)
                .Set("selectedCategoryTab", Add<RanksCategoryHandler>("ScoreTab", ranks.gameObject));

            GameObjectWindowHandler deedsWindow = Window("HeroicDeedsWindow");
            GameObject stage = Scenes.Build.Prefab("Stage");
            stage.AddComponent<StageController>();
            // 38 handlers and 38 icons below must stay equal in number.
            HeroicDeedHandler[] deeds = new HeroicDeedHandler[38];
            for (int i = 0; i < deeds.Length; i++)
            {
                deeds[i] = Add<HeroicDeedHandler>("Deed" + i, deedsWindow.gameObject);
                deeds[i].Set("stagePrefab", stage);
                // The method group binds to this handler when AddListener runs, so the loop index
                // is not captured.
                deeds[i].Get<Button>("claimBtn").onClick.AddListener(deeds[i].Claim);
            }
            HeroicDeedsIcons deedIcons = ScriptableObject.CreateInstance<HeroicDeedsIcons>();
            deedIcons.DeedsIcons = Sprites(38).Sprites;
            deedsMan = Add<HeroicDeedsManager>("HeroicDeedsManager", scripts);
            deedsMan.Set("window", deedsWindow).Set("deedsHandlers", deeds).Set("shopMan", shopMan).Set("deedsIcons", deedIcons);
            deedsMan.Get<Button>("showOnlyClaimableBtn").onClick.AddListener(deedsMan.ShowClaimable);

            DailyRewardsWindowHandler daily = Window<DailyRewardsWindowHandler>("DailyRewardsWindow");
            // One frame per day. Names are 1-based: i = 0 gives Day1.
            DailyRewardFrameHandler[] days = new DailyRewardFrameHandler[DailyCheckInReward.MAX_CONSECUTIVE_DAYS];
            for (int i = 0; i < days.Length; i++)
            {
                days[i] = Add<DailyRewardFrameHandler>("Day" + (i + 1), daily.gameObject);
                Widgets(days[i], "compRefs");
            }
            daily.Set("windowHandler", daily.GetComponent<GameObjectWindowHandler>())
                .Set("frames", days)
                .Set("icons", Sprites(15))
                .Set("iconsCards", Sprites(15))
                .Set("borderSprites", Sprites(2))
                .Set("patentLevelSprites", Sprites(9))
                .Set("dailyStreakSprites", Sprites(4))
                .Set("dailyRewards", Scenes.Build.Asset<DailyCheckInRewardList>("DailyRewards"))
                .Set("dailyStreak", Scenes.Build.Asset<DailyRewardsDailyStreakList>("DailyStreaks"));
            daily.Get<Button>("collectBtn").onClick.AddListener(daily.RequestReward);

            OfflineProfitHandler offline = Window<OfflineProfitHandler>("OfflineProfitWindow");
            offline.Set("window", offline.GetComponent<GameObjectWindowHandler>());

            SyncPanelManager sync = Window<SyncPanelManager>("SyncPanel");

            // The gallery of every level bonus, opened from the statistics; row 10 of its tiles
            // (the bonuses shared by every business) takes the sprite after the businesses'.
            UnlocksGalleryManager gallery = Window<UnlocksGalleryManager>("UnlocksWindow");
            GameObject tile = Scenes.Build.Prefab("GalleryTile");
            tile.AddComponent<GalleryCollectorLevelBonusHandler>();
            gallery.Set("prefab", tile).Set("frames", Sprites(2).Sprites).Set("collectorSprites", Sprites(AllBusinesses + 1));
            // The button is a child of the statistics tab and opens the gallery.
            Add<Button>("UnlocksButton", statistics.gameObject).onClick.AddListener(gallery.GetComponent<GameObjectWindowHandler>().Show);

            GmRef("settingsCon", settings);
            GmRef("scoreHandler", score);
            GmRef("ranksMan", ranks);
            GmRef("dailyRewardsWindowHandler", daily);
            GmRef("dailyLogInHandler", Add<DailyLogInHandler>("DailyLogIn", canvas));
            GmRef("offlineProfitHandler", offline);
            GmRef("syncPanel", sync);
            GmRef("unlocksGallery", gallery);
        }

        private static void BuildTutorial()
        {
            tutorials = Add<TutorialsManager>("Tutorials", scripts);
            // tutorials must be assigned first, because the overlay's Skip button binds to its
            // method.
            tutorials.TutOverlay = Overlay();
            // No tutorials are registered. The list is empty, not null.
            tutorials.Set("tutorials", new TutorialCollection[0]);
            GmRef("tutsMan", tutorials);
        }

        /// <summary>
        /// The tutorial overlay with the children it looks up by name.
        /// </summary>
        private static Belritia.Tutorial.Overlay Overlay()
        {
            // The root starts switched off, and so does the Arrow below.
            GameObject root = Scenes.Build.Object("TutorialOverlay", canvas, false);
            GameObject circle = Scenes.Build.Object("Circle", Scenes.Build.Object("Container", root));
            circle.AddComponent<Image>();
            foreach (string side in new[] { "Top", "Left", "Right", "Bottom" })
            {
                Add<Image>(side, circle);
            }
            Scenes.Build.Object("Arrow", Scenes.Build.Object("ClickTarget", root), false);
            GameObject frame = Scenes.Build.Object("TutorFrame", root);
            Scenes.Build.Object("Tutor", frame);
            GameObject bubble = Add<VerticalLayoutGroup>("BubbleBg", Scenes.Build.Object("BubbleFrame", frame)).gameObject;
            Add<Text>("Text", bubble);
            LabelledButton("Skip", frame).onClick.AddListener(tutorials.ShowTutorialSkipOptionPopUp);
            root.AddComponent<CanvasGroup>();
            Belritia.Tutorial.Overlay overlay = root.AddComponent<Belritia.Tutorial.Overlay>();
            // Index 0 is the circle sprite and index 1 the square one.
            overlay.Set("images", new[] { Resources.Load<Sprite>("Circle"), Resources.Load<Sprite>("Square") });
            return overlay;
        }

        /// <summary>
        /// A reference GameManager gets once its object exists.
        /// </summary>
        private static void GmRef(string field, object value)
        {
            // The indexer replaces an earlier value for the same field instead of throwing on a
            // duplicate.
            gameManagerRefs[field] = value;
        }

        /// <summary>
        /// GameManager's object comes last, so that it wakes and starts after the managers (the
        /// businesses' own Start sets the first business to level 1 before the save is loaded).
        /// </summary>
        private static void WireGameManager()
        {
            // shopMan exists only once BuildWindows has run, so this link is made here.
            moneyHandler.Set("shopManager", shopMan);
            CursorHandler cursor = scripts.AddComponent<CursorHandler>();
            GameObject particle = Scenes.Build.Prefab("MoneyParticle");
            particle.AddComponent<ParticleSystem>();
            cursor.Set("canvas", canvas.GetComponent<Canvas>()).Set("cursorAnimation", Scenes.Build.Prefab("CursorAnimation"));
            cursor.Get<ParticleMoneyPool>("particleMoney").Set("buyParticle", particle);
            GameObject overlays = Scenes.Build.Object("LoadingOverlays", canvas);
            // Every builder that fills these statics must already have run, or the array holds
            // nulls.
            GmRef("managers", new ManagerBase[] { businessesMan, pioneersMan, upgradesMan, shopMan, outlawsMan, profileMan, cardsMan, deedsMan });
            GmRef("moneyHandler", moneyHandler);
            GmRef("ezUpgraderHandler", Add<EZUpgradeHandler>("EZUpgrader", canvas).Set("money", moneyHandler).Set("upgradeManagerRef", cashTab));
            GmRef("loadingOverlayNetwork", Add<Belritia.Tools.LoadingOverlay>("NetworkOverlay", overlays));
            GmRef("loadingOverlayAds", Add<Belritia.Tools.LoadingOverlay>("AdsOverlay", overlays));
            GmRef("levelUpSets", levelUpSets);
            GmRef("backgroundHandler", Add<Image>("Background", canvas).gameObject.AddComponent<BackgroundHandler>());
            GmRef("imageDownloader", Add<Belritia.ImageDownloader.ImageDownloader>("ImageDownloader", scripts));
            GmRef("analytics", Add<WildWestSaga.Analytics.AnalyticsController>("Analytics", scripts));
            GmRef("cardsPackChances", Chances("PackChancesBasic", "PackChancesSilver", "PackChancesGold", "PackChancesPlatinum", "PackChancesLegendary"));
            GmRef("cardPacks", Scenes.Build.Asset<ShopItemList>("CardPacks"));
            // The blocker window and UpdateWindow are created here, so BuildSave must come after
            // this method.
            GmRef("movieRaycastBlocker", Window("MovieBlocker"));
            UpdateWindowHandler update = Window<UpdateWindowHandler>("UpdateWindow");
            update.Set("window", update.GetComponent<GameObjectWindowHandler>());
            GmRef("updatePopUpWindow", update.GetComponent<GameObjectWindowHandler>());
            // The terms pop-up is the object BuildWindows made.
            GmRef("popUpTermsGo", canvas.transform.Find("TermsPopUp").gameObject);
            // This is read before the dictionary is cleared below. The indexer throws
            // KeyNotFoundException if analytics was never added.
            shopMan.Set("analytics", gameManagerRefs["analytics"]);
            pioneersMan.Set("analytics", gameManagerRefs["analytics"]);
            if (DeepLinksHandler.Instance == null)
            {
                // Started without the Logo scene (as the tests do): the link handler it keeps.
                Add<DeepLinksHandler>("DeepLinksHandler", null);
            }

            // A null parent makes it a root object.
            gameManager = Add<GameManager>("GameManager", null);
            foreach (KeyValuePair<string, object> reference in gameManagerRefs)
            {
                gameManager.Set(reference.Key, reference.Value);
            }
            // Cleared so that a later build does not pass these objects to a new GameManager.
            gameManagerRefs.Clear();
            gameManager.Get<GameManagerSoundHandler>("soundHandler").Set("settingsCon", settings).Set("initialSoundSettingPopUp", soundPopUp);
            // These back-references can only be set once GameManager exists.
            patents.Set("gm", gameManager);
            tutorials.Set("gameMan", gameManager);
            MusicControl music = Add<MusicControl>("Music", gameManager.gameObject);
            // Both worlds get the same clip names. For example, verse1W2 gets {"verse1"} and
            // chorusPianoW2 gets {"chorusPiano"}: 4 sections × 2 worlds × 2 = 16 fields.
            foreach (string section in new[] { "verse1", "verse2", "chorus", "middle8" })
            {
                foreach (string world in new[] { "", "W2" })
                {
                    music.Set(section + world, new[] { section });
                    music.Set(section + "Piano" + world, new[] { section + "Piano" });
                }
            }
            music.Set("closePianoStingers", new[] { Resources.Load<AudioClip>("Sting") });
            gameManager.gameObject.AddComponent<AudioHandler>().Set("musicControl", music);
            // Its music sources are read from the MusicControl just added, so that component must
            // come first.
            Add<AudioController>("Audio", gameManager.gameObject)
                .Set("settingsCon", settings)
                .Set("musicSources", new[] { music.BaseSource, music.PianoSource })
                .Set("audioSources", new[] { Add<AudioSource>("Sfx", gameManager.gameObject) });
        }
    }
}
