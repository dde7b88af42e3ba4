/*
 * Keeps the style button's sprite in step with the shared StyleController and inverts the style
 * when the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class StyleButtonHandler : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Female and male button sprites")]
        private Sprite[] styleBtnSprites;

        [SerializeField]
        private Image styleBtnImg;

        void Start()
        {
            // Subscribes in Start and unsubscribes in OnDestroy, so a destroyed button is not left
            // registered on the singleton.
            StyleController.Instance.ChangedStyleEvent += onChangedStyle;

            updateStyleImageSprite(StyleController.Instance.Style);
        }

        void OnDestroy()
        {
            StyleController.Instance.ChangedStyleEvent -= onChangedStyle;
        }

        private void onChangedStyle(Styles newStyle)
        {
            updateStyleImageSprite(newStyle);
        }

        public void ChangeStyleState()
        {
            // The sprite is not set here; it changes through the ChangedStyleEvent this call
            // raises.
            StyleController.Instance.InvertStyle();
        }

        private void updateStyleImageSprite(Styles newStyle)
        {
            if (newStyle == Styles.Female)
            {
                // Sprite 0 is used for Female and sprite 1 for any other style.
                styleBtnImg.sprite = styleBtnSprites[0];
            }
            else
            {
                styleBtnImg.sprite = styleBtnSprites[1];
            }
        }
    }
}
