/*
 * Sets up an update prompt each time its window is shown. It fills in the description and button
 * text, points the bottom button action at OpenUpdateUrl, and sets the link that action opens.
 * UpdateBottomButtonClick invokes that action, so the window must have been shown at least once
 * before it is called.
 */
using UnityEngine.Events;
using WildWestSaga.PopUp;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.WindowHandlers
{
    public class UpdateWindowHandler : MonoBehaviour
    {
        [SerializeField]
        private WindowHandlerBase window;

        [SerializeField]
        private Text bottomDescriptionText;

        [SerializeField]
        private UnityAction onBottomButtonClick;

        [SerializeField]
        private Button linkBtn;

        [SerializeField]
        private Text linkBtnText;

        [SerializeField]
        private string linkUrl;

        public void Awake()
        {
            // The window reference must be assigned in the inspector before Awake runs.
            this.window.ShowWindowEvent += windowShown;
            this.window.HideWindowEvent += windowHidden;
        }

        public void windowShown()
        {
            this.linkUrl = "https://www.gamestudio.example/project/wild-west-saga/";

            this.onBottomButtonClick = () => { OpenUpdateUrl(); };

            this.bottomDescriptionText.text = "Please download the latest version of the game to continue!";
            this.linkBtnText.text = "Update";

            // This second assignment overwrites the first, so this is the link OpenUpdateUrl
            // opens.
            this.linkUrl = "market://details?id=com.example.wildwestsaga";
        }

        public void windowHidden()
        {
        }

        public void OpenUpdateUrl()
        {
            Application.OpenURL(this.linkUrl);
        }

        public void UpdateBottomButtonClick()
        {
            this.onBottomButtonClick();
        }
    }
}
