/*
 * A yes/no pop-up that shows an integer cost. Its description-only UpdatePopUpInfo only logs an
 * error and registers no button actions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WildWestSaga.PopUp
{
    public class PopUpCostHandler : PopUpHandler
    {
        [SerializeField]
        Text costTxt = null;

        public void UpdateCost(int cost)
        {
            costTxt.text = cost.ToString();
        }

        public override void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction, string onlyDescriptionStr)
        {
            Debug.LogError("Only description isn't available in cost pop up and shouldn't be used.");
        }
    }
}
