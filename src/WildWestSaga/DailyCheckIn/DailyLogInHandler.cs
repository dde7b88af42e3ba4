/*
 * Tracks whether today's login reward is collected. It slides the menu button to an X equal to its
 * own width when the reward is collected, or back to X 62 when it is not. On collection it queues
 * an Invoke for the next UTC midnight. That callback only raises a flag, and the next Update fires
 * EnableDailyEvent once. If the first notification setting is on, collection also schedules a
 * local reminder for noon UTC the next day. The tutorial may start only while the reward is
 * uncollected.
 */
using UnityEngine;
using WildWestSaga.Tutorial;

namespace WildWestSaga.DailyCheckIn
{
    public class DailyLogInHandler : MonoBehaviour, ITutorialIsAvailable
    {
        /// <summary>
        /// Starts false, so a first call with false changes nothing and the button keeps its scene
        /// position.
        /// </summary>
        private bool isCollected;

        public delegate void DailyAction();
        public event DailyAction EnableDailyEvent;

        private bool enableDailyTracker;

        [SerializeField, Tooltip("Reference to the daily log in button.")]
        private GameObject dailyLoginBtnGO;

        private const float INIT_X = 62;
        private const float TWEEN_DURATION = 0.5f;
        /// <summary>
        /// Changes the <paramref name="isCollected"/> status. This is also known as the daily rewards
        /// being collected yet.
        /// This also enabled the new button in the main menu window.
        /// </summary>
        /// <param name="newIsCollected">If true, means it has been collected and the button will 'disappear'.
        /// It it's false, it has not been collected yet and the button will become active.</param>
        public void ChangeIsCollected(bool newIsCollected)
        {
            if (isCollected != newIsCollected)
            {
                isCollected = newIsCollected;

                LeanTween.cancel(dailyLoginBtnGO);
                RectTransform rectTransform = dailyLoginBtnGO.GetComponent<RectTransform>();
                if (isCollected)
                {
                    // Keeps Y and Z and moves X to the button's own width.
                    LeanTween.move(rectTransform, new Vector3(rectTransform.rect.width, rectTransform.anchoredPosition3D.y, rectTransform.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack();
                }
                else
                {
                    LeanTween.move(rectTransform, new Vector3(INIT_X, rectTransform.anchoredPosition3D.y, rectTransform.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack();
                }

                enableDailyTracker = false;
                if (isCollected)
                {
                    System.DateTime startTime = System.DateTime.UtcNow;
                    // Tomorrow's Date is the next UTC midnight; at 18:30 UTC the wait is 5.5
                    // hours, or 19800 seconds.
                    System.DateTime endTime = startTime.AddDays(1).Date;

                    System.TimeSpan diff = endTime - startTime;
                    float timer = (float)diff.TotalSeconds;
                    if (float.IsPositiveInfinity(timer))
                    {
                        timer = float.MaxValue;
                    }
                    else if (float.IsNegativeInfinity(timer))
                    {
                        timer = float.MinValue;
                    }

                    // Clears an earlier pending trigger so only one midnight callback is queued.
                    CancelInvoke("enableDispatch");
                    Invoke("enableDispatch", timer);

                    scheduleNotification();
                }
                else
                {
                    // Marking the reward uncollected drops the pending midnight trigger.
                    CancelInvoke("enableDispatch");
                }
            }
        }

        private void scheduleNotification()
        {
            // Index 0 of the notification settings gates this reminder; when it is off, nothing is
            // scheduled.
            if (!GameManager.Instance.progressData.notificationsEnabled[0])
            {
                return;
            }

            System.DateTime startTime = System.DateTime.UtcNow;
            System.DateTime endTime = startTime.AddDays(1).Date;
            System.TimeSpan toActualDate = endTime - startTime;

            // Adding 12 hours to the wait until midnight lands the reminder at 12:00 UTC; at 18:30
            // UTC the delay is 17.5 hours.
            toActualDate = toActualDate.Add(new System.TimeSpan(12, 00, 00));

            // The cast truncates the delay to whole seconds.
            UTNotifications.Manager.Instance.ScheduleNotification((int)toActualDate.TotalSeconds, "Wild West Saga ", "Money makes the world go round. Keep it moving by collecting your Daily Login bonus!", 1);
        }

        private void enableDispatch()
        {
            enableDailyTracker = true;
        }

        public void Update()
        {
            // Clearing the flag after dispatch makes each midnight trigger raise the event once.
            if (enableDailyTracker)
            {
                dispatchEnableDaily();
                enableDailyTracker = false;
            }
        }

        private void dispatchEnableDaily()
        {
            if (EnableDailyEvent != null)
            {
                EnableDailyEvent();
            }
        }

        #region Tutorial check
        public bool CanActivateTutorial()
        {
            return !isCollected;
        }
        #endregion
    }
}
