namespace WildWestSaga.Tutorial.Conditions
{
    using WildWestSaga.WindowHandlers;
    using UnityEngine;
    using Belritia.Utils;

    [System.Serializable]
    [CreateAssetMenu(menuName = "Tutorial/TutorialWindowCondition")]
    public class TutorialWindowCondition : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// Referenced window name
        /// </summary>
        [SerializeField] private string gameObjectName;

        /// <summary>
        /// Script for the referenced window.
        /// </summary>
        private WindowHandlerBase windowsHandler;

        /// <summary>
        /// Will be true if that window is open or false if it is closed.
        /// </summary>
        private bool isOpen;

        /// <summary>
        /// If this is true then the condition is met when the window is open. Otherwise when the window is closed.
        /// </summary>
        [Tooltip("If this is true then the condition is met when the window is open. Otherwise when the window is closed.")]
        [SerializeField] private bool openWindow = true;

        /// <summary>
        /// Subscribes to window events; a pair left by an earlier Init on the same window is
        /// removed first, so each Init leaves one pair of handlers.
        /// </summary>
        public override void Init()
        {
            GameObject theCanvas = GameObject.Find("Canvas");
            var objSearched = theCanvas.FindObject(gameObjectName);
            windowsHandler = objSearched.GetComponent<WindowHandlerBase>();

            // The window is assumed closed at Init, so if it is already open the condition reads
            // as closed until its next show event.
            isOpen = false;

            windowsHandler.HideWindowEvent -= onHiddenWindow;
            windowsHandler.ShowWindowEvent -= onShownWindow;
            windowsHandler.HideWindowEvent += onHiddenWindow;
            windowsHandler.ShowWindowEvent += onShownWindow;
        }

        public override bool IsMet()
        {
            // openWindow picks which state counts; a false value means the condition is met while
            // the window is closed.
            return isOpen == openWindow;
        }

        private void onShownWindow()
        {
            isOpen = true;
        }

        private void onHiddenWindow()
        {
            isOpen = false;
        }
    }
}
