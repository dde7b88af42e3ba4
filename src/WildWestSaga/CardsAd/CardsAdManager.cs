/*
 * Gives the player a mystery card either by watching an interstitial ad or, when no ad can be
 * watched, by paying goldCost in gold. The window switches among three panels: the ad prompt, the
 * claim info and the card picker. A finished ad or payment reaches onWatchedEvent, which raises
 * ClaimedCard and shows the claim panel. ShowCards then passes the current chance row and
 * cardsKept to CardsAdShowCards, whose CompletedEvent hides the window. Two boosters bought with
 * gold raise cardsKept or activeChancesIndex. ChangeBonuses restores both values, and
 * checkBonusButtons keeps the bonus buttons in step with them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using WildWestSaga.AdsFramework;
using WildWestSaga.IAP;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;
using WildWestSaga.WindowHandlers;

using CodeStage.AntiCheat.ObscuredTypes;
using System;
using static WildWestSaga.CardsAd.CardsAdBonusHandler;

namespace WildWestSaga.CardsAd
{
    public class CardsAdManager : MonoBehaviour
    {
        #region Variables & Properties
        [SerializeField] WindowHandlerBase window = null;
        [SerializeField] ShopManager shopMan = null;
        [SerializeField] WindowHandlerBase shopWindow = null;

        [Tooltip("Pop up to encourage the player to watch a pop up.")]
        [SerializeField] private CardsAdShowAdPopUp showAdPopUp = null;

        [Tooltip("Pop up to claim the reward.")]
        [SerializeField] private CardsAdClaimPopUp claimInfoPopUp = null;

        [Tooltip("Pop up to pick cards.")]
        [SerializeField] private CardsAdShowCards showCardsPopUp = null;

        //Chances for each card quality depending on the upgrades, where each one is a quality.
        [Tooltip("Chances for cards for each level bought.")]
        [SerializeField] private IntegerList[] cardChances;

        //Bonus
        [SerializeField] private CardsAdBonusHandler extraCardBonus;
        [SerializeField] private CardsAdBonusHandler increaseChancesBonus;

        [SerializeField] private PopUpImageHandler imgBuyPopUp = null;

        /// <summary>
        /// Charged once per card in getCard when ads can't be watched, and shown in goldTxt and in
        /// the confirm text.
        /// </summary>
        [Tooltip("Cost of buying the bonus with gold instead of ads.")]
        [SerializeField] private ObscuredInt goldCost;

        [Tooltip("Reference for the title.")]
        [SerializeField] private Text titleTxt = null;
        [Tooltip("Reference for the description of the pop up.")]
        [SerializeField] private Text descriptionTxt = null;

        [Tooltip("Panel to show when ads are not available to the platform.")]
        [SerializeField] private GameObject goldGO = null;
        [Tooltip("Panel to show when ads are not available to the platform.")]
        [SerializeField] private GameObject changeTextGo = null;
        [SerializeField] private GameObject cameraArrowImageBig = null;
        [SerializeField] private GameObject cameraArrowImageSmall = null;
        [Tooltip("Reference to the gold text")]
        [SerializeField] private Text goldTxt = null;

        /// <summary>
        /// Item of the bonus whose buy pop up was opened last; onBoughtItem reads its gold and id,
        /// so BuyExtraCardBonus or BuyExtraChancesLevel must set it first.
        /// </summary>
        private IAP.ShopItemData buyItem;

        //Bonus values
        private ObscuredInt cardsKept = 1;
        /// <summary>
        /// Row of cardChances used for dealing; it starts at the first row and each bought level
        /// adds one.
        /// </summary>
        private int activeChancesIndex = 0;

        /// <summary>
        /// Reference to the window.
        /// </summary>
        public WindowHandlerBase Window
        {
            get { return window; }
        }

        /// <summary>
        /// An array of probabilities for a better card, for each index plus one if bought as a level.
        /// </summary>
        public IntegerList[] CardChances
        {
            get { return cardChances; }
        }

        /// <summary>
        /// How many cards to keep in Prize Pool after player claims.
        /// </summary>
        public ObscuredInt CardsKept
        {
            get { return cardsKept; }
        }

        /// <summary>
        /// The index get better chances for better cards.
        /// </summary>
        public int ActiveChancesIndex
        {
            get { return activeChancesIndex; }
        }

        #endregion

        #region Actions & Events
        public delegate void Action();

        /// <summary>
        /// Event triggered when player bought the card extra.
        /// </summary>
        public event Action BoughtBooster;

        /// <summary>
        /// Event triggered when the player claimed a card.
        /// </summary>
        public event Action ClaimedCard;
        #endregion

        #region InitializationSetup Functions


        private void Awake()
        {
            // Finishing the card picks closes this whole window.
            showCardsPopUp.CompletedEvent += onCompleted;

            checkBonusButtons();

            goldTxt.text = goldCost.ToString();
            // The gold price panel and the alternate text appear only when no ad can be watched,
            // and the camera arrows only when one can, so only one set shows at a time.
            goldGO.SetActive(!AdsFrameworkManagerAdapter.Instance.CanWatchAd());
            changeTextGo.SetActive(!AdsFrameworkManagerAdapter.Instance.CanWatchAd());
            cameraArrowImageBig.SetActive(AdsFrameworkManagerAdapter.Instance.CanWatchAd());
            cameraArrowImageSmall.SetActive(AdsFrameworkManagerAdapter.Instance.CanWatchAd());

            if (AdsFrameworkManagerAdapter.Instance.CanWatchAd())
            {
                titleTxt.text = "Mystery Card!";
                descriptionTxt.text = "Watch a short ad and get a free mystery card! You can also increase the level of your Ad Reward Booster to receive an even better card!";
            }
            else
            {
                titleTxt.text = "Mystery Card!";
                descriptionTxt.text = "Pay a small fee to get a Mystery Card. You can also increase the level of your Reward Booster to receive an even better card!";
            }
        }


        private void onCompleted()
        {
            window.Hide();
        }
        #endregion

        #region Bonuses Interactions
        /// <summary>
        /// Player bought extra cards bonus so let him choose between X amount instead of 1 when watching ads.
        /// </summary>
        public void BuyExtraCardBonus()
        {
            // Both bonus buttons share onBoughtItem, and buyItem records which one opened the pop
            // up.
            buyItem = extraCardBonus.ItemData;

            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, this.onBoughtItem, buyItem.title, buyItem.description, true);
        }

        /// <summary>
        /// Player bought extra chances bonus that increases the chances of getting a better card in the prize pool after ads are watched.
        /// </summary>
        public void BuyExtraChancesLevel()
        {
            buyItem = increaseChancesBonus.ItemData;

            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, this.onBoughtItem, buyItem.title, buyItem.description, true);
        }


        /// <summary>
        /// After player bought the bonus check the buy item.
        /// </summary>
        private void onBoughtItem()
        {
            PopUpManager.Instance.CloseImgBuyPopUp();

            // Having exactly buyItem.gold is enough; only a smaller balance leads to the shop
            // offer.
            if (shopMan.CurrentGold < buyItem.gold)
            {
                PopUpManager.Instance.ShowPopUp(() =>
                {
                    onOpenShop();
                }, "You do not have enough gold. Would you like to visit the shop to get some?");
            }
            else
            {
                shopMan.UseUpGold(buyItem.gold);

                // The id picks the effect: the extra card bonus fixes the kept count at 2, and a
                // chances level moves one row down cardChances. An id matching neither case still
                // spends the gold and raises BoughtBooster without changing a bonus.
                switch ((string)buyItem.id)
                {
                    case "PaysBetter":
                        cardsKept = 2;
                        break;
                    case "IncreaseAdChances":
                        activeChancesIndex++;
                        break;
                }

                if (BoughtBooster != null)
                {
                    BoughtBooster();
                }
            }

            // Runs on both paths, so after a purchase the extra card button hides and the chances
            // button shows the next level and price.
            checkBonusButtons();
        }

        /// <summary>
        /// Close window and opens shop window.
        /// </summary>
        private void onOpenShop()
        {
            PopUpManager.Instance.ClosePopUp();
            window.Hide();

            shopWindow.Show();
        }

        /// <summary>
        /// Sets both bonus values directly, as when loading saved data, and then updates the bonus
        /// buttons to match.
        /// </summary>
        public void ChangeBonuses(int newCardsKept, int newActiveChancesIndex)
        {
            cardsKept = newCardsKept;
            activeChancesIndex = newActiveChancesIndex;

            checkBonusButtons();
        }

        /// <summary>
        /// Gold price of the next chances level, round((index + 1)^1.5 × 49): index 0 gives 49,
        /// index 1 gives 2.83 × 49 ≈ 139, and index 2 gives 5.20 × 49 ≈ 255. It returns -1 once the
        /// index is on the last row of cardChances.
        /// </summary>
        public int GetIncreasedChancesBonus()
        {
            return activeChancesIndex >= cardChances.Length - 1 ? -1 : (int)Math.Round(Math.Pow(activeChancesIndex + 1, 1.5) * 49);
        }


        private void checkBonusButtons()
        {
            // Once the kept count differs from INIT_CARDS_KEPT, the extra card bonus has been
            // bought, so its button is hidden.
            if(cardsKept != INIT_CARDS_KEPT)
            {
                extraCardBonus.gameObject.SetActive(false);
            }

            // On the last row no higher level exists; otherwise the label shows the index plus
            // one, so index 0 reads "lvl 1", and the price comes from GetIncreasedChancesBonus.
            if(activeChancesIndex >= cardChances.Length - 1)
            {
                increaseChancesBonus.gameObject.SetActive(false);
            }
            else
            {
                increaseChancesBonus.ChangeInfo("lvl " + (activeChancesIndex + 1), GetIncreasedChancesBonus());
            }
        }


        #endregion

        #region Ad Handling
        private void addAdListeners()
        {
            // Removing first keeps repeated ShowAd calls from adding a second subscription to each
            // event.
            removeAdListeners();

            AdsFrameworkManagerAdapter.Instance.AdWatchedEvent += onWatchedEvent;
            AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent += onNotWatchedEvent;
        }

        private void removeAdListeners()
        {
            AdsFrameworkManagerAdapter.Instance.AdWatchedEvent -= onWatchedEvent;
            AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent -= onNotWatchedEvent;
        }

        /// <summary>
        /// Kept count with no bonus; comparing cardsKept with it tells whether the extra card bonus
        /// was bought.
        /// </summary>
        public static ObscuredInt INIT_CARDS_KEPT = 1;

        /// <summary>
        /// Open Pop up window and initialize bonus items from saved data.
        /// </summary>
        public void Show()
        {
            // Resets the panels to the ad prompt, so reopening never lands on the claim or picker
            // panel.
            window.Show();
            showAdPopUp.Show();
            claimInfoPopUp.Hide();
            showCardsPopUp.Hide();

            //checks to turn on the extra card if the player has not bought it.
            extraCardBonus.gameObject.SetActive(cardsKept == INIT_CARDS_KEPT);
        }

        /// <summary>
        /// Show advertisiment or if player does not have any more advertisements left.
        /// </summary>
        public void ShowAd()
        {
            // With ads available the result arrives later through the two ad events; otherwise a
            // confirm pop up offers the card for goldCost.
            if (AdsFrameworkManagerAdapter.Instance.CanWatchAd())
            {
                addAdListeners();

                AdsFrameworkManagerAdapter.Instance.ShowInterstitial();
            }
            else
            {
                string title = "Confirm Your Purchase!";
                string description = "Do you want to get a Card for " + goldCost + " Gold Coins?";

                PopUpManager.Instance.ShowPopUp(getCard, title, description);
            }
        }

        private void getCard()
        {
            PopUpManager.Instance.ClosePopUp();
            // Equal gold passes; only a smaller balance shows the offer to visit the shop.
            if (goldCost > shopMan.CurrentGold)
            {
                PopUpManager.Instance.ShowPopUp(() =>
                {
                    closeWindowOpenShop();
                }, "Not enough gold!", "You do not have enough gold. Would you like to visit the shop instead?");
            }
            else
            {
                shopMan.UseUpGold(goldCost);

                // Paying takes the same path as a watched ad, so claim counting and the panel
                // change happen in one place.
                onWatchedEvent();
            }
        }

        private void closeWindowOpenShop()
        {
            PopUpManager.Instance.ClosePopUp();
            // Hides the WindowHandlerBase on this GameObject before the shop window opens.
            GetComponent<WindowHandlerBase>().Hide();
            openShop();
        }

        private void openShop()
        {
            shopWindow.Show();
        }

        private void onNotWatchedEvent()
        {
            // A failed ad drops the listeners and returns to the ad prompt.
            removeAdListeners();

            Show();
        }


        private void onWatchedEvent()
        {
            // CardsAdButtonHandler listens here to count claims against its limit.
            if (ClaimedCard != null)
            {
                ClaimedCard();
            }
            removeAdListeners();

            // The window is shown again if it was hidden, so the claim panel can appear whichever
            // path led here.
            if (!window.IsVisible)
            {
                window.Show();
            }

            //change panel
            showAdPopUp.Hide();
            claimInfoPopUp.Show();
            showCardsPopUp.Hide();
        }

        #endregion


        /// <summary>
        /// Shows cards closed to be chosen.
        /// </summary>
        public void ShowCards()
        {
            showAdPopUp.Hide();
            claimInfoPopUp.Hide();
            // Requires activeChancesIndex to be a valid row of cardChances; purchases stop at the
            // last row because checkBonusButtons hides the button there.
            showCardsPopUp.ShowRandomCards(cardChances[activeChancesIndex].Numbers, cardsKept);
        }

    }
}
