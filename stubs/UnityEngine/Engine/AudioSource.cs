// Stand-in for UnityEngine.AudioSource (no engine here): plain playback state; a clip "plays" for its length.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;

        public AudioSource()
        {
            volume = 1f;
        }

        public AudioClip clip { get; set; }

        public float volume { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                return Time.time - startedAt < clip.length;
            }
        }

        public void Play()
        {
            // Unity also logs a warning when a disabled source is played; this stub returns
            // silently.
            if (!isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            startedAt = Time.time;
        }
    }
}
