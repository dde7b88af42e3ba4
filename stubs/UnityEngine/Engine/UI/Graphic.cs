// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (no engine here): a UI element's colour and raycast flag; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        protected Graphic()
        {
            color = Color.white;
            raycastTarget = true;
        }

        public virtual Color color { get; set; }

        public virtual bool raycastTarget { get; set; }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
