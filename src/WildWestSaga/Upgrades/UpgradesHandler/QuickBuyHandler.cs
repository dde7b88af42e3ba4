/*
 * Quick-buy row for the upgrades screen. UpdateCost stores availability and writes a compact cost
 * string. Interactable switches the button, the text colours, and the visibility of the cost and
 * icon between an active look and a greyed-out look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Upgrades.UpgradesHandler
{
    public class QuickBuyHandler : BaseUpgradeHandler
    {
        public Text title;

        public Text description;

        public Text cost;

        public Image icon;

        public Button btn;

        public void UpdateCost(InfiniteNumber cost, bool newIsAvailable)
        {
            IsAvailable = newIsAvailable;

            // The parameter hides the cost Text field, so this formats the InfiniteNumber argument
            // into the base's cost text reference, with 3 as ToStringMinimal's last argument.
            componentsRefs.CostText.text = cost.ToStringMinimal(string.Empty, false, 3);
        }

        public void Interactable(bool flag)
        {
            if (flag)
            {
                btn.interactable = true;
                title.color = new Color32(255, 211, 36, 255);
                description.color = Color.white;
                cost.enabled = true;
                icon.enabled = true;
            }
            else
            {
                btn.interactable = false;
                // The disabled look tints both texts dark and partly transparent (alpha 150 of
                // 255).
                title.color = new Color32(45, 37, 37, 150);
                description.color = new Color32(45, 37, 37, 150);
                cost.enabled = false;
                icon.enabled = false;
            }
        }
    }
}
