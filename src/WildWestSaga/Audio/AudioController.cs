/*
 * Applies music and sfx volumes to the assigned AudioSources and mirrors the applied values into
 * PlayerPrefs. New volumes arrive through SetVolume or through the SettingsController change
 * events subscribed in Awake. A temporary mute forces both groups to 0 but keeps the chosen
 * levels, which are applied again on unmute. The static instance is set in Awake, so it is null
 * before then and points to the most recently awakened controller.
 */
using UnityEngine;
using UnityEngine.Audio;

using WildWestSaga.Profile;

namespace WildWestSaga.Audio
{
    /// <summary>
    /// Reference class to update all the audio sources for all sfx and music.
    /// </summary>
    public class AudioController : MonoBehaviour
    {
        [SerializeField]
        SettingsController settingsCon;

        [Tooltip("Reference to the music source to change the volume.")]
        [SerializeField]
        AudioSource[] musicSources;

        [Tooltip ("All sfx sources to be updated by this audio controller.")]
        [SerializeField]
        AudioSource[] audioSources;

        [SerializeField]
        public float musicVolumeValue = 1f;

        [SerializeField]
        public float sfxVolumeValue = 1f;

        /// <summary>
        /// When true, updates write 0 to every source while musicVolumeValue and sfxVolumeValue
        /// keep their levels.
        /// </summary>
        bool isTemporaryMuted = false;

        public const string TEMP_MUTED_PREF = "isTemporaryMuted";
        public const string SFX_VOL_PREF = "sfxvolume";
        public const string MUSIC_VOL_PREF = "musicvolume";

        // static instance of this class to access it from all others
        static AudioController instance;
        public static AudioController Instance { get { return instance; } }

        void Awake()
        {
            instance = this;
            // Sources are updated before subscribing, so the inspector values apply at start even
            // if no change event fires.
            updateSFXAudioSources();
            updateMusicAudioSource();

            settingsCon.MusicChangedEvent += onMusicChanged;
            settingsCon.SFXChangedEvent += onSfxChanged;
        }

        public void SetVolume(float newMusicVolume, float newSfxVolume)
        {
            musicVolumeValue = newMusicVolume;
            sfxVolumeValue = newSfxVolume;

            updateSFXAudioSources();
            updateMusicAudioSource();
        }

        public void TemporaryMute()
        {
            try
            {
                // The flag is set before the updates so both groups read it and drop to 0.
                isTemporaryMuted = true;
                PlayerPrefs.SetInt(TEMP_MUTED_PREF, 1);
                updateSFXAudioSources();
                updateMusicAudioSource();
            }
            catch (System.Exception)
            {
            }
        }

        public void TemporaryUnmute()
        {
            try
            {
                isTemporaryMuted = false;
                PlayerPrefs.SetInt(TEMP_MUTED_PREF, 0);
                updateSFXAudioSources();
                updateMusicAudioSource();
            }
            catch (System.Exception)
            {
            }
        }

        void updateSFXAudioSources()
        {
            // The pref stores the applied value, so 0 is saved while muted, not the chosen level.
            float sfxValue = isTemporaryMuted ? 0f : sfxVolumeValue;

            for (int i = 0; i < audioSources.Length; i++)
            {
                audioSources[i].volume = sfxValue;
            }

            PlayerPrefs.SetFloat(SFX_VOL_PREF, sfxValue);
        }

        void updateMusicAudioSource()
        {
            float musicValue = isTemporaryMuted ? 0f : musicVolumeValue;

            for (int i = 0; i < musicSources.Length; i++)
            {
                musicSources[i].volume = musicValue;
            }

            PlayerPrefs.SetFloat(MUSIC_VOL_PREF, musicValue);
        }

        /// <summary>
        /// Each change handler updates only its own group of sources.
        /// </summary>
        void onSfxChanged(float value)
        {
            sfxVolumeValue = value;
            updateSFXAudioSources();
        }

        void onMusicChanged(float value)
        {
            musicVolumeValue = value;
            updateMusicAudioSource();
        }
    }
}
