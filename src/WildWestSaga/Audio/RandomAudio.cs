/*
 * Plays a random clip from the inspector list on this object's AudioSource, which is looked up on
 * first use and then cached.
 */
using UnityEngine;

namespace WildWestSaga.Audio {
    public class RandomAudio : MonoBehaviour {
        [SerializeField]
        AudioClip[] audios;

        AudioSource audioSrc = null;
        
        public void PlayRandomAudioClip()
        {
            if (audioSrc == null)
                audioSrc = GetComponent<AudioSource>();

            audioSrc.clip = audios[Random.Range(0, audios.Length)];
            audioSrc.Play();
        }
    }
}
