using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace WildWestSaga.IAP
{
    /// <summary>
    /// One item the game sells: its texts, art, price and what kind of item it is.
    /// </summary>
    [Serializable]
    public class ShopItemData
    {
        /// <summary>
        /// Store product id, booster name, pack name, or a card id for patents.
        /// </summary>
        public ObscuredString id;

        public string title;
        public string description;

        /// <summary>
        /// Longer description for the buy confirmation; "{x}" stands for a computed amount.
        /// </summary>
        public string DescriptionExtended;

        /// <summary>
        /// Price as shown: the gold amount for gold items, the store's price for real-money items.
        /// </summary>
        public string cost;

        /// <summary>
        /// Gold paid for the item, or gold given by a gold pack.
        /// </summary>
        public int gold;

        public Sprite icon;
        public Sprite banner;

        /// <summary>
        /// Extra amount the item gives, such as the hours of profit of a Make It Rain booster.
        /// </summary>
        public float AdditionalValue;

        public IAPManager.ItemType type;

        /// <summary>
        /// Sets the gold amount and shows it as the cost.
        /// </summary>
        public void ChangeGold(int newGold)
        {
            gold = newGold;
            cost = newGold.ToString();
        }
    }
}
