/*
 * Swaps the profile character image between a female and a male sprite to follow StyleController:
 * the current style is applied in Start and every later change arrives through ChangedStyleEvent.
 * The image is resized to the chosen sprite each time, and the handler unsubscribes when
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class CharacterHandler : MonoBehaviour
    {
        private Image characterImg;

        [SerializeField]
        private Sprite femaleChar;

        [SerializeField]
        private Sprite maleChar;

        private void Awake()
        {
            characterImg = GetComponent<Image>();
        }

        private void Start()
        {
            // Subscribes in Start, after every Awake, and applies the current style right away so
            // the image is correct before any change event.
            StyleController.Instance.ChangedStyleEvent += onChangedStyleEvent;
            updateStyle(StyleController.Instance.Style);
        }

        private void OnDestroy()
        {
            // Removes the handler so the controller's event no longer calls into this destroyed
            // component.
            StyleController.Instance.ChangedStyleEvent -= onChangedStyleEvent;
        }

        private void onChangedStyleEvent(Styles newStyle)
        {
            updateStyle(newStyle);
        }

        private void updateStyle(Styles newStyle)
        {
            switch (newStyle)
            {
                case Styles.Female:
                    characterImg.sprite = femaleChar;
                    break;
                case Styles.Male:
                    characterImg.sprite = maleChar;
                    break;
                default:
                    // An unknown style leaves the previous sprite, but the image is still resized
                    // below.
                    Debug.LogException(new System.Exception("Uknown style: " + StyleController.Instance.Style));
                    break;
            }
            // Resizes the image to the chosen sprite's own pixel size, since the two sprites can
            // differ.
            characterImg.SetNativeSize();
        }
    }
}
