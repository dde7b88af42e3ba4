using UnityEngine;

namespace Belritia.Kongregate
{
    /// <summary>
    /// Connection to the Kongregate portal. The API is only there when the game runs inside the
    /// portal's web page; anywhere else the control stays disabled.
    /// </summary>
    public class KongregateControl : MonoBehaviour
    {
        public const string USER_ID_PREF = "kongregateUserId";

        public static KongregateControl Instance { get; private set; }

        public bool IsEnabled { get; protected set; }

        protected string kongId;

        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
            initialise();
        }

        /// <summary>
        /// No portal page hosts this build, so there is no API to load and no user id.
        /// </summary>
        protected virtual void initialise()
        {
            IsEnabled = false;
            kongId = string.Empty;
        }
    }
}
