/*
 * Drives the settings panel: it shows the music and SFX volume bars, the username, the
 * notifications state and the fullscreen state, and turns button presses into events or pop-ups.
 * Volume, voucher and username changes are not applied here; they are raised as events for
 * subscribers to act on. Each time the panel is enabled, it clears the attention flag and re-reads
 * the username, the notification flags and the actual screen mode from game state.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.PopUp;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Profile
{
    public class SettingsController : MonoBehaviour, INeedAttention
    {
        [SerializeField]
        private Scrollbar musicBar;

        [SerializeField]
        private Scrollbar sfxBar;

        [SerializeField]
        private InputField voucherInputField;

        [SerializeField]
        public InputField usernameInputField;

        [SerializeField]
        public Text usernameTextField;

        [SerializeField]
        private Button voucherSubmitBtn;

        [SerializeField]
        private Image MusicMask;

        [SerializeField]
        private Image SFXMask;

        [SerializeField]
        private Image notificationsBtnImg;

        /// <summary>
        /// Index 0 is shown when any notification category is off; index 1 is shown only when every
        /// category is on.
        /// </summary>
        [SerializeField]
        private Sprite[] notificationsBtnStates;

        [SerializeField]
        private Image fullscreenBtnImg;

        [SerializeField]
        private Text fullscreenBtnTxt;

        [SerializeField]
        private Sprite[] fullscreenBtnStates;

        [SerializeField]
        private bool isFullScreen = false;

        [SerializeField]
        private WindowHandlerBase termsWindow;

        /// <summary>
        /// PlayerPrefs key holding the fullscreen state as 1 or 0. It is rewritten on every enable
        /// and on every toggle.
        /// </summary>
        public const string IS_FULLSCREEN_PREF = "WINDOW_FULLSCREEN";

        /// <summary>
        /// Set to 1 whether the warning pop-up is opened or dismissed, so either path counts as the
        /// user having been warned.
        /// </summary>
        public const string USER_WARNED_CROSSPLATFORM_PREF = "USER_WARNED_CROSSPLATFORM";

        public const int VOUCHER_ERROR_NOT_EXIST = 1;
        public const int VOUCHER_ERROR_ALREADY_USED = 2;
        public const int VOUCHER_ERROR_EXPIRED = 3;
        /// <summary>
        /// Holds "-" whenever the saved username is null or empty, matching what the label shows.
        /// </summary>
        public string username = "-";

        /// <summary>
        /// Reported through RequiresAttention and cleared every time the panel is enabled.
        /// </summary>
        private bool requiresAttention = false;

        /// <summary>
        /// Subscribers receive the raw scrollbar value, which Unity scrollbars keep between 0 and
        /// 1.
        /// </summary>
        public delegate void ActionScrollbarChanged(float value);
        public event ActionScrollbarChanged MusicChangedEvent;
        public event ActionScrollbarChanged SFXChangedEvent;
        public event ActionScrollbarChanged PianoChangedEvent;

        public delegate void ActionVoucher(string code);
        public event ActionVoucher ClaimVoucherEvent;

        public delegate void ActionUsername(string username);
        public event ActionUsername EditUsernameEvent;

        void Update()
        {

           
        }

        void OnEnable()
        {
          
			requiresAttention = false;
            updateUsername();

            UpdateNotificationsSprite();
            // Syncs the field and the stored pref with the real screen mode rather than the
            // serialized default.
            isFullScreen = Screen.fullScreen;
            PlayerPrefs.SetInt(IS_FULLSCREEN_PREF, isFullScreen ? 1 : 0);
            UpdateFullscreenButton();
        }

        /// <summary>
        /// After both bars are set, the change handlers are called directly, so listeners hear the
        /// new values even if a bar did not move.
        /// </summary>
        public void SetVolumes(float newMusicVolume, float newSfxVolume)
        {
            musicBar.value = newMusicVolume;
            sfxBar.value = newSfxVolume;
            OnSfxValueChanged();
            OnMusicValueChanged();
        }

        public float GetMusicVolume()
        {
            return musicBar.value;
        }

        public float GetSfxVolume()
        {
            return sfxBar.value;
        }

        private void UpdateFullscreenButton()
        {
			fullscreenBtnImg.gameObject.SetActive(false);
        }

        public void ToggleFullscreen()
        {
            // The new state is the opposite of the actual screen mode, not of the field. The
            // toggle therefore flips what is on screen even if the field is stale.
            isFullScreen = !Screen.fullScreen;
            Screen.fullScreen = isFullScreen;
            PlayerPrefs.SetInt(IS_FULLSCREEN_PREF, isFullScreen ? 1 : 0);
            UpdateFullscreenButton();
        }

        public bool RequiresAttention()
        {
            return requiresAttention;
        }

        public void OnMusicValueChanged()
        {
            if (MusicChangedEvent != null)
            {
                MusicChangedEvent(musicBar.value);
                // The fill image mirrors the bar, so a value of 0.75 gives a three-quarter fill.
                MusicMask.fillAmount = musicBar.value;
            }
        }

        public void OnSfxValueChanged()
        {
            if (SFXChangedEvent != null)
            {
                SFXChangedEvent(sfxBar.value);
                SFXMask.fillAmount = sfxBar.value;
            }
        }

        /// <summary>
        /// Sends the field text exactly as typed; nothing here trims it or rejects an empty code.
        /// </summary>
        public void SubmitVoucher()
        {
            if (ClaimVoucherEvent != null)
            {
                ClaimVoucherEvent(voucherInputField.text);
            }
        }

        public void ClearVoucherInput()
        {
            voucherInputField.text = string.Empty;
        }

        private void updateUsername()
        {
			// A null or empty saved name falls back to "-" for both the label and the field.
			username = GameManager.Instance.progressData.username;
			if (username == null || username == string.Empty)
			{
				usernameTextField.text = "-";
				username = "-";
			}
			else
			{
				usernameTextField.text = username;
			}
        }

        public void OpenChangeUsernamePopUp()
        {
			// The flag is saved before the pop-up opens, so it persists even if the user cancels.
			GameManager.Instance.progressData.openedEditUsername = true;
			GameManager.Instance.saveCurrentState();
			PopUpManager.Instance.ShowChangeUsernamePopUp(
				() =>
				{
					// The confirm callback reads the input field at confirm time, so the name
					// raised is whatever was typed last.
					ChangeUsername();
				},
				"Edit Your Username", "Enter your new username!");
        }

        public void OpenCrossPlatformPopUp()
        {
            GameManager.Instance.saveCurrentState();
            PopUpManager.Instance.ShowCrossPlatformPopUp();
        }

        public void OpenCrossPlatformWarningPopUp()
        {
            PlayerPrefs.SetInt(USER_WARNED_CROSSPLATFORM_PREF, 1);
            
            PopUpManager.Instance.ShowCrossPlatformWarningPopUp();
        }

        public void CancelCrossPlatformWarningPopUp()
        {
            PlayerPrefs.SetInt(USER_WARNED_CROSSPLATFORM_PREF, 1);
            // Shows an info pop-up whose button only closes it; the calls below hide No and
            // relabel Yes, leaving a single Ok button.
            PopUpManager.Instance.ShowPopUp(
                () =>
                {
                    PopUpManager.Instance.ClosePopUp();
                },
                string.Empty,
                "You can link your account at a later point by going to: Home->Settings. " +
                "That way you won't risk losing your progress.");

            PopUpManager.Instance.HideNoButton();
            PopUpManager.Instance.ChangeYesButtonText("Ok");
        }

        public void ChangeUsername()
        {
            if (EditUsernameEvent != null)
            {
                EditUsernameEvent(usernameInputField.text);
            }
        }

        public void OpenVoucherPopUp()
        {
            PopUpManager.Instance.ShowVoucherPopUp(
                () =>
                {
                    SubmitVoucher();
                },
                "Voucher Code");
        }

        public void OpenTermsPopUp()
        {
            termsWindow.Show();
        }

        /// <summary>
        /// Counts enabled categories from the start and stops at the first disabled one, so the
        /// count equals the length only when all are on. For [true, false, true] it stops at 1, and
        /// 1 &lt; 3 selects sprite 0. An empty array gives 0 == 0 and selects sprite 1.
        /// </summary>
        public void UpdateNotificationsSprite()
        {
            var notificationCateg = GameManager.Instance.progressData.notificationsEnabled;
            int enabledCount = 0;

            for (int index = 0; index < notificationCateg.Length; index++)
            {
                if (notificationCateg[index])
                {
                    enabledCount++;
                }
                else
                {
                    break;
                }
            }

            if (enabledCount < notificationCateg.Length)
            {
                notificationsBtnImg.sprite = notificationsBtnStates[0];
            }
            else
            {
                notificationsBtnImg.sprite = notificationsBtnStates[1];
            }
        }
    }
}
