/*
 * Window handler that shows and hides by setting CanvasGroup alpha and raycast blocking, so the
 * object stays active and Update keeps calling checkInput, which acts only while visible.
 */
using UnityEngine;

namespace WildWestSaga.WindowHandlers
{
    public class CanvasGroupWindowHandler : WindowHandlerBase
    {
        private CanvasGroup canvasGroup;

        private void Awake()
        {
            // Needs a CanvasGroup on the same object, or Show and Hide fail on null.
            canvasGroup = gameObject.GetComponent<CanvasGroup>();
        }

        private void Update()
        {
            checkInput();
        }

        public override void Show()
        {
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
            
            base.Show();
        }

        public override void Hide()
        {
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
            
            base.Hide();
        }
    }
}
