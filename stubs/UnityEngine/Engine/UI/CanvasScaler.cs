// Stand-in for UnityEngine.UI.CanvasScaler (no engine here): its settings as plain values, with Unity's defaults.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public CanvasScaler()
        {
            referenceResolution = new Vector2(800f, 600f);
        }

        public ScreenMatchMode screenMatchMode { get; set; }

        public Vector2 referenceResolution { get; set; }

        public float matchWidthOrHeight { get; set; }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2,
        }
    }
}
