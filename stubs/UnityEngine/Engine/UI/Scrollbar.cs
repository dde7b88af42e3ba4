// Stand-in for UnityEngine.UI.Scrollbar (no engine here): a handle position between 0 and 1; a change raises onValueChanged, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float position;
        private ScrollEvent changed = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public float value
        {
            get { return position; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (position == clamped)
                {
                    return;
                }
                position = clamped;
                changed.Invoke(position);
            }
        }

        public class ScrollEvent : UnityEvent<float>
        {
        }
    }
}
