// Stand-in for UnityEngine.UI.InputField (no engine here): holds the typed text; a change raises onValueChanged, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string current = "";
        private OnChangeEvent changed = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public string text
        {
            get { return current; }
            set
            {
                string next = value ?? "";
                if (current == next)
                {
                    return;
                }
                current = next;
                changed.Invoke(current);
            }
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }
    }
}
