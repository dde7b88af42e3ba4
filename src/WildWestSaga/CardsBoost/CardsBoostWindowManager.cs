/*
 * Runs the card-pack window. It prices and shows the pack handlers and listens to their BuyEvent
 * once a ShopManager is registered. A purchase takes gold and has CardsEarnedManager deal the
 * cards. The window also sells three upgrades (keep more cards, show more cards, a rarer free
 * pack) through an image buy popup. BuyBoost only takes gold and raises ItemBoughtEvent; new
 * counts come in through UpdateCardsData, which refreshes the upgrade buttons and pack prices.
 * RegisterShopManager has to run before any purchase, because both buy paths read shop.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.WindowHandlers;
using WildWestSaga.PopUp;
using WildWestSaga.IAP;
using WildWestSaga.ScriptManagers;
using UnityEngine.Events;

namespace WildWestSaga.CardsBoost
{
    public class CardsBoostWindowManager : MonoBehaviour
    {
        [Tooltip("All packs")]
        [SerializeField] private CardsBoostPackHandler[] packHandlers;
        [Tooltip("Cost to buy each pack.")]
        [SerializeField] private IntegerList costs;

        [SerializeField] private int ShowMoreCardsCost;
        [SerializeField] private GameObject ShowMoreCardsGo;

        [SerializeField] private int GetMoreCardsCost;
        [SerializeField] private GameObject GetMoreCardsGo;

        [SerializeField] private int LevelUpPacksCost;
        [SerializeField] private GameObject LevelUpPacksGo;

        private WindowHandlerBase window;
        private ShopManager shop;
        [Tooltip("Reference to the shop window to open it in case player doesn't have enough gold and is instructed to buy.")]
        [SerializeField] private WindowHandlerBase shopWindow;
        [Tooltip("Cards earned manager which shows the window of earned cards.")]
        [SerializeField] private CardsEarnedManager cardsEarnedMan;

        // Default values for card pack
        public const int INIT_CARDS_SHOWN = 3;
        public const int INIT_CARDS_KEPT = 1;
        public const int INIT_FREE_CARDS_PACK = 0;

        /// <summary>
        /// The counts are ObscuredInt values from the anti-cheat library; they convert to int
        /// implicitly where they are compared or passed on.
        /// </summary>
        private ObscuredInt cardsShown = INIT_CARDS_SHOWN;
        public ObscuredInt FreeCardPack { get { return freeCardPack;}}
        private ObscuredInt cardsKept = INIT_CARDS_KEPT;

        /// <summary>
        /// Number of leading packs hidden, and also the index of the free pack and of the next
        /// price in RarerCardsCosts.
        /// </summary>
        private ObscuredInt freeCardPack = INIT_FREE_CARDS_PACK;
        public delegate void ActionItem(ShopItemData item);
        public event ActionItem ItemBoughtEvent;

        public delegate void Action();
        public event Action BoughtCardsEvent;


        [SerializeField] BoosterBuyHandler buyHandler;

        // IAP
        [SerializeField] private NameList boostsTitles;
        [SerializeField] private NameList boostsDescriptions;
        /// <summary>
        /// Gold price of the rarer-pack upgrade at each freeCardPack level; its length is the
        /// number of upgrade levels.
        /// </summary>
        public IntegerList RarerCardsCosts;
        [SerializeField] private SpritesArray boostsSprites;

        [SerializeField] private ShopItemData keepMoreCardsData;
        [SerializeField] private ShopItemData showMoreCardsData;
        [SerializeField] private ShopItemData getRarerCardsData;
        /// <summary>
        /// Remembers which upgrade popup is open, so the shared BuyBoost callback knows what to
        /// charge.
        /// </summary>
        private ShopItemData buyItem;

        private void Awake()
        {
            window = GetComponent<WindowHandlerBase>();
        }

        private void Start()
        {
            updateCosts();
            updatePacks();
        }

        /// <summary>
        /// Return the gold cost of buy pack items
        /// </summary>
        public int GetCost(string id)
        {
            // Ids are compared as ObscuredString. An id matching none of the three items throws.
            if ((ObscuredString)id == keepMoreCardsData.id)
            {
                return keepMoreCardsData.gold;
            }
            else if ((ObscuredString)id == showMoreCardsData.id)
            {
                return showMoreCardsData.gold;
            }
            else if ((ObscuredString)id == getRarerCardsData.id)
            {
                return getRarerCardsData.gold;
            }
            else
            {
                throw new System.Exception("Item not found: " + id);
            }
        }
            
        private void updateCosts()
        {
            // Past the last level the price is left as it was. For example, with three costs and
            // freeCardPack 3, nothing changes and UpdateCardsData hides the level-up button.
            if((int)freeCardPack < RarerCardsCosts.Numbers.Length)
                getRarerCardsData.ChangeGold(RarerCardsCosts.Numbers[freeCardPack]);
        }


        public void UpdateCardsData(int newCardsShown, int newCardsKept, int newFreeCardPack)
        {
            cardsShown = newCardsShown;
            cardsKept = newCardsKept;
            freeCardPack = newFreeCardPack;
            // The show-more offer stays while cardsShown is at most 3, and the keep-more offer
            // while cardsKept is at most 1.
            ShowMoreCardsGo.SetActive(cardsShown <= INIT_CARDS_SHOWN);
            GetMoreCardsGo.SetActive(cardsKept <= INIT_CARDS_KEPT);
            LevelUpPacksGo.SetActive((int)freeCardPack < RarerCardsCosts.Numbers.Length);
            updateCosts();
            updatePacks();
        }

        /// <summary>
        /// Updates the costs of the card packs according to the level of the rarest card.
        /// </summary>
        private void updatePacks()
        {            
            // With freeCardPack 1, pack 0 is hidden, pack 1 is shown and free, and packs 2 and up
            // cost costs[i]. With 0, the first pack is free. costs needs an entry for every
            // handler.
            for (byte i = 0; i < packHandlers.Length; i++)
            {
                if ((int)freeCardPack > i)
                {
                    packHandlers[i].gameObject.SetActive(false);
                }
                else
                {
                    packHandlers[i].gameObject.SetActive(true);
                }
                if ((int)freeCardPack >= i)
                {
                    packHandlers[i].UpdateCost(0);
                }
                else
                {
                    packHandlers[i].UpdateCost(costs.Numbers[i]);
                }

            }
        }

        /// <summary>
        /// Registers the shop manager.
        /// </summary>
        /// <param name="newShop">New shop.</param>
        public void RegisterShopManager(ShopManager newShop)
        {
            shop = newShop;
            foreach (CardsBoostPackHandler handler in packHandlers)
            {
                handler.BuyEvent += buyPack;
            }
        }
       
        private void buyPack(ObscuredInt cost, int[] chances)
        {
            // Both sides are compared as int through ObscuredInt's conversion.
            if (cost > shop.CurrentGold)
            {
                // If player doesn't have gold, open shop window
                PopUpManager.Instance.ShowPopUp(()=>{closeWindowOpenShop();}, "Not enough gold!", "You do not have enough gold. Would you like to visit the shop instead?");
            }
            else
            {
                //Pay the gold
                shop.UseUpGold(cost);
                //Generate cards
                cardsEarnedMan.GrantCards(chances, cardsShown, cardsKept);
                // The lifetime counter grows by the cards the player will keep, not by the number
                // shown.
                GameManager.Instance.progressData.cardsbought += cardsKept;
                // This window hides after CardsEarnedManager has shown its own window.
                window.Hide();
                if (BoughtCardsEvent != null)
                    BoughtCardsEvent();
            }
        }

        private void openShop()
        {
            shopWindow.Show();
        }

        /// <summary>
        /// Closes the popup and this window before opening the shop, so only the shop remains.
        /// </summary>
        private void closeWindowOpenShop()
        {
            PopUpManager.Instance.ClosePopUp();
            window.Hide();
            openShop();
        }

        private void closePopUpGoToShop()
        {
            PopUpManager.Instance.ClosePopUp();
            openShop();
        }

        /// <summary>
        /// The three Show methods differ only in which item they store; BuyBoost is passed as the
        /// popup's buy callback.
        /// </summary>
        public void ShowBuyKeepMoreCards()
        {
            buyItem = keepMoreCardsData;
            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, BuyBoost, buyItem.title, buyItem.description, true);
        }

        public void ShowBuyShowMoreCards()
        {
            buyItem = showMoreCardsData;
            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, BuyBoost, buyItem.title, buyItem.description, true);
        }

        public void ShowBuyFreeCardPack()
        {
            buyItem = getRarerCardsData;
            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, BuyBoost, buyItem.title, buyItem.description, true);
        }

        public void BuyBoost()
        {
            // The image popup is closed first, so the not-enough-gold popup can open in its place.
            PopUpManager.Instance.CloseImgBuyPopUp();
            if (buyItem.gold > shop.CurrentGold)
            {
                // If player doesn't have gold, open shop window
                PopUpManager.Instance.ShowPopUp(()=>{closeWindowOpenShop();}, "Not enough gold!", "You do not have enough gold. Would you like to visit the shop instead?");
            }
            else
            {
                // Only gold is taken here; the upgrade itself is left to listeners of
                // ItemBoughtEvent.
                shop.UseUpGold(buyItem.gold);
                if(ItemBoughtEvent != null)
                {
                    ItemBoughtEvent(buyItem);
                }
            }
        }
    }
}
