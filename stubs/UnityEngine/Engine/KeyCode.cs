// Stand-in for UnityEngine.KeyCode (no engine here): the key names the game reads, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }
}
