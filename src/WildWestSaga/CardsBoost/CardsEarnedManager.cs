/*
 * Deals the cards of a bought pack into a window and lets the player take some of them. GrantCards
 * sets up the window and rolls each shown card's quality from the weighted chances; the Multi slot
 * gives a mystery card from the dummy list. It then picks a random card of that quality and fills
 * a reused CardPreview frame with it. Selecting any card flips them all. Clicking a face-up card
 * opens CardShowInfoHandler, whose TakenCardEvent calls TakeCard. TakeCard hides that frame,
 * raises TakeCardEvent and closes the window once cardsKept cards are taken. The TakenCardEvent
 * subscription is removed when the window hides.
 */
using UnityEngine;
using WildWestSaga.WindowHandlers;
using UnityEngine.UI;
using WildWestSaga.Cards;
using System.Collections.Generic;
using System;
using WildWestSaga.CardsBoost;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.SaveLoadData;

namespace WildWestSaga.CardsBoost
{
    public class CardsEarnedManager : MonoBehaviour
    {
        public delegate void ActionCard(int id);
        public event ActionCard TakeCardEvent;
        private WindowHandlerBase window;
        [Tooltip("GameObject of the card frames available.")]
        [SerializeField] private GameObject[] CardsFrameGo;
        private CardPreview[] cardsPreview;
        [Tooltip("Reference to frame sprite to update the cards with the relevant frames.")]
        [SerializeField] private SpritesArray[] frameSprites;
        [Tooltip("Card frames transform container")]
        [SerializeField] private Transform CardContainer;
        [Tooltip("Description to take cards.")]
        [SerializeField] private Text description;

        public enum CardOpenMode
        {
            GetOne,
            SelectOne,
            GetOneShowAll,
            GetAll
        }

        [Tooltip("Showing card info.")]
        [SerializeField] private CardShowInfoHandler cardInfoHandler;
        /// <summary>
        /// Id of the card last opened in the info handler; TakeCard acts on this id.
        /// </summary>
        private int showingCardId;

        private System.Random rand;

        private int cardsShown;
        private int cardsKept;
        /// <summary>
        /// Reset to zero by each GrantCards and compared with cardsKept in TakeCard.
        /// </summary>
        private int currentlyKept;

        /// <summary>
        /// Guarded by the null check, so window and preview events are subscribed only once,
        /// however many packs are opened.
        /// </summary>
        private void initialisation()
        {
            if (cardsPreview == null)
            {
                window = GetComponent<WindowHandlerBase>();
                window.HideWindowEvent += onHiddenWindow;
                cardsPreview = new CardPreview[CardsFrameGo.Length];
                for (byte i = 0; i < CardsFrameGo.Length; i++)
                {
                    cardsPreview[i] = CardsFrameGo[i].GetComponent<CardPreview>();
                    cardsPreview[i].ShowMoreInfoEvent += showCardDetails;
                    cardsPreview[i].SelectedCardEvent += onSelectedCard;
                }
                rand = new System.Random();
            }
        }

        /// <summary>
        /// The selected card is not used: every preview flips, and FlipCard does nothing on cards
        /// already face up.
        /// </summary>
        private void onSelectedCard(CardPreview card)
        {
            foreach (CardPreview preview in cardsPreview)
            {
                preview.FlipCard();
            }
        }

        private void onHiddenWindow()
        {
            cardInfoHandler.TakenCardEvent -= TakeCard;
        }

