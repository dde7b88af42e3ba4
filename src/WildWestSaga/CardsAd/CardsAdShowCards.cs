/*
 * Deals the preview cards face down. Each card gets a quality rolled from weighted chances and a
 * random id from that quality's pool in the game data. The player flips and keeps up to
 * cardsKeptAmount of them, and CardsManager records each kept card. When the limit is reached,
 * every card is flipped, counts are refreshed, and after half a second the close button appears.
 * ShowRandomCards must run before any pick, because it creates the selection set and sets the
 * limit. Awake wires every preview's events to this class.
 */
using WildWestSaga.Cards;
using WildWestSaga.CardsBoost;
using WildWestSaga.SaveLoadData;
using WildWestSaga.Cards.ShowInfo;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace WildWestSaga.CardsAd
{
    public class CardsAdShowCards : MonoBehaviour
    {
        #region Variables & Properties
        [Tooltip("Close button that is shown when player has selected all cards.")]
        [SerializeField] GameObject closeGo = null;

        [SerializeField] private CardPreview[] cardsPreview = null;
        [SerializeField] private Text cardsDescription = null;

        /// <summary>
        /// Number of picks allowed in the current deal, set from the caller's kept count.
        /// </summary>
        private int cardsKeptAmount;
        /// <summary>
        /// Kept previews for the current deal; a set, so a card counts once however often it is
        /// tapped.
        /// </summary>
        private HashSet<CardPreview> cardsSelected;
        /// <summary>
        /// Ids of the kept cards and a cursor over them, rebuilt each time the pick limit is
        /// reached.
        /// </summary>
        private int[] cardsKeptToShow;
        private int cardsKeptToShowIndex;
        #endregion

        #region Actions & Events
        public delegate void Action();
        /// <summary>
        /// CardsAdManager subscribes here to hide its window.
        /// </summary>
        public Action CompletedEvent;
        #endregion

        #region InitializationSetup Functions
        [SerializeField] private CardsManager cardsMan = null;
        [SerializeField] private CardShowInfoHandler cardInfoWindow = null;


        private void Awake()
        {
            // Every preview reports picks and info requests here; the byte counter assumes fewer
            // than 256 previews.
            for (byte i = 0; i < cardsPreview.Length; i++)
            {
                cardsPreview[i].SelectedCardEvent += onSelectedCard;
                cardsPreview[i].ShowMoreInfoEvent += onShowMoreInfo;
            }
        }

        private void onShowMoreInfo(int id)
        {
            // Card details open only after all picks are made, so an info tap can't be confused
            // with a pick.
            if (cardsSelected.Count == cardsKeptAmount)
            {
                cardInfoWindow.ShowCard(id, false, true);
                //this disable the bottom buttons in the info page because you could accidentally equip a card even if you've select the cards.
                cardInfoWindow.ShowBottomButtons(false);
            }
        }

        /// <summary>
        /// Picks past the kept amount and a repeated pick of the same card (a tap while it still
        /// flips) do nothing.
        /// </summary>
        private void onSelectedCard(CardPreview card)
        {
            if (cardsSelected.Count < cardsKeptAmount && !cardsSelected.Contains(card))
            {
                // The card is added first, so the refreshed amount already includes this copy.
                cardsMan.AddCard(card.CardId);
                card.RefreshData(cardsMan.CardAmounts[card.CardId]);
                card.FlipCard();
                card.Dim(false);
                card.ScaleUpCard(false);

                if (!cardsSelected.Contains(card))
                {
                    cardsSelected.Add(card);
                }

                checkToShowCards();
            }
        }


        private void checkToShowCards()
        {
            // Only the pick that reaches the limit reveals the deal, because picks beyond the
            // limit are ignored.
            if (cardsSelected.Count == cardsKeptAmount)
            {
                cardsDescription.gameObject.SetActive(false);

                for (byte i = 0; i < cardsPreview.Length; i++)
                {
                    // FlipCard is called on every preview, the kept ones included.
                    cardsPreview[i].FlipCard();
                }

                cardsKeptToShow = new int[cardsSelected.Count];
                byte cardsToShowIndex = 0;
                // Ids are copied in HashSet enumeration order, which need not match the order of
                // picking.
                foreach (CardPreview card in cardsSelected)
                {
                    cardsKeptToShow[cardsToShowIndex++] = card.CardId;
                }

                cardsKeptToShowIndex = 0;
                for (byte i = 0; i < cardsPreview.Length; i++)
                {
                    if (cardsSelected.Contains(cardsPreview[i]))
                    {
                        cardsPreview[i].RefreshData(cardsMan.CardAmounts[cardsPreview[i].CardId]);
                    }
                    else
                    {
                        // Unkept cards show their stored amount plus one, with the second argument
                        // true.
                        cardsPreview[i].RefreshData(cardsMan.CardAmounts[cardsPreview[i].CardId] + 1, true);
                    }
                }

                // Calls onTakeCard by name after 0.5 s, giving the flips time to play.
                Invoke("onTakeCard", .5f);
            }
        }

        private void onTakeCard()
        {
            // Each call moves the cursor forward; while the value before the increment is below
            // the number of kept ids, the close button appears, and otherwise CompletedEvent is
            // raised.
            if (cardsKeptToShowIndex++ < cardsKeptToShow.Length)
            {
                closeGo.SetActive(true);
            }
            else if (CompletedEvent != null)
            {
                CompletedEvent();
            }
        }

        /// <summary>
        /// Enable Pop Up.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Disable Pop Up.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Show pop up with random cards with probabilities to get a better card.
        /// </summary>
        /// <param name="chances">Chances for the cards depending on their quality.</param>
        /// <param name="newCardsKept">Amount of cards to select out of the packet and keep.</param>
        public void ShowRandomCards(int[] chances, int newCardsKept)
        {
            closeGo.SetActive(false);
            // The set is created on the first deal and cleared on later ones, so earlier picks
            // never count against a new deal.
            if (cardsSelected == null)
            {
                cardsSelected = new HashSet<CardPreview>();
            }
            else
            {
                cardsSelected.Clear();
            }

            Show();

            cardsKeptAmount = newCardsKept;

            // The prompt uses the singular only for one pick, for example "Select 2 cards" when
            // two may be kept.
            if (cardsKeptAmount == 1)
            {
                cardsDescription.text = "Select a card";
            }
            else
            {
                cardsDescription.text = "Select " + cardsKeptAmount + " cards";
            }

            //load pool of cards by quality:
            List<int> masterCards;
            List<int> plainCards;
            List<int> specialCards;
            List<int> uniqueCards;
            List<int> exoticCards;

            // Fills one list of card ids for each quality; every pool that the roll can reach must
            // hold at least one id.
            GameDataHandler.Instance.GetCardsByQualityType(out masterCards, out plainCards, out specialCards, out uniqueCards, out exoticCards);

            //generate random cards to unlock with given chances.
            //sum of chances:
            int chancesSum = 0;
            // The roll below spans the total of all weights, so the weights don't need to add up
            // to 100.
            foreach (int chance in chances)
            {
                chancesSum += chance;
            }

            for (byte i = 0; i < cardsPreview.Length; i++)
            {
                bool exoticChanceActive = false;
                // The upper bound is exclusive, so the roll covers 0 to chancesSum - 1. For
                // example, weights {50,30,20} give a roll in 0..99, and 0..49 picks the first
                // quality.
                int randomChance = UnityEngine.Random.Range(0, chancesSum);

                // Stays Master if no running sum exceeds the roll; when every weight is zero the
                // roll is 0, so this happens.
                CardQualityType cardQuality = CardQualityType.Master;
                int sumTotal = 0;
                for (byte j = 0; j < chances.Length; j++)
                {
                    sumTotal += chances[j];

                    // The first index whose running sum exceeds the roll wins. With weights
                    // 60,25,10,5 a roll of 87 passes sums 60 and 85 and stops at 95, so j is 2 and
                    // the quality is the one with value 2.
                    if (randomChance < sumTotal)
                    {
                        // Exotic rolls use a flag and their own pool rather than the switch below.
                        if(j == (byte)CardQualityType.Exotic)
                        {
                            exoticChanceActive = true;
                        }
                        else
                        {
                            cardQuality = (CardQualityType)j;
                        }

                        break;
                    }
                }

                // Stays 0 for a quality that has no pool, after the error is logged.
                int id = 0;
                if (exoticChanceActive)
                {
                    id = exoticCards[UnityEngine.Random.Range(0, exoticCards.Count)];
                }
                else
                {
                    switch (cardQuality)
                    {
                        case CardQualityType.Master:
                            id = masterCards[UnityEngine.Random.Range(0, masterCards.Count)];
                            break;
                        case CardQualityType.Plain:
                            id = plainCards[UnityEngine.Random.Range(0, plainCards.Count)];
                            break;
                        case CardQualityType.Special:
                            id = specialCards[UnityEngine.Random.Range(0, specialCards.Count)];
                            break;
                        case CardQualityType.Unique:
                            id = uniqueCards[UnityEngine.Random.Range(0, uniqueCards.Count)];
                            break;
                        default:
                            Debug.LogError("Uknown card quality: " + cardQuality);
                            break;
                    }
                }

                // Each preview shows its id and the amount currently owned before any pick.
                cardsPreview[i].SetCardId(id, cardsMan.CardAmounts[id], true, false);

                // Unpicked cards start scaled down and dimmed; a pick undoes both through
                // Dim(false) and ScaleUpCard(false).
                cardsPreview[i].ScaleDownCard(true);
                cardsPreview[i].Dim(true);
            }
            // The pick prompt shows only while picking; it is hidden again once the limit is
            // reached.
            cardsDescription.gameObject.SetActive(true);
        }
        #endregion
    }
}
