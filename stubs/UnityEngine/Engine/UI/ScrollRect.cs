// Stand-in for UnityEngine.UI.ScrollRect (no engine here): the scroll position as a plain value, with no movement.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private float vertical = 1f;

        public float verticalNormalizedPosition
        {
            get { return vertical; }
            set { vertical = value; }
        }

        public void StopMovement()
        {
        }
    }
}
