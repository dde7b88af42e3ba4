using UnityEngine;
using UnityEngine.UI;

using WildWestSaga.IAP;
using static WildWestSaga.CardsAd.CardsAdManager;

namespace WildWestSaga.CardsAd
{
    //Holds information about a bonus that can be bought with gold
    public class CardsAdBonusHandler : MonoBehaviour
    {
        #region Variables & Properties

        [SerializeField] private Text descriptionTxt = null;
        [SerializeField] private Text costTxt = null;

        [Tooltip("Optional data for the in app purchase.")]
        [SerializeField] private ShopItemData itemData = null;
        [Tooltip("Optional data for the in app purchase.")]
        [SerializeField] private ShopItemData webGLItemData = null;

        /// <summary>
        /// Shop item data for the bonus that can be bought.
        /// </summary>
        public ShopItemData ItemData
        {
            get { return itemData; }
        }

        #endregion

        /// <summary>
        /// Pushes the inspector gold value through ChangeGold so the cost label matches the item
        /// data from the start.
        /// </summary>
        private void Awake()
        {
            ChangeGold(ItemData.gold);
        }

        #region IAP
        /// <summary>
        /// Changes the amount of gold to be given if bought.
        /// </summary>
        /// <param name="newGold">New amount of gold.</param>
        public void ChangeGold(int newGold)
        {
            ItemData.ChangeGold(newGold);
            costTxt.text = ItemData.cost;
        }
        #endregion

        /// <summary>
        /// The cost is stored as the item's gold amount, so buying takes exactly the shown cost;
        /// the description label is optional.
        /// </summary>
        public void ChangeInfo(string newDescription, int newCost)
        {
            ChangeGold(newCost);
            if (descriptionTxt != null)
            {
                descriptionTxt.text = newDescription;
            }
        }
    }
}
