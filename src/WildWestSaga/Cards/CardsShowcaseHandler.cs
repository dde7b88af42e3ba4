using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using WildWestSaga.Cards.ShowInfo;
using WildWestSaga.CardsBoost;

namespace WildWestSaga.Cards
{
    /// <summary>
    /// Lists the owned cards in the cards window, each in the grid of its quality, and dims the
    /// cards that boost no business of the current area.
    /// </summary>
    public class CardsShowcaseHandler : MonoBehaviour
    {
        [Tooltip("Card slot prefab, with a CardPreview and a CardShowcaseHandler.")]
        [SerializeField] private GameObject cardSlotPrefab;
        [Tooltip("Grid for each CardQualityType: Master, Plain, Special, Unique, and Multi for the triple cards.")]
        [SerializeField] private RectTransform[] grids;
        [Tooltip("Window that shows a clicked card.")]
        [SerializeField] private CardShowInfoHandler showInfoHandler;

        private ObscuredInt[] cardAmounts;
        private Dictionary<int, CardPreview> slots = new Dictionary<int, CardPreview>();

        /// <summary>
        /// Adds a slot for each newly owned card and refreshes the others, since a Leader card's
        /// gain depends on the other cards of its type.
        /// </summary>
        public void UpdateCardAmounts(ObscuredInt[] newCardAmounts)
        {
            cardAmounts = newCardAmounts;
            // Id 0 is no card.
            for (int id = 1; id < cardAmounts.Length; id++)
            {
                if (cardAmounts[id] > 0)
                {
                    CardPreview slot;
                    if (slots.TryGetValue(id, out slot))
                        slot.RefreshData(cardAmounts[id], false);
                    else
                        addSlot(id);
                }
            }
        }

        public void UpdateActiveBusinessIds()
        {
            foreach (KeyValuePair<int, CardPreview> slot in slots)
            {
                slot.Value.Dim(!boostsActiveArea(slot.Key));
            }
        }

        /// <summary>
        /// Drops every slot and lists the stored amounts again in id order, so cards no longer
        /// owned after a save is loaded leave the showcase.
        /// </summary>
        public void resetList()
        {
            foreach (CardPreview slot in slots.Values)
            {
                Destroy(slot.gameObject);
            }
            slots.Clear();
            UpdateCardAmounts(cardAmounts);
        }

        private void addSlot(int id)
        {
            GameObject go = Instantiate(cardSlotPrefab);
            int grid = CardsBoostManager.IsTripleCard(id) ? (int)CardQualityType.Multi : (int)CardsBoostManager.GetCardQualityType(id);
            go.transform.SetParent(grids[grid], false);

            CardShowcaseHandler showcase = go.GetComponent<CardShowcaseHandler>();
            showcase.SetCard(id);
            showcase.SetShowInfoReference(showInfoHandler);

            CardPreview slot = go.GetComponent<CardPreview>();
            slot.SetCardId(id, cardAmounts[id], false, true);
            slot.Dim(!boostsActiveArea(id));
            slots[id] = slot;
        }

        /// <summary>
        /// A triple card counts when any of its three types does.
        /// </summary>
        private bool boostsActiveArea(int id)
        {
            if (CardsBoostManager.IsTripleCard(id))
            {
                TripleCardInfo info = CardsBoostManager.manager.GetTripleCardInfo(CardsBoostManager.GetCardType(id), CardsBoostManager.GetSlot(id));
                return isActive(info.cardType) || isActive(info.secondType) || isActive(info.discountType);
            }
            return isActive(CardsBoostManager.GetCardType(id));
        }

        private bool isActive(CardType type)
        {
            if (type == CardType.ALL)
                return true;
            // The business id is the type value minus one, as in CardPreview.
            foreach (ObscuredInt businessId in GameProgressStatics.ActiveBusinessIds)
            {
                if ((int)businessId == (int)type - 1)
                    return true;
            }
            return false;
        }
    }
}
