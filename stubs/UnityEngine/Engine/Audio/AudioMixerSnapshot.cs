// Stand-in for UnityEngine.Audio.AudioMixerSnapshot (no engine here): TransitionTo only records which snapshot is active.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        // Stand-in only (not Unity API): the snapshot last transitioned to.
        public static AudioMixerSnapshot Active { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            Active = this;
        }
    }
}
