/*
 * Tutorial condition met once a named button under the scene's Canvas object has been clicked.
 * Init finds the button and clears the pressed flag. StartListening hooks a click handler that
 * sets the flag, and StopListening removes it. Init must run before either, since both use the
 * button it found. The isListeningBtn guard keeps repeated Start or Stop calls from adding or
 * removing the handler twice.
 */
namespace WildWestSaga.Tutorial.Conditions
{

    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Serialization;
    using Belritia.Utils;

    [CreateAssetMenu(menuName = "Tutorial/TutorialButtonPressCondition")]
    public class TutorialButtonPressCondition : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// Assign the tag of the button to find the button during initialisation
        /// </summary>
        [Tooltip("Assign the tag of the button to find the button during initialisation")]
        [FormerlySerializedAs("btnTag")]
        [SerializeField] private string btnName;

        private Button btn;
        private bool isPressed;
        private bool isListeningBtn;

        public override void Init()
        {
            isPressed = false;

            // The search starts from the object named Canvas, so the button must sit beneath it.
            GameObject theCanvas = GameObject.Find("Canvas");
            GameObject objSearched = theCanvas.FindObject(btnName);
            btn = objSearched.GetComponent<Button>();

            isListeningBtn = false;
        }

        public bool IsTargetInteractible()
        {
            return btn.IsInteractable();
        }

        public override bool IsMet()
        {
            return isPressed;
        }

        public override void StartListening()
        {
            if (!isListeningBtn)
            {
                isListeningBtn = true;

                btn.onClick.AddListener(onButtonPressed);
            }
        }

        public override void StopListening()
        {
            if (isListeningBtn)
            {
                isListeningBtn = false;

                btn.onClick.RemoveListener(onButtonPressed);
            }
        }

        private void onButtonPressed()
        {
            // Stays true until the next Init; StopListening does not clear it.
            isPressed = true;
        }
    }
}
