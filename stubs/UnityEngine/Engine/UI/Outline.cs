// Stand-in for UnityEngine.UI.Outline and its bases (no engine here): a mesh effect that is only switched on and off.
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : MonoBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
    }

    public class Outline : Shadow
    {
    }
}
