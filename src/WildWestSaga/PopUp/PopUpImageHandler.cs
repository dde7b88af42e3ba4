/*
 * A yes/no pop-up with an icon and a cost label whose gold coin image can be toggled. It overrides
 * the description-only info update and the no-label change so they only log errors, because this
 * pop-up supports neither.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WildWestSaga.PopUp
{
    public class PopUpImageHandler : PopUpHandler
    {
        [SerializeField]
        Image icon = null;

        [SerializeField]
        Image badge = null;

        [SerializeField]
        GameObject goldCoinImg = null;

        [SerializeField]
        Text costTxt = null;

        public void UpdateCost(string costStr, bool isGold)
        {
            // The gold coin image is visible only for gold costs. The cost text itself is shown as
            // given.
            goldCoinImg.SetActive(isGold);
            costTxt.text = costStr;
        }

        public void UpdateImages(Sprite newIcon, Sprite newBanner)
        {
            icon.sprite = newIcon;
        }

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
