// Stand-in for UnityEngine.ParticleSystem (no engine here): emits nothing; a Play lasts Unity's default duration of five seconds.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private const float Duration = 5f;

        private bool playing;
        private float startedAt;
        private bool emissionEnabled = true;

        public bool isPlaying
        {
            get { return playing && Time.time - startedAt < Duration; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        // As in Unity, the module is a handle: setting through a copy changes the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
