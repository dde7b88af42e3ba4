// Stand-in for UnityEngine.UI.LayoutGroup and its kinds (no engine here): layout settings as plain values; nothing is laid out.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    // The two concrete kinds, so a scene builder can place the one the scene holds.
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public GridLayoutGroup()
        {
            cellSize = new Vector2(100f, 100f);
        }

        public Vector2 cellSize { get; set; }
    }
}
