/*
 * Adds yes/no buttons, a title and a description to SimplePopUpHandler. All three UpdatePopUpInfo
 * overloads go through registerYesNoOnclickActions. It replaces each button's listeners and also
 * registers the no action as the fade handler's close callback. The overloads differ in which
 * texts they show: title plus description, or only the base description text. Hiding one button
 * centres the other at x = 0 and remembers its original x so the show methods can put it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WildWestSaga.PopUp
{
    public class PopUpHandler : SimplePopUpHandler
    {
        [SerializeField]
        Button yesBtn = null; // Reference to the yes button to select the default button.
        /// <summary>
        /// A value of 0 means the position has not been captured yet. It is recorded the first time
        /// HideNoButton runs.
        /// </summary>
        float yesX = 0f; // Actual X position of the button, used for hiding and showing the buttons.

        [SerializeField]
        Button noBtn = null;
        float noX = 0f;

        [SerializeField]
        Text titleText = null;

        [SerializeField]
        Text descriptionText = null;

        public virtual void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction, string titleStr, string descriptionStr)
        {
            registerYesNoOnclickActions(yesAction, noAction);

            // Update title and description texts.
            titleText.text = titleStr;
            descriptionText.text = descriptionStr;

            titleText.gameObject.SetActive(true);
            descriptionText.gameObject.SetActive(true);

            // onlyDescriptionText comes from the base class and may be absent, hence the null
            // check.
            if (onlyDescriptionText != null)
                onlyDescriptionText.gameObject.SetActive(false);
        }

        public virtual void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction, string onlyDescriptionStr)
        {
            registerYesNoOnclickActions(yesAction, noAction);

            // Update title and description texts.
            titleText.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(false);

            UpdateOnlyDescriptionText(onlyDescriptionStr);
        }

        public virtual void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction)
        {
            registerYesNoOnclickActions(yesAction, noAction);
        }

        private void registerYesNoOnclickActions(UnityAction yesAction, UnityAction noAction)
        {
            // Clear all actions of the Yes and No buttons.
            yesBtn.onClick.RemoveAllListeners();
            // Old listeners are cleared first so that reusing the pop-up never fires actions left
            // over from an earlier use.
            noBtn.onClick.RemoveAllListeners();

            // Add yes and no actions on the buttons if they are not null.
            if (yesAction != null)
                yesBtn.onClick.AddListener(yesAction);
            if (noAction != null)
                noBtn.onClick.AddListener(noAction);

            assignComponents();
            // The no action is also the close callback, so closing through the fade handler
            // behaves like pressing no.
            fadeHandler.RegisterCloseCallback(noAction);
        }

        // Labels change while the pop-up is hidden too (before it shows, after it closes).
        public void ChangeYesText(string newStr)
        {
            yesBtn.GetComponentInChildren<Text>(true).text = newStr;
        }

        public virtual void ChangeNoText(string newStr)
        {
            noBtn.GetComponentInChildren<Text>(true).text = newStr;
        }

        /// <summary>
        /// Both buttons are restored before the base Show. A button hidden for an earlier pop-up
        /// therefore has to be hidden again after each Show.
        /// </summary>
        public override void Show()
        {
            ShowYesButton();
            ShowNoButton();

            base.Show();
        }

        public void HideYesButton()
        {
            // For example, if the no button sits at x = 120, that value is stored, the button is
            // moved to 0, and ShowYesButton later restores it to 120.
            if (noX == 0f) noX = noBtn.GetComponent<RectTransform>().anchoredPosition.x;
            yesBtn.gameObject.SetActive(false);
            RectTransform noRT = noBtn.GetComponent<RectTransform>();
            noRT.anchoredPosition = new Vector2(0f, noRT.anchoredPosition.y);
        }

        public void ShowYesButton()
        {
            yesBtn.gameObject.SetActive(true);
            if (noX != 0f)
            {
                RectTransform noRT = noBtn.GetComponent<RectTransform>();
                noRT.anchoredPosition = new Vector2(noX, noRT.anchoredPosition.y);
            }
        }

        public void HideNoButton()
        {
            if (yesX == 0f) yesX = yesBtn.GetComponent<RectTransform>().anchoredPosition.x;
            noBtn.gameObject.SetActive(false);
            RectTransform yesRT = yesBtn.GetComponent<RectTransform>();
            yesRT.anchoredPosition = new Vector2(0f, yesRT.anchoredPosition.y);
        }

        public void ShowNoButton()
        {
            noBtn.gameObject.SetActive(true);
            if (yesX != 0f)
            {
                RectTransform yesRT = yesBtn.GetComponent<RectTransform>();
                yesRT.anchoredPosition = new Vector2(yesX, yesRT.anchoredPosition.y);
            }
        }
    }
}
