using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.Cards;
using WildWestSaga.IAP;

namespace Example.Scenes
{
    /// <summary>
    /// The card collection's grids and tabs, and names for the shop's card tiles.
    /// </summary>
    public static partial class MainScene
    {
        private static RectTransform[] cardGrids;

        /// <summary>
        /// One grid per CardQualityType (Master, Plain, Special, Unique, Multi), named after it.
        /// </summary>
        private static RectTransform[] CardGrids(GameObject showcase)
        {
            cardGrids = new RectTransform[5];
            for (int i = 0; i < cardGrids.Length; i++)
            {
                cardGrids[i] = (RectTransform)Scenes.Build.Object(((CardQualityType)i).ToString(), showcase, i == 0).transform;
            }
            return cardGrids;
        }

        /// <summary>
        /// A tab per grid: "CardsTabs ActivateTabIndex 2" shows the Special cards.
        /// </summary>
        private static TabManager CardTabs(CardsManager cards, CardsShowcaseHandler showcase)
        {
            GridsInArrays[] tabs = new GridsInArrays[cardGrids.Length];
            GameObject[] pages = new GameObject[cardGrids.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = new GridsInArrays { Grids = new[] { cardGrids[i] } };
                pages[i] = cardGrids[i].gameObject;
            }
            cards.Set("tabs", tabs);
            TabManager tabManager = Tabs("CardsTabs", showcase.transform.parent.gameObject, pages);
            for (int i = 0; i < pages.Length; i++)
            {
                tabManager.transform.Find("Tab" + i + "/Text").GetComponent<Text>().text = pages[i].name;
            }
            return tabManager;
        }

        /// <summary>
        /// The shop's card tiles are copies of one prefab: once set up, each takes its place in
        /// its list as name, so that "Patent0 OnBuy" taps the first card and "CardPack0 OnBuy"
        /// the first pack.
        /// </summary>
        private class PatentTileName : MonoBehaviour
        {
            private void Start()
            {
                IAPCards cards = GetComponentInParent<IAPCards>();
                ShopItemData item = GetComponent<IAPCell>().Item;
                int i = System.Array.IndexOf(cards.PatentsShop.Items, item);
                name = i >= 0 ? "Patent" + i : "CardPack" + System.Array.IndexOf(cards.PatentsPackShop.Items, item);
            }
        }
    }
}
