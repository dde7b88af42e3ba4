// Stand-in for UnityEngine.UI.Toggle (no engine here): an on/off flag; a change raises onValueChanged, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        private bool on;
        private ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                changed.Invoke(on);
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
