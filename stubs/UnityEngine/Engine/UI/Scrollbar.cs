// Stand-in for UnityEngine.UI.Scrollbar (no engine here): a handle position between 0 and 1.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float position;

        public float value
        {
            get { return position; }
            set { position = Mathf.Clamp01(value); }
        }
    }
}
