/*
 * Fills a buy window's title, description, cost and icon from the caller's values and shows it.
 * The WindowHandlerBase on the same GameObject is looked up on the first call and reused
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

using WildWestSaga.WindowHandlers;

namespace WildWestSaga.CardsBoost
{
    public class BoosterBuyHandler : MonoBehaviour
    {
        [SerializeField] private Text titleTxt = null;
        [SerializeField] private Text descriptionTxt = null;
        [SerializeField] private Text buttonCostTxt = null;
        [SerializeField] private Image iconImg = null;

        private WindowHandlerBase window;


        public void ShowBuyWindow(string titleStr, string descriptionStr, int cost, Sprite newIcon)
        {
            if(window == null)
            {
                window = GetComponent<WindowHandlerBase>();
            }

            titleTxt.text = titleStr;
            descriptionTxt.text = descriptionStr;
            buttonCostTxt.text = cost.ToString();
            iconImg.sprite = newIcon;

            window.Show();
        }
    }
}
