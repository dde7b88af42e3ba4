// Stand-in for UnityEngine.Texture and Texture2D (no engine here): an image's size, with no pixels kept.
namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture()
        {
            width = 100;
            height = 100;
        }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
