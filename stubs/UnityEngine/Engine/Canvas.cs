// Stand-in for UnityEngine.Canvas (no engine here): a screen-space canvas with no render camera and scale 1.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Canvas()
        {
            scaleFactor = 1f;
        }

        public Camera worldCamera { get; set; }

        public float scaleFactor { get; set; }
    }
}
