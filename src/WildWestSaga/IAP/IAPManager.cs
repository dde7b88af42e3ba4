using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using WildWestSaga.Network;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga.IAP
{
    /// <summary>
    /// Sells the shop's items: boosters for gold, and gold packs for real money through an order
    /// on the server.
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        /// <summary>
        /// What an item is, and so how it is bought.
        /// </summary>
        public enum ItemType
        {
            /// <summary>
            /// Gold pack bought with real money.
            /// </summary>
            Gold,
            /// <summary>
            /// Booster bought with gold.
            /// </summary>
            Booster,
            Patent,
            PatentsPack
        }

        public delegate void Action();
        public delegate void ActionItem(ShopItemData item, int cost);

        /// <summary>
        /// A booster was bought; the listener grants it and takes its gold cost.
        /// </summary>
        public event ActionItem BuyBoosterEvent;

        /// <summary>
        /// A real-money purchase is starting; the listener sends the progress to the server and
        /// then calls ProceedBuyingItem.
        /// </summary>
        public event Action CheckProgressEvent;

        public event Action BoughtSomething;

        [SerializeField]
        private ShopManager shopManager;

        [Tooltip("Patents part of the shop, whose costs change with the day.")]
        [SerializeField]
        private IAPCards iapCards;

        [Tooltip("Items sold in the shop: gold packs and boosters.")]
        [SerializeField]
        private ShopItemList shopItems;

        [Tooltip("Prefab of a shop cell.")]
        [SerializeField]
        private GameObject itemPrefab;

        [SerializeField]
        private RectTransform itemsVList;

        private StoreRequests storeRequests;

        private readonly List<IAPCell> cells = new List<IAPCell>();

        private HashSet<string> boughtBoosters = new HashSet<string>();

        /// <summary>
        /// Item the player is buying.
        /// </summary>
        private ShopItemData buyItem;

        private void Awake()
        {
            foreach (ShopItemData item in shopItems.Items)
            {
                IAPCell cell = Instantiate(itemPrefab).GetComponent<IAPCell>();
                cell.buyEvent += BuyItem;
                cell.transform.SetParent(itemsVList, false);
                cell.Setup(item);

                if (item.type == ItemType.Booster)
                {
                    // Boosters show their gold price.
                    cell.ChangeGold(item.gold);
                }

                cells.Add(cell);
            }

            showBoosters();
        }

        public void SetNetworks(StoreRequests newStoreRequests)
        {
            storeRequests = newStoreRequests;
            storeRequests.ServerItems(onServerItems);
        }

        /// <summary>
        /// Hides the boosters that are already bought to their last level.
        /// </summary>
        public void UpdateBoughtBoosters(HashSet<string> newBoughtBoosters)
        {
            boughtBoosters = newBoughtBoosters;
            showBoosters();
        }

        /// <summary>
        /// Shows the patents' costs again after their daily purchases changed.
        /// </summary>
        public void UpdatePatentsCosts()
        {
            iapCards.UpdateCardCosts();
        }

        /// <summary>
        /// Starts buying the item of a tapped cell.
        /// </summary>
        public void BuyItem(IAPCell cell)
        {
            buyItem = cell.Item;

            switch (buyItem.type)
            {
                case ItemType.Booster:
                    if ((string)buyItem.id == "MakeItRain")
                    {
                        GameManager.Instance.SetMakeItRainProfitTemp(buyItem);
                    }

                    PopUpManager.Instance.ShowImageBuyPopUp(
                        buyItem,
                        buyBooster,
                        buyItem.title,
                        GameManager.Instance.GetBoosterBuyDescription(buyItem),
                        true);
                    break;
                case ItemType.Gold:
                    // The progress goes to the server before the order is made.
                    if (CheckProgressEvent != null)
                    {
                        CheckProgressEvent();
                    }
                    break;
                default:
                    Debug.LogError("Unhandled type: " + buyItem.type);
                    break;
            }
        }

        /// <summary>
        /// Orders the real-money item being bought, once the server has the progress.
        /// </summary>
        public void ProceedBuyingItem()
        {
            storeRequests.RequestPlayerPurchase(onOrderRequested, buyItem.id);
        }

        /// <summary>
        /// Gives the cells the titles and prices the store lists.
        /// </summary>
        private void onServerItems(JObject response)
        {
            if (response["items"] == null)
            {
                return;
            }

            foreach (JToken serverItem in response["items"])
            {
                string itemId = serverItem["id"].ToObject<string>();

                foreach (IAPCell cell in cells)
                {
                    if ((string)cell.Item.id == itemId)
                    {
                        cell.RemoteValues(
                            serverItem["title"].ToObject<string>(),
                            serverItem["description"].ToObject<string>(),
                            serverItem["cost"].ToObject<string>());
                    }
                }
            }
        }

        /// <summary>
        /// The platform store charges the order's product; the order is finalized with its answer,
        /// and a paid purchase is registered with its transaction.
        /// </summary>
        private void onOrderRequested(JObject response)
        {
            string orderId = response["orderId"].ToObject<string>();
            string productId = buyItem.id;
            Store.Purchase(productId, (paid, transactionId) =>
            {
                storeRequests.RequestPlayerPurchaseFinalize(onOrderFinalized, orderId, paid ? "1" : "0");
                if (paid)
                {
                    storeRequests.RegisterPlayerPurchase(null, productId, transactionId);
                }
            });
        }

        /// <summary>
        /// Adds the gold the server granted for the order, if any.
        /// </summary>
        private void onOrderFinalized(JObject response)
        {
            if (response["gold"] != null)
            {
                shopManager.BoughtGold(response["gold"].ToObject<int>());

                if (BoughtSomething != null)
                {
                    BoughtSomething();
                }
            }
            else
            {
                PopUpManager.Instance.ShowPopUp("The purchase was not completed.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
            }
        }

        /// <summary>
        /// Buys the booster being bought with gold, once the player confirmed it.
        /// </summary>
        private void buyBooster()
        {
            PopUpManager.Instance.CloseImgBuyPopUp();

            int cost = IAPCell.GetCostOfItem(buyItem);

            if ((int)shopManager.CurrentGold < cost)
            {
                PopUpManager.Instance.ShowPopUp("You need " + (cost - (int)shopManager.CurrentGold) + " more gold to buy this item.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
                return;
            }

            if (BuyBoosterEvent != null)
            {
                BuyBoosterEvent(buyItem, cost);
            }

            if (BoughtSomething != null)
            {
                BoughtSomething();
            }
        }

        private void showBoosters()
        {
            foreach (IAPCell cell in cells)
            {
                if (cell.Item.type == ItemType.Booster)
                {
                    cell.gameObject.SetActive(!boughtBoosters.Contains(cell.Item.id));
                }
            }
        }
    }
}
