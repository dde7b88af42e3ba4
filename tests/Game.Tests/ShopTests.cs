using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Pioneers;
using WildWestSaga.ScriptManagers;
using WildWestSaga.WindowHandlers;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Gold, real-money gold, the starter pack, the exit pop-up and the debug cash button.
    /// </summary>
    public class ShopTests
    {
        static ShopManager Shop()
        {
            return GameManager.Instance.GetShopManager();
        }

        [Fact]
        public void GoldSpentAndGrantedIsShownKeptAndSaved()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                GameManager.Instance.ChooseTerms(true);
                Host.SendMessage("ShopManager", "OpenShop", null);
                Assert.True(GameObject.Find("ShopWindow").GetComponent<WindowHandlerBase>().IsVisible);
                Host.SendMessage("ShopManager", "GrantFreeGold", "50");
                Assert.Equal("50", Play.TextOf("canvasGoldText"));

                // Too little gold spends nothing.
                Host.SendMessage("Shop_GetAnExtra", "OnBuy", null);
                Host.SendMessage("Canvas/PopUps/ImagePopUp/YesButton", "Press", null);
                Assert.Equal("You need 10 more gold to buy this item.", Play.TextOf("Canvas/PopUps/PopUp/onlyDescriptionText"));
                Assert.Equal("50", Play.TextOf("canvasGoldText"));
                Host.SendMessage("PopUps", "ClosePopUp", null);

                Host.SendMessage("Shop_TuneThePiano", "OnBuy", null);
                Host.SendMessage("Canvas/PopUps/ImagePopUp/YesButton", "Press", null);
                // The piano costs 10, so 50 becomes 40.
                Assert.Equal("40", Play.TextOf("canvasGoldText"));
                Host.Quit();

                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                Assert.Equal("40", Play.TextOf("canvasGoldText"));
                // Only the completed purchase counts as spent, and the total survives a restart.
                Assert.Equal(10, Shop().TotalSpentGold);
                Play.NoErrors();
            }
        }

        [Fact]
        public void RealMoneyGoldComesOnlyWhenTheStorePays()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Host.SendMessage("Shop_gold_100", "OnBuy", null);
                // Without PayNextPurchase the store fails the purchase and no gold is granted.
                Play.Until(() => Play.TextOf("Canvas/PopUps/PopUp/onlyDescriptionText") == "The purchase was not completed.");
                Assert.Equal(0, (int)Shop().CurrentGold);
                Host.SendMessage("PopUps", "ClosePopUp", null);

                // Only the next purchase is paid, so exactly one of the orders below is paid.
                Store.PayNextPurchase();
                Host.SendMessage("Shop_gold_550", "OnBuy", null);
                Play.Until(() => (int)Shop().CurrentGold == 550);
                Assert.Equal(550, Shop().TotalBoughtGold);

                // Both orders were finalized as the store answered; the paid one was registered.
                JObject[] orders = null;
                // ServerState may be null until the server answers, hence the null-conditional
                // chain. The wait ends at three orders.
                Play.Until(() => (orders = ((JObject)AccountTests.ServerState()?["orders"])?.Properties().Select(p => (JObject)p.Value).ToArray())?.Length == 3);
                Assert.Equal(new[] { false, true, false }, orders.Select(o => (bool)o["paid"]));
                Assert.Equal("gold_550", (string)orders[2]["productId"]);
                Assert.StartsWith("T-", (string)orders[2]["transactionId"]);
                Assert.NotNull(AccountTests.ServerState()["players"][SystemInfo.deviceUniqueIdentifier]["save"]);
                Play.NoErrors();
            }
        }

        [Fact]
        public void StarterPackIsOfferedUntilItsSavedEndTime()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                GameManager.Instance.ChooseTerms(true);
                Assert.Null(GameObject.Find("StarterPackOffer"));
                // The offer's end time, 30 s ahead, is saved and so survives the restart. After
                // Run(30f) the offer is gone.
                GameManager.Instance.StarterPackMan.SetUp(1, DateTime.UtcNow.AddSeconds(30).Ticks);
                Host.Quit();

                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();
                Assert.NotNull(GameObject.Find("StarterPackOffer"));
                Host.Run(30f);
                Assert.Null(GameObject.Find("StarterPackOffer"));
            }
        }

        [Fact]
        public void ExitPopUpListsOtherGamesAndOpensTheirStorePage()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Host.SendMessage("ExitPopUp", "Show", null);
                string name = Play.TextOf("Canvas/ExitPopUp/Game1/Name");
                Assert.Contains(name, new[] { "Cactus Farm", "River Ferry", "Mine Cart" });
                Host.SendMessage("ExitPopUp", "OnClickedGame", "1");
                // The URL is built from the game's name, lowercased with spaces as hyphens, e.g.
                // "River Ferry" becomes ".../river-ferry".
                Assert.Equal("https://store.example/" + name.ToLowerInvariant().Replace(' ', '-'), Host.OpenedUrls.Last());
                // The icon sprite arrives later than the name, hence the wait.
                Play.Until(() => GameObject.Find("Canvas/ExitPopUp/Game1").GetComponent<Image>().sprite != null);
            }
        }

        [Fact]
        public void MagicCashGrantsEnoughCashToMoveOnAndGold()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                PioneersManager pioneers = GameObject.Find("PioneersManager").GetComponent<PioneersManager>();
                Assert.False(pioneers.CanReset());
                Host.SendMessage("MagicCash", "GrantMagicCash", null);
                // Magic cash must be enough for a pioneer reset, and it also grants 100000 gold.
                Assert.True(pioneers.CanReset());
                Assert.Equal(100000, (int)Shop().CurrentGold);
            }
        }
    }
}
