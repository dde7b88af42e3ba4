// Stand-in for UnityEngine.Sprite and Bounds (no engine here): a named image of a given size, with no pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private const float PixelsPerUnit = 100f;

        public Sprite()
        {
            rect = new Rect(0f, 0f, 100f, 100f);
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / PixelsPerUnit, rect.height / PixelsPerUnit, 0f)); }
        }

        /// <summary>
        /// Create ignores the pivot and bounds always centres on zero here; Unity offsets the
        /// centre by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }
    }
}
