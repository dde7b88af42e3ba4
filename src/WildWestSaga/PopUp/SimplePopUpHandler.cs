/*
 * Base pop-up window: Show opens it through the GameObjectWindowHandler on the same object and
 * pops its panel in with a scale tween, Hide closes it and restores the close-by-fade and keyboard
 * options. The fade and window components are looked up lazily on the first Show and kept.
 * ClosePopUp only raises CloseEvent; hiding is left to subscribers. DisableClickOnFade and
 * DisableKeyboardInput use the cached components, so they need a prior Show.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.PopUp
{
    public class SimplePopUpHandler : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("This text game object is used only where there is no title to a pop up.")]
        protected Text onlyDescriptionText;

        [SerializeField]
        [Tooltip("GameObject of the pop up to scale when showing.")]
        protected GameObject popUpToScaleGo;

        public delegate void CloseClicked();
        public event CloseClicked CloseEvent;

        protected FadeHandler fadeHandler;
        protected WindowHandlerBase window;

        /// <summary>
        /// Looks each component up only while its field is null; the fade handler may sit on any
        /// child.
        /// </summary>
        protected void assignComponents()
        {
            if (fadeHandler == null)
            { fadeHandler = GetComponentInChildren<FadeHandler>(); }

            if (window == null)
            { window = GetComponent<WindowHandlerBase>(); }
        }

        public void ClosePopUp()
        {
            // Nothing happens when no one has subscribed.
            if (CloseEvent != null)
            { CloseEvent(); }
        }

        /// <summary>
        /// Show the pop up game object.
        /// </summary>
        public virtual void Show()
        {
            assignComponents();

            gameObject.GetComponent<GameObjectWindowHandler>().Show();

            if (popUpToScaleGo)
            {
                // Cancelling first makes a repeated Show restart the pop-in from 0.6 instead of
                // stacking tweens.
                LeanTween.cancel(popUpToScaleGo);
                popUpToScaleGo.transform.localScale = 0.6f * Vector3.one;
                LeanTween.scale(popUpToScaleGo, Vector3.one, 0.3f).setEaseOutBack();
            }
        }

        /// <summary>
        /// Hide the pop up game object.
        /// </summary>
        public virtual void Hide()
        {
            gameObject.GetComponent<GameObjectWindowHandler>().Hide();

            // Resets both options to their defaults on every hide, so a disable lasts for one
            // showing. Before any Show both fields are null and these resets are skipped.
            if (fadeHandler != null)
            { fadeHandler.CloseOnClick = true; }

            if (window != null)
            { window.CheckKeyboardInput = true; }
        }

        /// <summary>
        /// The text to show if the pop up has no title.
        /// </summary>
        public void UpdateOnlyDescriptionText(string newTxt)
        {
            // Without a description text assigned the call does nothing.
            if (onlyDescriptionText != null)
            {
                onlyDescriptionText.text = newTxt;
                onlyDescriptionText.gameObject.SetActive(true);
            }
        }

        public void DisableClickOnFade()
        {
            // No null check: before the first Show, fadeHandler is still null here.
            fadeHandler.CloseOnClick = false;
        }

        public void DisableKeyboardInput()
        {
            window.CheckKeyboardInput = false;
        }
    }
}
