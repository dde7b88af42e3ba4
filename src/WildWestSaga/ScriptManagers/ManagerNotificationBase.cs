using UnityEngine;

namespace WildWestSaga.ScriptManagers
{
    /// <summary>
    /// A manager with a notification badge, shown while it has something new for the player.
    /// </summary>
    public class ManagerNotificationBase : ManagerBase
    {
        [SerializeField] private GameObject notification;

        private bool hasUnlocked;

        public bool HasUnlocked
        {
            get
            {
                return hasUnlocked;
            }
            set
            {
                hasUnlocked = value;
                notification.SetActive(value);
            }
        }
    }
}
