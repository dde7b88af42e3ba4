/*
 * Keeps four notification toggles in step with the saved settings: when the window shows, each
 * flag is read from progress data into its field and toggle, and when it hides, the toggles are
 * read back, stored, saved and applied. Indices 0 to 3 are daily, dancer, cards and return in both
 * directions, so the order must stay the same. The serialized flags are overwritten on every show
 * and hide.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Profile
{
    public class NotificationsWindowHandler : MonoBehaviour
    {
        [Tooltip("Window script of the window. Should be parent.")]
        [SerializeField]
        private WindowHandlerBase window;

        [SerializeField]
        private Toggle notificationsDailyToggle;

        [SerializeField]
        private Toggle notificationsDancerToggle;

        [SerializeField]
        private Toggle notificationsCardsToggle;

        [SerializeField]
        private Toggle notificationsReturnToggle;

        [SerializeField]
        private bool hasNotificationsDaily;
        [SerializeField]
        private bool hasNotificationsDancer;
        [SerializeField]
        private bool hasNotificationsCards;
        [SerializeField]
        private bool hasNotificationsReturn;

        public void Awake()
        {
            // The window must be assigned in the inspector; it is used without a null check.
            window.ShowWindowEvent += windowShown;
            window.HideWindowEvent += windowHidden;
        }

        public void windowShown()
        {
            hasNotificationsDaily  = GameManager.Instance.progressData.notificationsEnabled[0];
            hasNotificationsDancer = GameManager.Instance.progressData.notificationsEnabled[1];
            hasNotificationsCards  = GameManager.Instance.progressData.notificationsEnabled[2];
            hasNotificationsReturn = GameManager.Instance.progressData.notificationsEnabled[3];

            notificationsDailyToggle.isOn  = hasNotificationsDaily;
            notificationsDancerToggle.isOn = hasNotificationsDancer;
            notificationsCardsToggle.isOn  = hasNotificationsCards;
            notificationsReturnToggle.isOn = hasNotificationsReturn;
        }

        /// <summary>
        /// The toggle states are stored only on hide, so changes made while the window is open take
        /// effect when it closes.
        /// </summary>
        public void windowHidden()
        {
            hasNotificationsDaily  = notificationsDailyToggle.isOn;
            hasNotificationsDancer = notificationsDancerToggle.isOn;
            hasNotificationsCards  = notificationsCardsToggle.isOn;
            hasNotificationsReturn = notificationsReturnToggle.isOn;

            GameManager.Instance.progressData.notificationsEnabled[0] = hasNotificationsDaily;
            GameManager.Instance.progressData.notificationsEnabled[1] = hasNotificationsDancer;
            GameManager.Instance.progressData.notificationsEnabled[2] = hasNotificationsCards;
            GameManager.Instance.progressData.notificationsEnabled[3] = hasNotificationsReturn;
            
            // Saves first, then updates the notification settings and the settings sprite from the
            // new values.
            GameManager.Instance.saveCurrentState();

            GameManager.Instance.UpdateAllNotificationSettings();
            GameManager.Instance.settingsCon.UpdateNotificationsSprite();
        }
    }
}
