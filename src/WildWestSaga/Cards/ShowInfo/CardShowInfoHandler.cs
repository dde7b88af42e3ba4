using System;
using UnityEngine;
using WildWestSaga.CardsBoost;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Cards.ShowInfo
{
    /// <summary>
    /// Window with one card shown large; its bottom buttons let the player take the card.
    /// </summary>
    public class CardShowInfoHandler : MonoBehaviour
    {
        [Tooltip("Window shown and hidden by this handler.")]
        [SerializeField] private WindowHandlerBase window;
        [Tooltip("Card shown large.")]
        [SerializeField] private CardPreview card;
        [Tooltip("Reference to the cards manager to read the amounts owned.")]
        [SerializeField] private CardsManager cardsMan;
        [Tooltip("Bottom buttons, with the take button.")]
        [SerializeField] private GameObject bottomButtons;

        public event Action TakenCardEvent;

        private Vector3 cardPosition;
        private Vector3 cardScale;

        private void Awake()
        {
            RectTransform cardRect = card.GetComponent<RectTransform>();
            cardPosition = cardRect.anchoredPosition3D;
            cardScale = cardRect.localScale;
        }

        /// <summary>
        /// A preview shows the card as it will be with one more copy. With an origin, the card grows
        /// out of it to its own place.
        /// </summary>
        public void ShowCard(int cardId, bool preview, bool isFlipped, RectTransform origin = null)
        {
            window.Show();
            card.SetCardId(cardId, (int)cardsMan.CardAmounts[cardId] + (preview ? 1 : 0), preview, isFlipped);

            if (origin != null)
            {
                RectTransform cardRect = card.GetComponent<RectTransform>();
                cardRect.position = origin.position;
                cardRect.localScale = Vector3.zero;
                LeanTween.move(cardRect, cardPosition, 0.3f).setEase(LeanTweenType.easeOutSine);
                LeanTween.scale(card.gameObject, cardScale, 0.3f).setEase(LeanTweenType.easeOutSine);
            }
        }

        public void ShowBottomButtons(bool visible)
        {
            bottomButtons.SetActive(visible);
        }

        /// <summary>
        /// Called by the take button.
        /// </summary>
        public void TakeCard()
        {
            window.Hide();
            if (TakenCardEvent != null)
                TakenCardEvent();
        }
    }
}
