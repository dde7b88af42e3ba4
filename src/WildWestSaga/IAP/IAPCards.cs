/*
 * Builds the in-app shop rows for single patent cards and card packs, and turns a row's buy
 * request into a confirmed gold purchase. Awake creates one row per shop item, subscribes
 * OnBuyItem to each row's buy event, and subscribes to the game manager so costs refresh when
 * daily purchases change. Each time the component is enabled, OnShowIAP shows the first four rows
 * only if the saved daily card offer is dated today. OnBuyItem records the pending item, and
 * sometimes the pack, in fields that buyCard or buyCardPack read after the player confirms.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Cards;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga.IAP
{
    /// <summary>
    /// Handles the UI for the cards in the IAP window.
    /// </summary>
	public class IAPCards : MonoBehaviour
	{
        #region Member Variables

        /// <summary>
        /// Reference to cards thumbnails.
        /// </summary>
        [Tooltip("Reference to cards thumbnails.")]
        [SerializeField]
        private SpritesArray patentsThumbs;

        #region Cards in IAP
        /// <summary>
        /// Prefab instantiated for every row, patents and packs alike; SetupPatentItems expects it
        /// to carry an IAPPatent component.
        /// </summary>
        public GameObject PatentItem;

        public RectTransform PatentVList;

        public RectTransform PatentPackVList;

        public ScrollRect PatentScrollList;

        public ScrollRect PatentsPackScrollList;
        #endregion Cards in IAP

		public ShopManager shopManager;

		public CardShowInfoHandler showInfoHandler;

        #region Access to save data
        public GameManager gm;
        #endregion Access to save data
        
		public ShopItemList PatentsShop;

		public ShopItemList PatentsPackShop;

        #region Elements
        /// <summary>
        /// Rows in creation order: every PatentsShop item first, then every PatentsPackShop item.
        /// OnShowIAP relies on this order and treats indices 0 to 3 as the daily card slots.
        /// </summary>
        private List<IAPPatent> patentCells;

		/// <summary>
		/// Rows keyed by shop item id; a repeated id overwrites the earlier entry, while
		/// patentCells keeps both rows.
		/// </summary>
		private Dictionary<string,IAPPatent> idPatentCells;
        #endregion

        /// <summary>
        /// Chances for each card rarity to be picked from a card bundle.
        /// </summary>
        [Tooltip("Chances for each card rarity to be picked from a card bundle.")]
        [SerializeField]
        private IntegerList[] cardsPackChances;

        /// <summary>
        /// Reference to the item to buy when the player confirms it.
        /// </summary>
        private ShopItemData buyItem;

        /// <summary>
        /// Reference to the pack to buy when the player confirms it.
        /// </summary>
        private CardShopPack buyPack;

        /// <summary>
        /// Pop Up to show additional info for patents before buying.
        /// </summary>
        [Tooltip("Pop Up to show additional info for patents before buying.")]
        [SerializeField]
        private PopUpPatentHandler patentBuyPopUp;

        #endregion Member Variables

		#region Setups
        private void Awake()
        {

            // Both collections must exist before SetupPatentItems adds to them. Awake runs before
            // OnEnable, so the rows exist by the time OnShowIAP first runs.
            this.patentCells = new List<IAPPatent>();
            this.idPatentCells = new Dictionary<string, IAPPatent>();
            this.SetupPatentItems();

            this.gm.UpdatePatentDailyPurchasesEvent += this.UpdateCardCosts;
        }

        private void OnEnable()
		{
			this.OnShowIAP();
		}
			
        #endregion Setups

        #region IAP Events

        /// <summary>
        /// Show a pop up to tell the player that he doesn't have enough money.
        /// </summary>
        /// <param name="missingGold">Amount of gold the player is missing.</param>
        private void showNotEnoughGoldPopUp(int missingGold)
        {
            // Builds a single-button notice: the yes callback does nothing, the yes button is
            // hidden and the no button reads "Ok". For example, a cost of 500 with 320 gold gives
            // "You need 180 more gold".
            PopUpManager.Instance.ShowPopUp(
                    () => { this.doNothing(); },
                    "You need " + missingGold + " more gold to buy this item.");
            PopUpManager.Instance.HideYesButton();
            PopUpManager.Instance.ChangeNoButtonText("Ok");
        }

        /// <summary>
        /// Closes the patent pop up to buy it.
        /// </summary>
        private void closePatentBuyPopUp()
        {
            this.patentBuyPopUp.Hide();
        }

        /// <summary>
        /// Show the specific confirmation pop out when clicking any item to buy.
        /// </summary>
        ///  <param name="cell">Item or pack to buy.</param>
        private void OnBuyItem(IAPCell cell)
        {
            // Kept in a field because the confirm callbacks run later and read it from there, not
            // from the cell.
            this.buyItem = cell.Item;
            switch (buyItem.type)
            {
                case IAPManager.ItemType.Patent:

                    // The patent id is stored as a string on the item and parsed to the card index
                    // the pop-up shows.
                    this.patentBuyPopUp.UpdateCost(cell.GetCost().ToString());
                    this.patentBuyPopUp.UpdatePatent(int.Parse((string)buyItem.id));
                    this.patentBuyPopUp.UpdatePopUpInfo(
                        () => { this.buyCard(); },
                        () => { this.closePatentBuyPopUp();},
                        "Buy patent Card",
                        "Are you sure you want to buy this patent card for " + cell.GetCost().ToString() + " Gold Coins?"
                    );

                    this.patentBuyPopUp.Show();
                    break;
                case IAPManager.ItemType.PatentsPack:
                    // Maps the pack's item id string to a CardShopPack. The chosen pack is stored
                    // in buyPack for buyCardPack and also used for the pop-up's title and rarity
                    // chances.
                    switch ((string)buyItem.id)
                    {
                        case "packBasic":
                            this.buyPack = CardShopPack.Basic;
                            break;
                        case "packSilver":
                            this.buyPack = CardShopPack.Silver;
                            break;
                        case "packGold":
                            this.buyPack = CardShopPack.Gold;
                            break;
                        case "packPlatinum":
                            this.buyPack = CardShopPack.Platinum;
                            break;
                        case "packLegendary":
                            this.buyPack = CardShopPack.Legendary;
                            break;
                    }
                    PopUpManager.Instance.ShowImageBuyPopUp(
                        buyItem,
                        () => { this.buyCardPack();},
                        ShopPack.GetTitleFromCardPack(buyPack),
                        ShopPack.GetDescriptionFromCardPack(cardsPackChances, buyPack),
                        true);
                    break;
                default:
                    Debug.LogError("Unhandled type: " + buyItem.type);
                    break;
            }
        } 

        /// <summary>
        /// Closes the buy pop up window and buys the card.
        /// </summary>
        private void buyCard()
        {
            this.patentBuyPopUp.Hide();
            IAPPatent patent = null;
            // Finds the row by reference equality of its item, so the item read when confirming
            // must be the same object the row was set up with.
            foreach (IAPPatent current in this.patentCells)
            {
                if (current.Item == this.buyItem)
                {
                    patent = current;
                    break;
                }
            }

            if (patent != null)
            {
                int cost = patent.GetCost();
                // The shop's current gold is cast to int before the comparison. If it is short,
                // nothing is spent and the missing amount is shown.
                if ((int)this.shopManager.CurrentGold < cost)
                {
                    this.showNotEnoughGoldPopUp(cost - (int)this.shopManager.CurrentGold);
                }
                else
                {
                    // The purchase counter goes up before the card is bought, and only on the
                    // affordable path.
                    GameManager.Instance.progressData.cardsbought++;
                    this.gm.BuyCard(cost, int.Parse((string)this.buyItem.id));

                    // Refreshes every row after the purchase, because a cell's cost can depend on
                    // how many cards were bought.
                    this.UpdateCardCosts();
                }
            }
            else
            {
                Debug.LogError("Patent not found: " + (string)this.buyItem.id);
            }
        }

        public void UpdateCardCosts()
        {

            foreach (IAPPatent current in this.patentCells)
            {
                current.UpdateCardCost();
            }
        }

        /// <summary>
        /// Buys the card pack.
        /// </summary>
        private void buyCardPack()
        {
            PopUpManager.Instance.CloseImgBuyPopUp();
            // Pack prices come from the item's gold field, not from a row cost, unlike single
            // patents.
            if ((int)this.shopManager.CurrentGold < (int)this.buyItem.gold)
            {
                this.showNotEnoughGoldPopUp((int)this.buyItem.gold - (int)this.shopManager.CurrentGold);
            }
            else
            {
                this.gm.BuyCardPack((int)this.buyItem.gold, this.buyPack);
            }
        }

        private void doNothing()
        {

        }

        /// <summary>
        /// Event called when showing the IAP pop up window again.
        /// </summary>
        public void OnShowIAP()
        {
            // The daily offer is a saved JSON object with a "day" string and a "cards" map; the
            // matching prices are under a separate "cardsCosts" key.
            if(ObscuredPrefs.HasKey("dailyCards"))
            {
                string cardsJson = ObscuredPrefs.GetString("dailyCards");
                JObject cardsObj = JObject.Parse(cardsJson);
                DateTime date = DateTime.Parse(cardsObj["day"].ToString());
                DateTime now = DateTime.UtcNow;

                // Compares only year, month and day of the saved date against the current UTC
                // date, so any saved time on the same calendar day counts as today.
                bool isToday = date.Year == now.Year && date.Month == now.Month && date.Day == now.Day;

                if (isToday)
                {
                    JToken dailyCards = cardsObj["cards"];
                    string costsJson = ObscuredPrefs.GetString("cardsCosts");
                    JObject costs = JObject.Parse(costsJson);

                    // Fixed slot order: leader, normal, precious, rare fill rows 0 to 3. Each key
                    // must appear in both the cards and costs JSON.
                    this.updatePatentCell(0, "leader", dailyCards, costs);
                    this.updatePatentCell(1, "normal", dailyCards, costs);
                    this.updatePatentCell(2, "precious", dailyCards, costs);
                    this.updatePatentCell(3, "rare", dailyCards, costs);
                }

                // Runs whether or not the offer is current, so rows from an earlier day are hidden
                // instead of left showing old cards. This assumes at least four rows exist.
                for (int i = 0; i < 4; ++i)
                {
                    this.patentCells[i].gameObject.SetActive(isToday);
                }
            }
            else
            {
                // With no saved offer at all, the four daily rows are hidden.
                for (int i = 0; i < 4; ++i)
                {
                    this.patentCells[i].gameObject.SetActive(false);
                }
            }
        }

        #endregion IAP Events

        #region IAP Visuals
        private void updatePatentCell(int index, string key, JToken cards, JObject costs)
        {
            // The card id is stored as a JSON string and parsed to an int. That int is the index
            // into the thumbnail sprites and the id passed to the row with its cost.
            int cardId = int.Parse(cards[key].ToObject<string>());
            this.patentCells[index].SetCardId(cardId, costs[key].ToObject<int>(), this.patentsThumbs.Sprites[cardId]);
        }

		private void SetupPatentItems()
		{
			IAPPatent cell;
            foreach (ShopItemData shopData in this.PatentsShop.Items)
            {
				GameObject go = Instantiate(PatentItem);
				cell = go.GetComponent<IAPPatent>();
				cell.buyEvent += OnBuyItem;
				// The false argument lets the row take the list's layout instead of keeping its
				// world position.
				cell.transform.SetParent(PatentVList,false);
                cell.Setup(shopData);
				this.patentCells.Add(cell);
                // Casting the id to string assumes every shop item id is stored as a string.
                this.idPatentCells[(string)shopData.id] = cell;
			}

			// Pack rows use the same prefab and buy handler as single patents; OnBuyItem tells
			// them apart by item type.
			foreach (ShopItemData shopData in this.PatentsPackShop.Items)
			{
				GameObject go = Instantiate(PatentItem);
				cell = go.GetComponent<IAPPatent>();
				cell.buyEvent += OnBuyItem;
				cell.transform.SetParent(PatentPackVList, false);
				cell.Setup(shopData);
				this.patentCells.Add(cell);
                this.idPatentCells[(string)shopData.id] = cell;
			}
		}
		#endregion
	}
}
