using UnityEngine;

namespace WildWestSaga.IAP
{
    /// <summary>
    /// Shop cell selling a patent card or a patent pack.
    /// </summary>
    public class IAPPatent : IAPCell
    {
        /// <summary>
        /// Turns the cell into the offer for the given card at the given gold cost.
        /// </summary>
        public void SetCardId(int cardId, int cost, Sprite thumb)
        {
            _item.id = cardId.ToString();
            Icon.sprite = thumb;
            ChangeGold(cost);
        }
    }
}
