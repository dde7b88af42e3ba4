// Stand-in for UnityEngine.UI.Image (no engine here): holds the sprite and fill it would draw.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        // As in Unity: the rect takes the sprite's pixel size.
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null)
            {
                return;
            }
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
