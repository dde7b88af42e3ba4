// Stand-in for UnityEngine.UI.Button (no engine here): holds its onClick listeners; a tap is onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        // As Unity's own private Press: a tap, which typed input reaches by SendMessage ("YesButton Press").
        private void Press()
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                clicked.Invoke();
            }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
