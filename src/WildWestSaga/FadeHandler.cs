/*
 * Handles clicks on a window's backdrop. When CloseOnClick is set, a click hides the
 * WindowHandlerBase that Awake found on the parent object, then runs the registered close
 * callback, if there is one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga
{
    public class FadeHandler : MonoBehaviour
    {
        public bool CloseOnClick;

        private UnityAction closeCallback;
        private WindowHandlerBase window;

        private void Awake() { window = transform.parent.gameObject.GetComponent<WindowHandlerBase>(); }

        public void RegisterCloseCallback(UnityAction newCloseCallback)
        {
            // Only one callback is kept; registering again replaces it.
            this.closeCallback = newCloseCallback;
        }
        public void OnClick()
        {
            if (CloseOnClick)
            {
                window.Hide();
                if (closeCallback != null) { closeCallback.Invoke(); }
            }
        }
    }
}
