/*
 * Fills one row of a stats panel. ChangeId sets the business id, icon and name. ChangeModifier and
 * ChangeDiscount turn multipliers into percentage text and show "-" when the result is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Cards;

namespace WildWestSaga.businessStats
{
    /// <summary>
    /// Business stats frame.
    /// </summary>
    public class BusinessStatsFrame : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text nameTxt;
        [SerializeField]
        private Text modifierTxt;
        [SerializeField]
        private Text discountTxt;

        public int BusinessId { get; private set; }

        /// <summary>
        /// Changes the id of the business shown.
        /// </summary>
        /// <param name="newId">New identifier.</param>
        public void ChangeId(int newId, string name, Sprite newIcon)
        {
            BusinessId = newId;
            icon.sprite = newIcon;
            nameTxt.text = name;
        }

        /// <summary>
        /// Changes the modifier.
        /// </summary>
        /// <param name="modifier">New modifier.</param>
        public void ChangeModifier(double modifier)
        {
            // The modifier is a multiplier, so 1 means no bonus: 1.25 becomes 0.25 and shows
            // "25%", and 1 shows "-". The int cast truncates, so 1.257 also shows 25%.
            modifier--;
            double percent = 0;
            if (modifier != 0)
            {
                percent = ((int)(modifier * 100));
            }
            modifierTxt.text = percent == 0 ? "-" : percent + "%";
        }

        /// <summary>
        /// Changes the discount.
        /// </summary>
        /// <param name="discount">New discount.</param>
        public void ChangeDiscount(double discount, int i)
        {
            double percent = 0;
            // The discount is a divisor shown as the share saved: 4 gives 100 - 25 = 75%. Both 1
            // and 0 show "-".
            if (discount != 1 && discount != 0)
            {
                percent = 100f - ((1 / (float)discount) * 100);
            }
            string value = string.Empty;
            if (percent == 0)
            {
                value = "-";
            }
            else if ((int)percent >= 99)
            {
                // From 99% up, the text keeps up to five decimals instead of rounding: 200 gives
                // 99.5%.
                value = percent.ToString(".#####") + "%";
            }
            else
            {
                // Below 99%, the value is rounded to a whole percent: 3 gives 66.67 and shows
                // "67%".
                value = Mathf.Round((float)percent) + "%";
            }
            discountTxt.text = value;
        }
    }
}