        /// <summary>
        /// chances is indexed by CardQualityType value, and the Multi index means a mystery card.
        /// cardsShown may not exceed CardsFrameGo.Length, or the frame indexing below throws.
        /// </summary>
        internal void GrantCards(int[] chances,int newCardsShown, int newCardsKept)
        {
            //Amount of cards shown and kept

            if (newCardsKept == 1)
            {
                description.text = "Take a card";
            }
            else
            {
                description.text = "Take " + newCardsKept + " cards";
            }

            CardContainer.localPosition = Vector3.zero;

            cardInfoHandler.ShowBottomButtons(true);
            // Added per grant and removed in onHiddenWindow, so TakeCard is hooked only while this
            // window is open.
            cardInfoHandler.TakenCardEvent += TakeCard;

            // Must run before window.Show, because it is what fetches window.
            initialisation();
            window.Show();
            //Avoid hide window, when ESC is pressed
            window.CheckKeyboardInput = false;
            cardsShown = newCardsShown;
            cardsKept = newCardsKept;
            currentlyKept = 0;

            //Get the cards
            List<int> masters, plains, specials, uniques, dummies;
            GameDataHandler.Instance.GetCardsByQualityType(out masters, out plains, out specials, out uniques, out dummies);

            //Total of all chances
            byte i = 0;
            int totalChances = 0;
            for (int j = 0; j < chances.Length; j++)
            {
                totalChances += chances[j];
            }

            //Generate cards
            for (; i < cardsShown; i++)
            {
                bool Mystery = false;
                // A weighted draw in the range 0 to totalChances - 1. With chances {50, 30, 15, 5}
                // and a roll of 85, the running sums are 50, 80 and 95, so index 2 is picked.
                int roll = rand.Next(totalChances);

                // Master is the fallback when no slot matches, which happens when every chance is
                // zero and the roll is 0.
                CardQualityType rarity = CardQualityType.Master;
                int cumulative = 0;
                byte iChance = 0;
                for (; iChance < chances.Length; iChance++)
                {
                    cumulative += chances[iChance];
                    if (roll < cumulative)
                    {
                        if (iChance == (byte)CardQualityType.Multi)
                        {
                            Mystery = true;
                        }
                        else
                        {
                            rarity = (CardQualityType)iChance;
                        }
                        break;
                    }
                }
                int cardId;
                if (Mystery)
                {
                    // If the list for the rolled quality is empty, Next(0) returns 0 and indexing
                    // the empty list throws.
                    cardId = dummies[rand.Next(dummies.Count)];
                }
                else
                {
                    switch (rarity)
                    {
                        case CardQualityType.Master:
                            cardId = masters[rand.Next(masters.Count)];
                            break;
                        case CardQualityType.Plain:
                            cardId = plains[rand.Next(plains.Count)];
                            break;
                        case CardQualityType.Special:
                            cardId = specials[rand.Next(specials.Count)];
                            break;
                        case CardQualityType.Unique:
                            cardId = uniques[rand.Next(uniques.Count)];
                            break;
                        default:
                            // Multi is handled above, so only a chance index outside these four
                            // qualities reaches this case.
                            throw new Exception("Uknown card quality: " + rarity);
                    }
                }
                // Frames are reparented into the container and rescaled each time, because they
                // are reused across grants.
                CardsFrameGo[i].SetActive(true);
                CardsFrameGo[i].transform.SetParent(CardContainer, false);
                CardsFrameGo[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                // Level -1 makes RefreshData show the next level. Cards start face down, and
                // Mystery selects the mystery back.
                cardsPreview[i].SetCardId(cardId, -1, true,false,Mystery);
            }
            //hide the other cards
            for (; i < CardsFrameGo.Length; i++)
            {
                // Frames beyond cardsShown stay hidden, so a smaller pack leaves no leftover
                // cards.
                CardsFrameGo[i].SetActive(false);
            }
        }
        
        private void showCardDetails(int id)
        {
            showingCardId = id;
            cardInfoHandler.ShowCard(showingCardId,true, true, null);
        }

        public void TakeCard()
        {
            // Counted even if no shown frame matches showingCardId.
            currentlyKept++;
            // Hide the card
            for (byte i = 0; i < cardsPreview.Length; i++)
            {
                // Only the first shown frame with a matching id is hidden, so duplicate cards are
                // taken one at a time.
                if (CardsFrameGo[i].activeSelf && cardsPreview[i].CardId == showingCardId)
                {
                    CardsFrameGo[i].SetActive(false);
                    break;
                }
            }

            if(TakeCardEvent != null)
            {
                TakeCardEvent(showingCardId);
            }

            //If all the cards have been retrieved close the window.
            if(currentlyKept >= cardsKept)
            {
                
                // Hiding the window also removes the TakenCardEvent subscription through
                // onHiddenWindow.
                window.Hide();
            }
        }
    }
}
