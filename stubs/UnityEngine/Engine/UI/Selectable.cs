// Stand-in for UnityEngine.UI.Selectable and ColorBlock (no engine here): the interactable flag, with CanvasGroups above it taken into account as Unity does.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private Image targetImage;

        public Selectable()
        {
            interactable = true;
            colors = ColorBlock.defaultColorBlock;
        }

        public bool interactable { get; set; }

        public ColorBlock colors { get; set; }

        // The target graphic; a blank Image on the same object stands for the scene's when none is set.
        public Image image
        {
            get
            {
                if (targetImage == null && gameObject != null)
                {
                    targetImage = GetComponent<Image>();
                    if (targetImage == null)
                    {
                        targetImage = gameObject.AddComponent<Image>();
                    }
                }
                return targetImage;
            }
        }

        public virtual bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color32(255, 255, 255, 255);
                return block;
            }
        }
    }
}
