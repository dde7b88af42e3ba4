/*
 * Buy pop-up that shows one card preview with a cost text. The preview's more-info event opens the
 * card info panel over it, and UpdatePatent sets the preview to a card id with a count one above
 * what the player now holds. The one-string UpdatePopUpInfo and ChangeNoText overrides only log an
 * error.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga.CardsBoost;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.Cards;

namespace WildWestSaga.PopUp
{
    /// <summary>
    /// It contains a card.
    /// </summary>
    public class PopUpPatentHandler : PopUpHandler
    {
        [SerializeField]
        private CardPreview card;

        [SerializeField]
        private CardsManager cardsMan;

        [SerializeField]
        private CardShowInfoHandler cardShowInfo;

        [SerializeField]
        private Text costTxt;

        private void Awake()
        {
            // Subscribed once per component, so every more-info request from the preview reaches
            // onShowMoreInfo.
            card.ShowMoreInfoEvent += onShowMoreInfo;
        }

        public void UpdateCost(string costStr)
        {
            costTxt.text = costStr;
        }

        private void onShowMoreInfo(int cardId)
        {
            // The info panel opens without its bottom buttons and is given the preview's
            // RectTransform.
            cardShowInfo.ShowBottomButtons(false);
            cardShowInfo.ShowCard(cardId, true, true, card.GetComponent<RectTransform>());
        }

        public void UpdatePatent(int cardId)
        {
            // The count shown is the held amount plus one: holding 2 copies of card 7 shows 3.
            card.SetCardId(cardId, (int)cardsMan.CardAmounts[cardId] + 1,
                           true, true, false);
        }

        /// <summary>
        /// Logs an error and leaves the pop-up as it is; callers need the title and description
        /// overload.
        /// </summary>
        public override void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction, string onlyDescriptionStr)
        {
            Debug.LogError("Only description isn't available in image pop up and shouldn't be used.");
        }

        public override void ChangeNoText(string newStr)
        {
            Debug.LogError("No text in no button in image handler pop up.");
        }
    }
}
