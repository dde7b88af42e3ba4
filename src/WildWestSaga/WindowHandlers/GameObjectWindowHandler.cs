/*
 * Window handler that shows and hides by activating and deactivating its game object, so Escape is
 * polled only while the window is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.WindowHandlers
{
    public class GameObjectWindowHandler : WindowHandlerBase
    {
        private void Update()
        {
            checkInput();
        }

        public override void Show()
        {
            gameObject.SetActive(true);
            
            base.Show();
        }

        public override void Hide()
        {
            gameObject.SetActive(false);
            
            base.Hide();
        }
    }
}
