using System.Linq;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Cards;
using WildWestSaga.Outlaws;
using WildWestSaga.Pioneers;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.ItemTypes;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Upgrades, pioneers, moving on to the next city, areas, the map and the map editor.
    /// </summary>
    public class ProgressTests
    {
        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        private static PioneersManager Pioneers
        {
            get { return Game.GetMoneyHandler().InvestorsManager; }
        }

        private static double Cash
        {
            get { return Game.GetMoneyHandler().Cash.Amount; }
        }

        private static T Manager<T>() where T : Component
        {
            // Managers are found by type name under "Scripts"; renaming the object breaks this.
            return GameObject.Find("Scripts/" + typeof(T).Name).GetComponent<T>();
        }

        private static void Send(string target, string method, string arg = null)
        {
            Host.SendMessage(target, method, arg);
            Host.Run(0.1f);
        }

        /// <summary>
        /// The text at a path under the Canvas, or null while it is hidden.
        /// </summary>
        private static string Shown(string path)
        {
            return Play.TextOf("Canvas/" + path);
        }


        /// <summary>
        /// A started game whose area earned enough to claim pioneers above the first target.
        /// </summary>
        private static void Earn(double cash)
        {
            // Earn(0) only starts the game. Callers pass a target minus Cash to land on an exact
            // total: Earn(3999 - Cash) leaves 3999.
            Game.ChooseTerms(true);
            Game.GetMoneyHandler().AddCash(cash);
            Host.Run(0.6f);
        }

        [Fact]
        public void CashUpgradeIsPaidAppliedAndLeavesTheList()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // 3999 is one short of this upgrade's 4000 cost, so the first click changes
                // nothing.
                Earn(3999 - Cash);
                Send("UpgradesWindow", "Show");
                Assert.Equal("Lemonade Stall x3", Shown("UpgradesWindow/CashUpgrades/CashUpgrade0/NameText"));
                Send("CashUpgrade0", "onBuyClicked");
                Assert.Equal(3999, Cash);
                Assert.Equal("1", Shown("Business0/CollectorGO/ProfitText"));

                // One more cash makes 4000. The buy leaves 0 and triples the profit from 1 to 3.
                Game.GetMoneyHandler().AddCash(1);
                Send("CashUpgrade0", "onBuyClicked");
                Assert.Equal(0, Cash);
                Assert.Equal("3", Shown("Business0/CollectorGO/ProfitText"));
                // The bought upgrade leaves the list, and the next moves into slot 0.
                Assert.Equal("Shoe Shine x3", Shown("UpgradesWindow/CashUpgrades/CashUpgrade0/NameText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void PioneerUpgradeIsPaidInPioneersAskingAboveTheWarning()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(0);
                Pioneers.AddToPioneers(100);
                Send("UpgradesWindow", "Show");
                Send("UpgradesTabs", "ActivateTabIndex", "1");
                // 100 pioneers at 2% each triple the base profit: 1 × (1 + 100 × 2%) = 3.
                Assert.Equal("3", Shown("Business0/CollectorGO/ProfitText"));
                Send("PioneerUpgrade0", "onBuyClicked");
                Assert.Equal(90, Pioneers.CurrentData.CurrentPioneers.Amount);
                // 8 fits 1 × 3 × (1 + 90 × 2%) = 8.4, shown whole.
                Assert.Equal("8", Shown("Business0/CollectorGO/ProfitText"));

                // 40 of 90 is above the 20% warning: asked first, paid on yes.
                Send("PioneerUpgrade0", "onBuyClicked");
                Assert.Equal(90, Pioneers.CurrentData.CurrentPioneers.Amount);
                Assert.Contains("40", Shown("PopUps/PopUp/onlyDescriptionText"));
                Send("Canvas/PopUps/PopUp/YesButton", "Press");
                Assert.Equal(50, Pioneers.CurrentData.CurrentPioneers.Amount);

                // 160 is more than 50: nothing happens.
                Send("PioneerUpgrade0", "onBuyClicked");
                Assert.Equal(50, Pioneers.CurrentData.CurrentPioneers.Amount);
                // Two rows were bought, so slot 0 now shows the third, which cost 160.
                Assert.Equal("Barber x3", Shown("UpgradesWindow/PioneerUpgrades/PioneerUpgrade0/NameText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void QuickBuyBuysWhatItsTotalShows()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(10000 - Cash);
                Send("Outlaw11", "buyRequest");
                Send("UpgradesWindow", "Show");
                CashUpgrade[] list = GameObject.Find("Canvas/UpgradesWindow/CashUpgrades").GetComponent<WildWestSaga.Upgrades.TypesManager.CashUpgradesTabManager>()
                    .Get<CashUpgradeTypes>("upgradesList").Types[0].Areas[0].Upgrades;
                // Costs set straight on the list. With 100 cash, 60 fits and 60 + 50 does not, so
                // the total stops at 60. The cheaper 30 after it is not reached, and 40 remains.
                list[0].Cost = 60;
                list[1].Cost = 50;
                list[2].Cost = 30;
                Game.GetMoneyHandler().SetCash(100);
                Host.Run(0.1f);
                Assert.Equal("60", Shown("UpgradesWindow/CashUpgrades/QuickBuy/CostText"));
                Send("Canvas/UpgradesWindow/CashUpgrades/QuickBuy/btn", "Press");
                Assert.Equal(40, Cash);

                // 230 pioneers: 10, then 40 of the 220 left, stay under the 20% warning; 160 does not.
                Pioneers.AddToPioneers(230);
                Send("UpgradesTabs", "ActivateTabIndex", "1");
                Assert.Equal("50", Shown("UpgradesWindow/PioneerUpgrades/QuickBuy/CostText"));
                Send("Canvas/UpgradesWindow/PioneerUpgrades/QuickBuy/btn", "Press");
                // The quick buy takes the 10 and the 40, 50 in all.
                Assert.Equal(230 - 50, Pioneers.CurrentData.CurrentPioneers.Amount);

                // Nine left for eight buttons: the total and the buy stop at the eighth.
                Pioneers.AddToPioneers(1e9);
                Host.Run(0.1f);
                Assert.Equal("3.495 m", Shown("UpgradesWindow/PioneerUpgrades/QuickBuy/CostText"));
                Send("Canvas/UpgradesWindow/PioneerUpgrades/QuickBuy/btn", "Press");
                // 180 were left before the 1e9 was added. The eight rows cost 3,495,200 together,
                // shown as "3.495 m".
                Assert.Equal(1e9 + 180 - 3495200, (double)Pioneers.CurrentData.CurrentPioneers.Amount);
                Play.NoErrors();
            }
        }

        [Fact]
        public void PioneerQuickBuyTotalLeavesOutHiddenButtons()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(10000 - Cash);
                Send("Outlaw11", "buyRequest");
                Send("UpgradesWindow", "Show");
                Pioneers.AddToPioneers(1e9);
                Send("UpgradesTabs", "ActivateTabIndex", "1");
                // Four bought from the second button leave seven; the hidden eighth button still
                // holds the last one, which the total counts once.
                for (int i = 0; i < 4; i++)
                {
                    Send("PioneerUpgrade1", "onBuyClicked");
                }
                // The eighth row is hidden but still counted once in the total.
                Assert.Null(Shown("UpgradesWindow/PioneerUpgrades/PioneerUpgrade7/NameText"));
                Assert.Equal("8.491 m", Shown("UpgradesWindow/PioneerUpgrades/QuickBuy/CostText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void PioneersGrowWithTheAreaAndRaiseEveryProfit()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(0);
                Send("PioneersWindow", "Show");
                // Before any earnings there is nothing to claim. 1e9 of earnings makes 19
                // claimable.
                Assert.Equal("0", Shown("PioneersWindow/claimPioneersTxt"));
                Earn(1e9);
                Assert.Equal("19", Shown("PioneersWindow/claimPioneersTxt"));
                Pioneers.AddToPioneers(50);
                // Pioneers add 2% each, so 50 pioneers double the profit from 1 to 2.
                Assert.Equal("50 x 2%", Shown("PioneersWindow/totalPioneersTxt"));
                Assert.Equal("0 x 1%", Shown("PioneersWindow/totalSupportersTxt"));
                Assert.StartsWith("/ ", Shown("PioneersWindow/targetPioneersTxt"));
                Assert.Equal("2", Shown("Business0/CollectorGO/ProfitText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void FreeResetMovesOnToTheNextCity()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(1e9);
                PioneerData data = Pioneers.CurrentData;
                Assert.Equal(19, data.ClaimPioneers.Amount);
                // A free reset needs the claim above the target, so 19 must be more than the
                // target.
                Assert.True(data.TargetPioneers.Amount < 19);
                int earned = Pioneers.CalculateCardsEarnedForReset();
                Send("UpgradesWindow", "Show");
                // Eleven clicks on slot 0 buy the upgrades one after another. The reset must clear
                // them all.
                for (int i = 0; i < 11; i++)
                {
                    Send("CashUpgrade0", "onBuyClicked");
                }
                Send("Outlaw0", "buyRequest");
                Send("ResetPopUp", "Show");
                Assert.Equal("+" + earned, Shown("PopUps/ResetPopUp/CardsProgress/amountTxt"));
                // The popup shows what the reset gives: 18 pioneers and 1 supporter, checked again
                // after the reset.
                Assert.Equal("18.00", Shown("PopUps/ResetPopUp/PioneersProgress/nextAmountTxt"));
                Assert.Equal("1.00", Shown("PopUps/ResetPopUp/SupportersProgress/nextAmountTxt"));
                // Card count before the reset, so the earned cards can be checked as added.
                int cards = Manager<CardsManager>().CardAmounts.Sum(n => (int)n);

                Send("ResetButton", "Press");
                // The reset goes through the server, so the wait is for the city index.
                Play.Until(() => data.CityIndex == 1);
                Host.Run(1f);
                Assert.Equal(18, data.CurrentPioneers.Amount);
                Assert.Equal(1, data.Settlers.Amount);
                // City 1's target is 90.
                Assert.Equal(90, data.TargetPioneers.Amount);
                Assert.Equal(1, Game.progressData.cityIndex);
                Assert.Equal(0, Cash);
                Assert.Equal(1, (int)Game.GetCollectorsManager().Businesses[0].LevelCount);
                Assert.DoesNotContain(true, Manager<UpgradesManager>().GetListBought(UpgradesManager.Tabs.Cash));
                Assert.DoesNotContain(true, Manager<OutlawsManager>().ListBought);
                Assert.Equal(cards + earned, Manager<CardsManager>().CardAmounts.Sum(n => (int)n));
                // All eight cash rows are shown again after the reset.
                Assert.Equal(8, Enumerable.Range(0, 8).Count(i => GameObject.Find("Canvas/UpgradesWindow/CashUpgrades/CashUpgrade" + i) != null));
                Play.NoErrors();
            }
        }

        [Fact]
        public void GoldResetNeedsAClaimAboveTheTargetAndTheGold()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(0);
                // With no claim above the target, the free reset does nothing.
                Send("GameManager", "RequestFreeReset");
                Host.Run(1f);
                Assert.Equal(0, Pioneers.CurrentData.CityIndex);

                Earn(1e9);
                Send("ResetPopUp", "Show");
                Send("GoldResetButton", "Press");
                Host.Run(1f);
                // Without gold the reset stops at a popup and the city stays the same.
                Assert.Equal("Not enough gold!", Shown("PopUps/PopUp/titleText"));
                Assert.Equal(0, Pioneers.CurrentData.CityIndex);

                int gold = Game.GetMoneyHandler().GetGoldAvailable();
                Game.GetShopManager().GrantFreeGold(1400);
                Send("GameManager", "RequestGoldReset");
                Play.Until(() => Pioneers.CurrentData.CityIndex == 1);
                // 1400 granted and the gold count back where it was: this reset spent exactly
                // 1400.
                Assert.Equal(gold, Game.GetMoneyHandler().GetGoldAvailable());
                Play.NoErrors();
            }
        }

        [Fact]
        public void SixtiethCityTravelsToTheNextArea()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // City 59 is the last of the first area. The reset moves to 60, which is area 1,
                // where business ids start at 10.
                Pioneers.SetCityData(59, 2, 0, new CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[60]);
                Earn(1e9);
                Send("GameManager", "RequestFreeReset");
                Play.Until(() => Pioneers.CurrentData.CityIndex == 60);
                Assert.Equal(1, (int)GameProgressStatics.CurrentArea);
                Assert.Equal(0, Pioneers.CurrentData.CurrentPioneers.Amount);
                Assert.Equal(10, Game.GetCollectorsManager().Businesses[0].BusinessId);
                Send("UpgradesWindow", "Show");
                Assert.Equal("Fish Market x3", Shown("UpgradesWindow/CashUpgrades/CashUpgrade0/NameText"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void UnlocksGalleryFollowsTheLevelBonusesAndTheArea()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Send("ProfileWindow", "Show");
                Send("UnlocksButton", "Press");
                // Nothing is unlocked in a fresh game.
                Assert.Equal("0/43", Shown("UnlocksWindow/unlocksCountTxt"));
                Send("UnlocksWindow", "Hide");

                Earn(1e13);
                for (int i = 0; i < 4; i++)
                {
                    Send("LevelUpSets", "OnClick");
                }
                Send("Business0", "UpgradeClicked");
                Send("Business0", "UpgradeClicked");
                Send("UnlocksWindow", "Show");
                Assert.Equal("2/43", Shown("UnlocksWindow/unlocksCountTxt"));
                var tiles = Object.FindObjectOfType<WildWestSaga.Unlockables.UnlocksGalleryManager>().Get<WildWestSaga.Unlockables.GalleryCollectorLevelBonusHandler[]>("handlers");
                // Two unlocks show as the first two tiles without a lock; the third is still
                // locked.
                Assert.Equal(new[] { false, false, true }, tiles.Take(3).Select(t => t.Get<Image>("lockImg").gameObject.activeSelf));

                Pioneers.SetCityData(59, 2, 0, new CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[60]);
                Send("GameManager", "RequestFreeReset");
                Play.Until(() => Pioneers.CurrentData.CityIndex == 60);
                tiles = Object.FindObjectOfType<WildWestSaga.Unlockables.UnlocksGalleryManager>().Get<WildWestSaga.Unlockables.GalleryCollectorLevelBonusHandler[]>("handlers");
                // After the area change the tiles show the new area's sprites.
                Assert.Equal("Sprite10", tiles[0].Get<Image>("icon").sprite.name);
                Play.NoErrors();
            }
        }

        private static WildWestSaga.Map.CityController City(int i)
        {
            // Single throws unless exactly one city has that name.
            return GameObject.Find("Canvas/PioneersWindow/Map").GetComponentsInChildren<WildWestSaga.Map.CityController>().Single(c => c.name == "City" + i);
        }

        [Fact]
        public void MapShowsCitiesSettlersAndTravels()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Earn(0);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[] settlers = new CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[30];
                // Only city 3 gets settlers, and its label shows them as "7.0".
                settlers[3] = 7;
                Pioneers.SetCityData(16, 2, 7, settlers);
                Send("PioneersWindow", "Show");
                Host.Run(1f);
                Assert.True(City(0).Get<Text>("currentCityNameTxt").gameObject.activeInHierarchy);
                Send("Map", "SwipeLeft");
                Host.Run(1f);
                City(3).Get<Button>("cityBtn").onClick.Invoke();
                Host.Run(0.1f);
                Assert.Equal("7.0", City(3).Get<Text>("supportersValue").text);
                Assert.True(City(3).Get<Text>("supportersValue").gameObject.activeInHierarchy);

                Send("Map", "TravelClicked");
                // Closing the areas window without a choice leaves everything as it was.
                Send("Canvas/PioneersWindow/AreasWindow/CloseButton", "Press");
                Assert.Null(GameObject.Find("Canvas/PioneersWindow/AreasWindow"));
                Send("Map", "TravelClicked");
                Assert.Equal("Area #0", GameObject.Find("Canvas/PioneersWindow/AreasWindow").GetComponentInChildren<WildWestSaga.Map.AreaController>().Get<Text>("label").text);
                Send("AreaChoice(Clone)", "ClickedArea");
                Assert.Null(GameObject.Find("Canvas/PioneersWindow/AreasWindow"));

                // A second area unlocked: the travel button stays after a swipe.
                Pioneers.SetCityData(60, 2, 7, new CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[75]);
                Send("Map", "SwipeLeft");
                Host.Run(1f);
                Assert.NotNull(GameObject.Find("Canvas/PioneersWindow/Map/travelBtnGo"));
                Play.NoErrors();
            }
        }

        [Fact]
        public void MapBundleArrivingMidSwipeKeepsOneMap()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain(false);
                Earn(0);
                Pioneers.SetCityData(16, 2, 0, new CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble[30]);
                Send("PioneersWindow", "Show");
                // Sent without running frames, so the swipe is still under way when the maps load.
                Host.SendMessage("Map", "SwipeLeft", null);
                GameManager.LoadMaps();
                Play.Until(() => GameManager.AssetBundleMapHandler.Loaded);
                Host.Run(1f);
                Send("Map", "SwipeRight");
                Host.Run(1f);
                // Single throws if the late bundle left a second map behind.
                Image map = GameObject.Find("Canvas/PioneersWindow/Map").GetComponentsInChildren<WildWestSaga.Map.CitiesHandler>().Single().GetComponent<Image>();
                Assert.Equal("map_002", map.sprite.name);
                Play.NoErrors();
            }
        }

        [Fact]
        public void MapEditorSavesAMovedCity()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("MapEditor");
                Play.Until(() => GameObject.Find("MapItem(Clone)") != null);
                // The drag starts at 0 0 and ends at 123 -45. This position and the blue tint are
                // what must come back after the save.
                Send("MapItem(Clone)", "OnBeginDrag", "0 0");
                GameObject.Find("MapEditor").GetComponent<WildWestSaga.MapEditor.MapEditor>().colorPicker.onValueChanged.Invoke(new Color(0f, 0f, 1f, 1f));
                Send("MapItem(Clone)", "OnDrag", "123 -45");
                Send("MapEditor", "SaveToServer");
                Host.Run(1f, 30f, true);
                // City 15's marker, tinted and not saved, is the first that map 2 reuses.
                UnityEngine.Object.FindObjectsOfType<WildWestSaga.MapEditor.DraggableItem>().Single(c => c.cityId == "15").OnBeginDrag(null);
                GameObject.Find("MapEditor").GetComponent<WildWestSaga.MapEditor.MapEditor>().colorPicker.onValueChanged.Invoke(new Color(1f, 0f, 0f, 1f));
                Send("mapNumber", "set_text", "2");
                Play.Until(() => UnityEngine.Object.FindObjectsOfType<WildWestSaga.MapEditor.DraggableItem>().Any(c => c.cityId == "16"));
                // The red tint was not saved, so the reused marker keeps the default FFFFFF.
                Assert.Equal("FFFFFF", UnityEngine.Object.FindObjectsOfType<WildWestSaga.MapEditor.DraggableItem>().Single(c => c.cityId == "16").ToJson()["tint"]);
                Send("mapNumber", "set_text", "1");
                Play.Until(() => UnityEngine.Object.FindObjectsOfType<WildWestSaga.MapEditor.DraggableItem>().Any(c => c.cityId == "1"));
                WildWestSaga.MapEditor.DraggableItem city = UnityEngine.Object.FindObjectsOfType<WildWestSaga.MapEditor.DraggableItem>().Single(c => c.cityId == "1");
                // Switching back reloads map 1 from the server, which must hold the saved move and
                // tint.
                Assert.Equal(new Vector2(123, -45), city.GetComponent<RectTransform>().anchoredPosition);
                Assert.Equal("0000FF", city.ToJson()["tint"]);
                Play.NoErrors();
            }
        }
    }
}
