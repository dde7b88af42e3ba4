// Stand-in for UnityEngine.UI.Slider (no engine here): a value kept within min and max; a change raises onValueChanged, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float min;
        private float max = 1f;
        private float current;
        private SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        public virtual float value
        {
            get { return current; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // Unity clamps between the two bounds, whichever way round they are.
            float low = min < max ? min : max;
            float high = min < max ? max : min;
            float clamped = input < low ? low : (input > high ? high : input);
            if (current == clamped)
            {
                return;
            }
            current = clamped;
            changed.Invoke(current);
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}
