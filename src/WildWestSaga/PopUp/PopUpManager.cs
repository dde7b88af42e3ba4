/*
 * Single scene-wide entry point that fills in and opens each kind of pop-up, with each kind
 * handled by its own inspector-assigned handler. Callers go through Instance, pass callbacks and
 * texts, and get the handler back to adjust it further (hide a button, change a text). Only the
 * general pop-up keeps extra state here: a flag set by the button text changes, which ClosePopUp
 * uses to put the texts back to their defaults. Each other pop-up has a matching Close method that
 * its no action points to.
 */
using UnityEngine;
using UnityEngine.Events;
using WildWestSaga.PopUpReset;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.PopUp
{ 
    public class PopUpManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null for any caller that runs before this object wakes; if two
        /// managers exist, the last one to wake wins.
        /// </summary>
        public static PopUpManager Instance { get; private set; }

        [SerializeField]
        private PopUpHandler popUpHandler;

        [SerializeField]
        private PopUpCostHandler popUpCostHandler;

        [SerializeField]
        private PopUpChangeUsernameHandler popUpChangeUsernameHandler;

        [SerializeField]
        private PopUpHandler popUpVoucherHandler;

        [SerializeField]
        private PopUpHandler popUpMaintenanceHandler;

        [SerializeField]
        private PopUpCrossPlatformHandler popUpCrossPlatformHandler;

        [SerializeField]
        private PopUpHandler popUpCrossPlatformWarningHandler;

        [SerializeField]
        private PopUpImageHandler imgBuyPopUp;

        [SerializeField]
        private SimplePopUpHandler simplePopUp;

        [SerializeField]
        private PopUpPatentsPackHandler patentsPackPopUp;

        [SerializeField]
        public PopUpResetHandler resetPopUp;

        /// <summary>
        /// Set true by ChangeYesButtonText or ChangeNoButtonText; tells ClosePopUp to restore the
        /// default texts and keyboard input.
        /// </summary>
        private bool returnBtnTxtsToDefault = false;
        private string yesDefaultStr = "yep";
        private string noDefaultStr = "nope";

        private void Awake()
        {
            Instance = this;
            // Routes the general pop-up's own close event through ClosePopUp, so a close from the
            // pop-up also restores the button texts. The other handlers are not subscribed.
            popUpHandler.CloseEvent += ClosePopUp;
        }

        #region Normal pop up
        
        /// <summary>
        /// Both actions are passed straight to the handler; the overloads below that omit an action
        /// put ClosePopUp in its place.
        /// </summary>
        public PopUpHandler ShowPopUp(UnityAction yesAction, UnityAction noAction, string titleStr, string descriptionStr)
        {
            popUpHandler.UpdatePopUpInfo(yesAction, noAction, titleStr, descriptionStr);
            popUpHandler.Show();
            return popUpHandler;
        }

        public PopUpHandler ShowPopUp(UnityAction yesAction, UnityAction noAction, string onlyDescriptionStr)
        {
            popUpHandler.UpdatePopUpInfo(yesAction, noAction, onlyDescriptionStr);
            popUpHandler.Show();
            return popUpHandler;
        }

        public PopUpHandler ShowPopUp(UnityAction yesAction, string titleStr, string descriptionStr)
        {
            return ShowPopUp(yesAction, 
                             delegate() { ClosePopUp(); }, 
                             titleStr, descriptionStr);
        }

        public PopUpHandler ShowPopUp(string titleStr, string descriptionStr)
        {
            // With no actions given, both buttons just close the pop-up.
            return ShowPopUp(delegate () { ClosePopUp(); },
                             delegate () { ClosePopUp(); },
                             titleStr, descriptionStr);
        }

        public PopUpHandler ShowPopUp(UnityAction yesAction, string onlyDescriptionStr)
        {
            return ShowPopUp(yesAction, delegate () { ClosePopUp(); }, onlyDescriptionStr);
        }

        public PopUpHandler ShowPopUp(string onlyDescriptionStr)
        {
            return ShowPopUp(delegate () { ClosePopUp(); }, 
                             delegate () { ClosePopUp(); }, 
                             onlyDescriptionStr);
        }

        public void ClosePopUp()
        {
            popUpHandler.Hide();

            if (returnBtnTxtsToDefault)
            {
                changeButtonTextsToDefault();
                // Cleared here, so only the close after a change rewrites both texts to "yep" and
                // "nope".
                returnBtnTxtsToDefault = false;

                // Keyboard input is switched back on only in this branch, that is, only when a
                // button text had been changed before the close.
                popUpHandler.GetComponent<WindowHandlerBase>().CheckKeyboardInput = true;
            }
        }

        /// <summary>
        /// Turns off both ways of dismissing the general pop-up other than its buttons. Call it
        /// after showing.
        /// </summary>
        public void DisableCloseOnInputOrFade()
        {
            popUpHandler.GetComponent<WindowHandlerBase>().CheckKeyboardInput = false;
            popUpHandler.DisableClickOnFade();
        }

        public void HideYesButton()
        {
            popUpHandler.HideYesButton();
        }

        public void HideNoButton()
        {
            popUpHandler.HideNoButton();
        }

        /// <summary>
        /// The changed text stays until the next ClosePopUp, which sets it back to yesDefaultStr.
        /// </summary>
        public void ChangeYesButtonText(string newString)
        {
            popUpHandler.ChangeYesText(newString);

            returnBtnTxtsToDefault = true;
        }

        public void ChangeNoButtonText(string newString)
        {
            popUpHandler.ChangeNoText(newString);

            returnBtnTxtsToDefault = true;
        }

        private void changeButtonTextsToDefault()
        {
            popUpHandler.ChangeYesText(yesDefaultStr);
            popUpHandler.ChangeNoText(noDefaultStr);
        }

        /// <summary>
        /// The cost is set before the info and Show, on the cost handler instead of the general
        /// one; its no action is whatever the caller passes.
        /// </summary>
        public PopUpCostHandler ShowCostBuyPopUp(UnityAction buyAction, UnityAction noAction, string titleStr, string descriptionStr, int cost)
        {
            popUpCostHandler.UpdateCost(cost);
            popUpCostHandler.UpdatePopUpInfo(buyAction, noAction, titleStr, descriptionStr);
            popUpCostHandler.Show();
            return popUpCostHandler;
        }
        #endregion

        #region Change username pop up
        /// <summary>
        /// Should use a different pop up handler because there is no close event and need the InputField.
        /// </summary>
        public PopUpChangeUsernameHandler ShowChangeUsernamePopUp(UnityAction yesAction, string titleStr, string descriptionStr)
        {
            // Clearing runs on every opening, before the info is set and the pop-up is shown. Its
            // no action is CloseChangeUsernamePopUp.
            popUpChangeUsernameHandler.ClearUsername();            
            popUpChangeUsernameHandler.UpdatePopUpInfo(yesAction, delegate () { CloseChangeUsernamePopUp(); }, titleStr, descriptionStr);
            popUpChangeUsernameHandler.Show();
            return popUpChangeUsernameHandler;
        }
        #endregion

        #region Cross platform
        public PopUpCrossPlatformHandler ShowCrossPlatformPopUp()
        {
            popUpCrossPlatformHandler.UpdatePopUpInfo();
            popUpCrossPlatformHandler.Show();
            return popUpCrossPlatformHandler;
        }

        public PopUpHandler ShowCrossPlatformWarningPopUp()
        {
            popUpCrossPlatformWarningHandler.Show();
            return popUpCrossPlatformWarningHandler;
        }
        #endregion

        #region Voucher popup
        public PopUpHandler ShowVoucherPopUp(UnityAction yesAction, string titleStr)
        {
            // Voucher pop-up has a title only: the description is passed as an empty string.
            popUpVoucherHandler.UpdatePopUpInfo(yesAction, delegate () { CloseVoucherPopUp(); }, titleStr, string.Empty);
            popUpVoucherHandler.Show();
            return popUpVoucherHandler;
        }

        public void CloseVoucherPopUp()
        {
            popUpVoucherHandler.Hide();
        }
        #endregion

        #region Maintenance popup
        public PopUpHandler ShowMaintenancePopUp()
        { 
            // Its only action hides it; the no action is null and the no button is hidden after
            // Show.
            popUpMaintenanceHandler.UpdatePopUpInfo(delegate () { popUpMaintenanceHandler.Hide(); }, null);
            popUpMaintenanceHandler.Show();
            popUpMaintenanceHandler.HideNoButton();
            return popUpMaintenanceHandler;
        }
        #endregion

        #region Image pop up
        public PopUpImageHandler ShowImageBuyPopUp(IAP.ShopItemData item, UnityAction buyAction, string titleStr, string descriptionStr, bool isCostGold)
        {
            // Cost, icon and banner all come from the shop item; isCostGold is passed through to
            // the cost display.
            imgBuyPopUp.UpdateCost(item.cost, isCostGold);
            imgBuyPopUp.UpdateImages(item.icon, item.banner);
            imgBuyPopUp.UpdatePopUpInfo(buyAction, CloseImgBuyPopUp, titleStr, descriptionStr);
            imgBuyPopUp.Show();
            return imgBuyPopUp;
        }

        public PopUpPatentsPackHandler ShowPatentsPackBuyPopUp(IAP.ShopItemData item, UnityAction buyAction, string titleStr, string descriptionStr, bool isCostGold)
        {
            patentsPackPopUp.UpdateCost(item.cost, isCostGold);
            // The item's id picks the pack sprite; an id with no sprite only logs an error.
            patentsPackPopUp.UpdatePack(item.id);
            // The no action hides this pack pop-up.
            patentsPackPopUp.UpdatePopUpInfo(buyAction, ClosePatentPackBuyPopUp, titleStr, descriptionStr);
            patentsPackPopUp.Show();
            return patentsPackPopUp;
        }
        #endregion

        #region Simple pop up
        public SimplePopUpHandler ShowHelpPopUp(string newTxt)
        {
            simplePopUp.UpdateOnlyDescriptionText(newTxt);
            simplePopUp.Show();
            return simplePopUp;
        }
        #endregion

        public void CloseCostPopUp()
        {
            popUpCostHandler.Hide();
        }

        public void CloseImgBuyPopUp()
        {
            imgBuyPopUp.Hide();
        }

        public void CloseChangeUsernamePopUp()
        {
            popUpChangeUsernameHandler.Hide();
        }
        public void ClosePatentPackBuyPopUp()
        {
            patentsPackPopUp.Hide();
        }
    }
}
