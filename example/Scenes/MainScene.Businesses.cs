using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Audio;
using WildWestSaga.Businesses;
using WildWestSaga.Map;
using WildWestSaga.Outlaws;
using WildWestSaga.Pioneers;
using WildWestSaga.ScriptManagers;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.TypesManager;
using WildWestSaga.Upgrades.UpgradesHandler;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// The play field: ten business rows, the cash counter, the level-up set button and the bonus
    /// belt; and the managers of businesses, outlaws, upgrades and pioneers with their windows.
    /// </summary>
    public static partial class MainScene
    {
        private const int Businesses = 10;
        /// <summary>
        /// Ten rows are on the field, but icons and stats frames cover all twenty business ids.
        /// </summary>
        private const int AllBusinesses = 20;

        private static BusinessesManager businessesMan;
        private static OutlawsManager outlawsMan;
        private static UpgradesManager upgradesMan;
        private static PioneersManager pioneersMan;
        private static LevelUpSetsHandler levelUpSets;
        private static MoneyHandler moneyHandler;
        private static CashUpgradesTabManager cashTab;
        private static NameList businessNames;

        private static void BuildBusinesses()
        {
            businessNames = Scenes.Build.Asset<NameList>("BusinessNames");
            ColorArray colors = Scenes.Build.Asset<ColorArray>("SliderColors");

            BusinessHandler[] rows = new BusinessHandler[Businesses];
            for (int i = 0; i < Businesses; i++)
            {
                rows[i] = Add<BusinessHandler>("Business" + i, canvas);
                rows[i].gameObject.AddComponent<AudioSource>();
                rows[i].Set("shootAudio", Audio("ShootAudio", rows[i].gameObject));
                Widgets(rows[i], "componentsRefs");
                // The locked, ready-to-unlock and unlocked panels hold their own texts, so a
                // hidden panel hides them; the level-up button holds its labels.
                Nest(rows[i], "CollectorLockedGO", "LockedName", "LockedPrice");
                Nest(rows[i], "CollectorReadyToUnlockGO", "ToUnlockName", "ToUnlockPrice");
                // The button's labels go in before the button itself moves. Nest finds parts only
                // among the row's direct children, so once LevelUpBtn moves under CollectorGO it
                // can no longer be found from the row.
                Nest(rows[i], "LevelUpBtn", "LevelsSetText", "LevelsCostText", "CostSuffixText");
                Nest(rows[i], "CollectorGO", "LevelUpBtn", "TimeText", "LevelsCountText", "ProfitText", "ProfitTextSeperator", "ProfitTextPerSec");
                // This path exists only after the nesting above. Unity destroys the object at the
                // end of the frame, not at once.
                Object.Destroy(rows[i].transform.Find("CollectorGO/LevelUpBtn/Text").gameObject);
                rows[i].transform.Find("CollectorGO/LevelUpBtn").GetComponent<Button>().onClick.AddListener(rows[i].UpgradeClicked);
                rows[i].GetComponentInChildren<ClickyHandler>().gameObject.AddComponent<Animator>();
                SliderHandler slider = rows[i].GetComponentInChildren<SliderHandler>();
                slider.Set("colors", colors).Set("strips", new Image[] { Add<Image>("Strip", slider.gameObject) });
            }

            // One icon prefab per business, as the art would be.
            GameObjectsArray icons = ScriptableObject.CreateInstance<GameObjectsArray>();
            // Twenty icon prefabs are made, one per business id, though only ten rows exist.
            icons.Prefabs = new GameObject[AllBusinesses];
            for (int i = 0; i < AllBusinesses; i++)
            {
                icons.Prefabs[i] = Scenes.Build.Prefab("BusinessIcon" + i);
                icons.Prefabs[i].AddComponent<Animator>();
            }

            levelUpSets = Add<LevelUpSetsHandler>("LevelUpSets", canvas);
            levelUpSets.Set("sprites", Sprites(5));

            CollectorLevelBonusBeltHandler belt = Add<CollectorLevelBonusBeltHandler>("Belt", canvas);
            // There is one bullet per field row.
            belt.bullets = new CollectBonusBullet[Businesses];
            for (int i = 0; i < Businesses; i++)
            {
                belt.bullets[i] = Add<CollectBonusBullet>("Bullet" + i, belt.gameObject);
                belt.bullets[i].gameObject.AddComponent<Animator>();
            }

            BusinessLevelUpAnimHandler bonusAnim = Add<BusinessLevelUpAnimHandler>("BonusAnimation", canvas, false);
            bonusAnim.Set("businessIcons", Sprites(AllBusinesses + 1))
                .Set("ricochets", new RandomAudio[] { Audio("Ricochet0", bonusAnim.gameObject), Audio("Ricochet1", bonusAnim.gameObject), Audio("Ricochet2", bonusAnim.gameObject) });

            WildWestSaga.PopUp.PopUpBusinessLevelsHandler levelsPopUp = Window<WildWestSaga.PopUp.PopUpBusinessLevelsHandler>("BusinessLevelsPopUp", canvas);
            Image[] levelsIcons = new Image[Businesses];
            for (int i = 0; i < Businesses; i++)
            {
                levelsIcons[i] = Add<Image>("Icon" + i, levelsPopUp.gameObject);
            }
            levelsPopUp.Set("businessNames", businessNames).Set("businessSprites", Sprites(AllBusinesses + 1)).Set("allBusinessesImgs", levelsIcons);
            WildWestSaga.PopUp.PopUpBusinessLevelsBeltHandler beltPopUp = Window<WildWestSaga.PopUp.PopUpBusinessLevelsBeltHandler>("BeltLevelsPopUp", canvas);
            BusinessSlotBeltHandler[] slots = new BusinessSlotBeltHandler[Businesses];
            for (int i = 0; i < Businesses; i++)
            {
                slots[i] = Add<BusinessSlotBeltHandler>("Slot" + i, beltPopUp.gameObject);
            }
            beltPopUp.Set("businessNames", businessNames).Set("businessSprites", Sprites(AllBusinesses + 1)).Set("allBusinessSlots", slots);

            businessesMan = Add<BusinessesManager>("BusinessesManager", scripts);
            businessesMan.beltHandler = belt;
            businessesMan.businessesValues = Scenes.Build.Asset<AllBusinessesBaseValues>("BusinessValues");
            businessesMan.Set("businessNamesList", businessNames)
                .Set("areaCostMultipliers", Scenes.Build.Asset<LongList>("AreaCostMultipliers"))
                .Set("levelUpSetsHandlerRef", levelUpSets)
                .Set("allAreaBusinesses", Scenes.Build.Asset<AllAreaBusinesses>("AreaBusinesses"))
                .Set("businessIcons", icons)
                .Set("unlocks", Scenes.Build.Asset<AllAreasBusinessesUnlocks>("BusinessUnlocks"))
                .Set("popUpLevelBonuses", levelsPopUp)
                .Set("popUpLevelBeltBonuses", beltPopUp)
                .Set("levelBonusesList", Scenes.Build.Asset<CollectorLevelBonuses>("MassLevelBonuses"))
                .Set("businesses", rows)
                .Set("bonusAnimHandler", bonusAnim);

            // The stats window: one frame per business id, the active area's first.
            WildWestSaga.businessStats.BusinessStatsHandler stats = Window<WildWestSaga.businessStats.BusinessStatsHandler>("BusinessStatsWindow");
            WildWestSaga.businessStats.BusinessStatsFrame[] frames = new WildWestSaga.businessStats.BusinessStatsFrame[AllBusinesses];
            for (int i = 0; i < AllBusinesses; i++)
            {
                frames[i] = Add<WildWestSaga.businessStats.BusinessStatsFrame>("Stats" + i, stats.gameObject);
            }
            stats.Set("frames", frames).Set("businessNames", businessNames).Set("businessSprites", Sprites(AllBusinesses)).Set("colsMan", businessesMan);

            WildWestSaga.CashMachine.CashMachine cash = Add<WildWestSaga.CashMachine.CashMachine>("CashMachine", canvas);
            // Each digit strip starts at 0, local Y 50 (NumberLine rolls digit d to 50 + 100 d).
            cash.ints = new WildWestSaga.CashMachine.NumberLine[3];
            for (int i = 0; i < 3; i++)
            {
                cash.ints[i] = Add<WildWestSaga.CashMachine.NumberLine>("Int" + i, cash.gameObject);
                cash.ints[i].transform.localPosition = new Vector3(0f, 50f, 0f);
            }
            cash.decs = new WildWestSaga.CashMachine.NumberLine[2];
            for (int i = 0; i < 2; i++)
            {
                cash.decs[i] = Add<WildWestSaga.CashMachine.NumberLine>("Dec" + i, cash.gameObject);
                cash.decs[i].transform.localPosition = new Vector3(0f, 50f, 0f);
            }
            cash.suffix = Add<WildWestSaga.CashMachine.SuffixLabel>("Suffix", cash.gameObject);
            moneyHandler = Add<MoneyHandler>("MoneyHandler", scripts);
            // "cashMashine" is the field's name as spelled.
            moneyHandler.Set("cashMashine", cash).Set("collectorsManager", businessesMan);
        }

        private static void Nest(Component row, string panel, params string[] parts)
        {
            foreach (string part in parts)
            {
                // Find with a bare name looks only at direct children, and a missing part or panel
                // throws. Passing false keeps the part's local position rather than its world
                // position.
                row.transform.Find(part).SetParent(row.transform.Find(panel), false);
            }
        }

        private static RandomAudio Audio(string name, GameObject parent)
        {
            // The source sits on a child named after the clip, and the clip is loaded from
            // Resources by that same name. Resources.Load returns null when no such clip exists.
            RandomAudio audio = Add<AudioSource>(name, parent).gameObject.AddComponent<RandomAudio>();
            audio.Set("audios", new AudioClip[] { Resources.Load<AudioClip>(name) });
            return audio;
        }

        private static void BuildManagers()
        {
            // Outlaws: 32 posters, slot 10 unused.
            GameObjectWindowHandler outlawsWindow = Window("OutlawsWindow");
            outlawsMan = Add<OutlawsManager>("OutlawsManager", scripts);
            // Slot 10 is left null.
            OutlawHandler[] posters = new OutlawHandler[32];
            for (int i = 0; i < posters.Length; i++)
            {
                if (i == 10)
                {
                    continue;
                }
                posters[i] = Add<OutlawHandler>("Outlaw" + i, outlawsWindow.gameObject);
                Widgets(posters[i], "componentsRefs");
                // Posters 0–9 are Managers of business i. Poster 11 is Quick_Buy and points at
                // business 0, from (21 - 11) % 10. Posters 12–21 are Accountants of 9 down to 0.
                // Posters 22–31 are Discounts of 0–9. Only posters 0–11 cost cash.
                posters[i].Set("referencedMiner", i < 10 ? i : (i < 22 ? 21 - i : i - 22) % Businesses)
                    .Set("role", i < 10 ? OutlawHandler.ManagerRole.Manager : i == 11 ? OutlawHandler.ManagerRole.Quick_Buy : i < 22 ? OutlawHandler.ManagerRole.Accountant : OutlawHandler.ManagerRole.Discount)
                    .Set("typeOfCost", i < 12 ? CostType.Cash : CostType.Investors)
                    .Set("collectorNames", businessNames);
            }
            outlawsMan.Set("managers", posters)
                .Set("managersCosts", Scenes.Build.Asset<DoubleList>("OutlawCosts"))
                .Set("managersIcons", SpriteSets(22, 3))
                .Set("managersNames", NameSets("OutlawNames", 3))
                .Set("window", outlawsWindow);

            // Upgrades: a cash tab and a pioneers tab.
            GameObjectWindowHandler upgradesWindow = Window("UpgradesWindow");
            cashTab = Add<CashUpgradesTabManager>("CashUpgrades", upgradesWindow.gameObject);
            CashUpgradeHandler[] cashButtons = new CashUpgradeHandler[8];
            for (int i = 0; i < cashButtons.Length; i++)
            {
                cashButtons[i] = Add<CashUpgradeHandler>("CashUpgrade" + i, cashTab.gameObject);
                Widgets(cashButtons[i], "componentsRefs");
                cashButtons[i].Set("collectorNames", businessNames);
            }
            QuickBuyHandler cashQuickBuy = Add<QuickBuyHandler>("QuickBuy", cashTab.gameObject);
            Widgets(cashQuickBuy, "componentsRefs");
            // Quick buy starts locked: the Quick_Buy outlaw unlocks it.
            cashQuickBuy.Interactable(false);
            // upgradesMan is read when the button is clicked, so assigning it further down is
            // fine. Index 0 is the cash tab, first in upgradeTypesManagers.
            cashQuickBuy.btn.onClick.AddListener(() => upgradesMan.QuickBuy(0));
            cashTab.Set("upgradeBtns", cashButtons)
                .Set("upgradesList", Scenes.Build.Asset<CashUpgradeTypes>("CashUpgrades"))
                .Set("quickBuy", cashQuickBuy)
                .Set("icons", Sprites(AllBusinesses + 2));

            InvestorUpgradesTabManager pioneersTab = Add<InvestorUpgradesTabManager>("PioneerUpgrades", upgradesWindow.gameObject, false);
            InvestorsUpgradeHandler[] pioneerButtons = new InvestorsUpgradeHandler[8];
            for (int i = 0; i < pioneerButtons.Length; i++)
            {
                pioneerButtons[i] = Add<InvestorsUpgradeHandler>("PioneerUpgrade" + i, pioneersTab.gameObject);
                Widgets(pioneerButtons[i], "componentsRefs");
                pioneerButtons[i].Set("collectorNames", businessNames);
            }
            QuickBuyHandler pioneersQuickBuy = Add<QuickBuyHandler>("QuickBuy", pioneersTab.gameObject);
            Widgets(pioneersQuickBuy, "componentsRefs");
            pioneersQuickBuy.Interactable(false);
            // Index 1 is the pioneers tab, second in upgradeTypesManagers.
            pioneersQuickBuy.btn.onClick.AddListener(() => upgradesMan.QuickBuy(1));
            pioneersTab.Set("upgradeBtns", pioneerButtons)
                .Set("upgradesList", Scenes.Build.Asset<PioneerUpgradeTypes>("PioneerUpgrades"))
                .Set("quickBuy", pioneersQuickBuy)
                .Set("costType", CostType.Investors)
                .Set("icons", Sprites(AllBusinesses + 2));

            upgradesMan = Add<UpgradesManager>("UpgradesManager", scripts);
            // The array order fixes the tab indices that QuickBuy(0) and QuickBuy(1) use.
            upgradesMan.Set("upgradeTypesManagers", new BaseUpgradesTabManager[] { cashTab, pioneersTab })
                .Set("tabManager", Tabs("UpgradesTabs", upgradesWindow.gameObject, cashTab.gameObject, pioneersTab.gameObject))
                .Set("window", upgradesWindow);

            // Pioneers and the city map, which is the pioneers window's page.
            GameObjectWindowHandler pioneersWindow = Window("PioneersWindow");
            // The areas window is a child of the pioneers window.
            GameObject travelWindow = Window("AreasWindow", pioneersWindow.gameObject).gameObject;
            AreasTravelHandler travel = travelWindow.AddComponent<AreasTravelHandler>();
            travel.Set("areaPrefab", Scenes.Build.Prefab("AreaChoice")).Set("choicesParentT", Scenes.Build.Object("Choices", travelWindow).transform);
            MapScrollViewHandler map = Add<MapScrollViewHandler>("Map", pioneersWindow.gameObject);
            map.Set("window", pioneersWindow).Set("mapPrefab", MapPrefab()).Set("areasTravelHandler", travel).Set("canvasScaler", canvas.GetComponent<CanvasScaler>());

            pioneersMan = Add<PioneersManager>("PioneersManager", scripts);
            pioneersMan.Set("window", pioneersWindow)
                .Set("mapHandler", map)
                .Set("cityPioneerData", Scenes.Build.Asset<CityPioneersList>("CityPioneers"))
                .Set("investorsPercentageSpendWarning", 20);
            PioneerData data = pioneersMan.Get<PioneerData>("currentData");
            data.InitialBonusPerPioneer = 2f;
            data.BonusPerSettler = 1f;

            // moneyHandler is created in BuildBusinesses, so that must run before this.
            moneyHandler.Set("upgradesManager", upgradesMan)
                .Set("managersManager", outlawsMan)
                .Set("investorsManager", pioneersMan);
        }

        /// <summary>
        /// The map page: an image with fifteen cities and two clouds.
        /// </summary>
        private static GameObject MapPrefab()
        {
            GameObject prefab = Scenes.Build.Prefab("MapPage");
            prefab.AddComponent<Image>();
            CitiesHandler cities = prefab.AddComponent<CitiesHandler>();
            CityController[] controllers = new CityController[15];
            for (int i = 0; i < controllers.Length; i++)
            {
                controllers[i] = Add<CityController>("City" + i, prefab);
                // The CityButton is added to the prefab, so its Awake wires the button in each
                // copy.
                controllers[i].gameObject.AddComponent<CityButton>();
                // Each city gets its own four-sprite sets for normal, glow and deactivated states.
                controllers[i].Set("citiesSprites", Sprites(4)).Set("citiesGlowSprites", Sprites(4)).Set("citiesDeactivatedSprites", Sprites(4));
            }
            cities.Set("cities", controllers).Set("clouds", new GameObject[] { Scenes.Build.Object("CloudLeft", prefab), Scenes.Build.Object("CloudRight", prefab) });
            return prefab;
        }

        /// <summary>
        /// A tab bar: one button per page.
        /// </summary>
        private static TabManager Tabs(string name, GameObject parent, params GameObject[] pages)
        {
            TabManager tabs = Add<TabManager>(name, parent);
            Button[] buttons = new Button[pages.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                // Button i is paired with page i by index.
                buttons[i] = LabelledButton("Tab" + i, tabs.gameObject);
                buttons[i].gameObject.AddComponent<Image>();
            }
            tabs.Set("tabBtns", buttons).Set("tabGameObjects", pages);
            return tabs;
        }

        /// <summary>
        /// The city's button calls OnClicked in each copy of the map page, as the prefab's
        /// listener would (a copy keeps no listener added in code).
        /// </summary>
        private class CityButton : MonoBehaviour
        {
            private void Awake()
            {
                CityController city = GetComponent<CityController>();
                city.Get<Button>("cityBtn").onClick.AddListener(city.OnClicked);
            }
        }
    }
}
