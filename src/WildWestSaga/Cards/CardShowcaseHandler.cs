/*
 * Holds the card id for one clickable showcase slot. When clicked, it asks a shared info handler
 * to show that card beside the slot's RectTransform and to hide its bottom buttons.
 */
using UnityEngine;
using WildWestSaga.Cards.ShowInfo;

namespace WildWestSaga.Cards
{
    public class CardShowcaseHandler : MonoBehaviour
    {
        private CardShowInfoHandler showInfoHandler;
        [SerializeField] private int cardId = -1;

        public void SetCard(int newId)
        {
            cardId = newId;
        }

        public void SetShowInfoReference(CardShowInfoHandler newShowInfoHandler)
        {
            showInfoHandler = newShowInfoHandler;
        }

        public void Clicked()
        {
            if (cardId > -1)
            {
                // SetShowInfoReference must be called first. The default id of -1 makes clicks do
                // nothing.
                showInfoHandler.ShowCard(cardId, false, true, GetComponent<RectTransform>());
                showInfoHandler.ShowBottomButtons(false);
            }
        }
    }
}
