// Stand-in for UnityEngine.Video.VideoPlayer (no engine here): keeps its source and play state; no video is decoded.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1,
    }

    public class VideoPlayer : Behaviour
    {
        private AudioSource targetAudio;

        public VideoSource source { get; set; }

        public string url { get; set; }

        public bool isPlaying { get; private set; }

        // The scene's audio output; a blank AudioSource on the same object stands for it.
        public AudioSource GetTargetAudioSource(ushort trackIndex)
        {
            if (targetAudio == null)
            {
                targetAudio = GetComponent<AudioSource>();
                if (targetAudio == null)
                {
                    targetAudio = gameObject.AddComponent<AudioSource>();
                }
            }
            return targetAudio;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
