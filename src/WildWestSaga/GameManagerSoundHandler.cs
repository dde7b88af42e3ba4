using System;
using UnityEngine;
using WildWestSaga.Profile;
using WildWestSaga.PopUp;
using WildWestSaga.Cards.ShowInfo;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga
{
    /// <summary>
    /// Handles the sound events detected by GameManager.
    /// </summary>
    [Serializable]
    public class GameManagerSoundHandler
    {
        #region Member Variables

        /// <summary>
        /// Settings to listen to change the volume.
        /// </summary>
        [Tooltip("Settings to listen to change the volume.")]
        [SerializeField]
        private SettingsController settingsCon;

        /// <summary>
        /// Reference to the pop up asking for the initial sound settings.
        /// </summary>
        [SerializeField]
        private PopUpHandler initialSoundSettingPopUp;

        /// <summary>
        /// True only if the player accepted to start with sound.
        /// </summary>
        private bool loadInitialSoundSettings = false;

        /// <summary>
        /// Initial volumes of the game before the pop up appeared.
        /// </summary>
        private float[] initialSoundSettings = null;

        /// <summary>
        /// True only if we haven't asked for settings yet.
        /// </summary>
        private bool askForInitialSoundSettings = false;

        #endregion Member Variables

        /// <summary>
        /// Notify that all pop ups of the game are closed
        /// and we can show our initial sound confirmation pop up.
        /// </summary>
        public void ClosedPopUps()
        {
            // The flag is only raised by code outside this class; while it stays false, closing
            // pop ups changes nothing here.
            if (askForInitialSoundSettings)
            {
                ShowInitialVolumePopUp();
            }
        }

        /// <summary>
        /// Called when the player agrees that we need to keep this data in the cloud save.
        /// </summary>
        public void KeepCloudSave()
        {
           
        }

        /// <summary>
        /// Loads the volumes with the ones found in the save.
        /// </summary>
        /// <param name="newMusicVolume">Music new volume.</param>
        /// <param name="newSfxVolume">Sfx new volume.</param>
        public void LoadVolumes(float newMusicVolume, float newSfxVolume)
        {
            // The saved volumes are cached even when not applied, so a later startWithSound can
            // still use them.
            initialSoundSettings = new float[2] { newMusicVolume, newSfxVolume };

            // Saved volumes are applied right away only once the player has chosen to start with
            // sound.
            if (loadInitialSoundSettings)
            {
                settingsCon.SetVolumes(newMusicVolume, newSfxVolume);
            }
        }

        /// <summary>
        /// Applies the initial settings for sound in the game.
        /// </summary>
        public void ShowInitialVolumePopUp()
        {
            // Clearing the flag first keeps a later ClosedPopUps call from applying the volumes a
            // second time.
            askForInitialSoundSettings = false;
            startWithSound();
        }

        /// <summary>
        /// Starts the game with the saved volumes, or at full volume if none were loaded.
        /// </summary>
        private void startWithSound()
        {
            loadInitialSoundSettings = true;
            initialSoundSettingPopUp.Hide();

            // Without exactly two cached values (music then sfx), both volumes fall back to full.
            if (initialSoundSettings != null && initialSoundSettings.Length == 2)
            {
                settingsCon.SetVolumes(initialSoundSettings[0], initialSoundSettings[1]);
            }
            else
            {
                settingsCon.SetVolumes(1.0f, 1.0f);
            }
        }

        /// <summary>
        /// Starts the game with the sound muted.
        /// </summary>
        private void startMuted()
        {
            initialSoundSettingPopUp.Hide();
            settingsCon.SetVolumes(0.0f, 0.0f);
            // Cleared after muting so a later LoadVolumes does not overwrite the zero volumes.
            loadInitialSoundSettings = false;
        }
    }
}
