/*
 * Maps a booster flag onto the music layering: true switches MusicControl to the piano mix, and
 * false switches it back to the base mix.
 */
using UnityEngine;

namespace WildWestSaga.Audio
{
    public class AudioHandler : MonoBehaviour
    {
        [SerializeField]
        MusicControl musicControl;

        void activatePianoMusic()
        {
            musicControl.EnablePiano();
        }

        void activateDefaultPianoMusic()
        {
            musicControl.DisablePiano();
        }

        internal void SetPianoActive(bool isBoosterActive)
        {
            if( isBoosterActive)
            {
                activatePianoMusic();
            }
            else
            {
                activateDefaultPianoMusic();
            }
        }
    }
}
