// Stand-in for UnityEngine.UI.RawImage (no engine here): holds the texture it would draw.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
