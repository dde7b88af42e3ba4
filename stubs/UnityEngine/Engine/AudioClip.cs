// Stand-in for UnityEngine.AudioClip (no engine here): a named clip with no samples, taken to last thirty seconds.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip()
        {
            length = 30f;
        }

        public float length { get; internal set; }
    }
}
