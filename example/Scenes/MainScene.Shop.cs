using Belritia;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.IAP;
using WildWestSaga.PopUp;

namespace Example.Scenes
{
    /// <summary>
    /// The shop's gold tiles by name, the account pop-up's button states, the exit pop-up with the
    /// studio's other games, and the debug cash button.
    /// </summary>
    public static partial class MainScene
    {
        private static void BuildStore()
        {
            iapManager.Get<GameObject>("itemPrefab").AddComponent<ShopTileName>();

            PopUpCrossPlatformHandler accounts = canvas.transform.Find("PopUps/CrossPlatformPopUp").GetComponent<PopUpCrossPlatformHandler>();
            foreach (string states in new[] { "googlePlayBtnStates", "iOSBtnStates", "belritiaBtnStates", "fbBtnStates" })
            {
                accounts.Set(states, Sprites(2).Sprites);
            }

            // Other games: names, images (from the assets host) and store pages of our own.
            OtherGamesSingleton otherGames = Add<OtherGamesSingleton>("OtherGames", scripts);
            otherGames.BaseURL = GameManager.BASE_ASSETS_URL;
            otherGames.Set("games", new[]
            {
                new GameData { Name = "Cactus Farm", ImageLink = "Images/Games/cactus.png", storeLink = "https://store.example/cactus-farm" },
                new GameData { Name = "River Ferry", ImageLink = "Images/Games/ferry.png", storeLink = "https://store.example/river-ferry" },
                new GameData { Name = "Mine Cart", ImageLink = "Images/Games/minecart.png", storeLink = "https://store.example/mine-cart" },
            });
            ExitPopUpHandler exit = PopUp<ExitPopUpHandler>("ExitPopUp", canvas);
            exit.gameObject.AddComponent<Belritia.ImageDownloader.ImageDownloader>();
            GameObject[] games = Objects("Game", exit.gameObject, 2);
            foreach (GameObject game in games)
            {
                game.AddComponent<Image>();
                Add<Text>("Name", game);
            }
            exit.Set("GamesGO", games);

            Add<MagicCashButtonHandler>("MagicCash", canvas).Set("moneyHandler", moneyHandler).Set("pionMan", pioneersMan).Set("shopMan", shopMan);
        }

        /// <summary>
        /// Shop tiles are copies of one prefab: once set up, each takes its item's name after
        /// "Shop_", so that "Shop_gold_100 OnBuy" taps it.
        /// </summary>
        private class ShopTileName : MonoBehaviour
        {
            private void Start()
            {
                name = "Shop_" + (string)GetComponent<IAPCell>().Item.id;
            }
        }
    }
}
