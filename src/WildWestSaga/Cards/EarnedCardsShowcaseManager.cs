using System.Collections.Generic;
using UnityEngine;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.CardsBoost;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Cards
{
    /// <summary>
    /// Window that shows the cards just earned, already added to the collection, face up with the
    /// levels they reached.
    /// </summary>
    public class EarnedCardsShowcaseManager : MonoBehaviour
    {
        [Tooltip("Window shown by this manager.")]
        [SerializeField] private WindowHandlerBase window;
        [Tooltip("Card slot prefab, with a CardPreview and a CardShowcaseHandler.")]
        [SerializeField] private GameObject cardSlotPrefab;
        [Tooltip("Card slots container.")]
        [SerializeField] private Transform cardContainer;
        [Tooltip("Reference to the cards manager to read the amounts owned.")]
        [SerializeField] private CardsManager cardsMan;
        [Tooltip("Window that shows a clicked card.")]
        [SerializeField] private CardShowInfoHandler showInfoHandler;

        private List<CardPreview> slots = new List<CardPreview>();

        /// <summary>
        /// Slots are reused from one call to the next, and more are made when there are more cards.
        /// </summary>
        public void ShowCards(List<int> ids)
        {
            window.Show();
            int i;
            for (i = 0; i < ids.Count; i++)
            {
                if (i == slots.Count)
                {
                    GameObject go = Instantiate(cardSlotPrefab);
                    go.transform.SetParent(cardContainer, false);
                    go.GetComponent<CardShowcaseHandler>().SetShowInfoReference(showInfoHandler);
                    slots.Add(go.GetComponent<CardPreview>());
                }
                slots[i].gameObject.SetActive(true);
                slots[i].GetComponent<CardShowcaseHandler>().SetCard(ids[i]);
                slots[i].SetCardId(ids[i], cardsMan.CardAmounts[ids[i]], false, true);
            }
            //hide the other slots
            for (; i < slots.Count; i++)
            {
                slots[i].gameObject.SetActive(false);
            }
        }
    }
}
