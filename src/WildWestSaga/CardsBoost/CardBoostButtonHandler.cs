/*
 * Keeps the card boost button disabled and shows a countdown until minutesForReclaim has passed
 * since the last claim. Update recomputes this each frame from lastClaimTimestamp, so setting the
 * timestamp is enough to restart the wait. Setting LastClaimTimestamp also schedules a reminder
 * notification. That schedule uses ticksForNextReclaim, so Awake must run before the setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

namespace WildWestSaga.CardsBoost
{
    public class CardBoostButtonHandler : MonoBehaviour
    {
        #region Variables & Properties
        private long lastClaimTimestamp;
        /// <summary>
        /// Last claim timestamp.
        /// </summary>
        public long LastClaimTimestamp
        {
            get { return lastClaimTimestamp; }
            set
            {
                lastClaimTimestamp = value;
                scheduleNotification();
            }
        }

        [SerializeField] private Text btnTxt = null;
        private Button selfBtn;
        //amount of mins to wait to claim the next boost
        [SerializeField] private int minutesForReclaim;
        /// <summary>
        /// Wait length in ticks, from minutesForReclaim; for example, 240 minutes gives 4 hours.
        /// </summary>
        private long ticksForNextReclaim;

        [SerializeField] private GameObject timeGo = null;

        #endregion

        #region Functions

        #region Initialization Setup
        private void Awake()
        {
            selfBtn = GetComponent<Button>();

            ticksForNextReclaim = minutesForReclaim * TimeSpan.TicksPerMinute;
        }
        #endregion
        /// <summary>
        /// Schedule notification for remind the player to come and visit Card Boost for free card pack.
        /// </summary>
        private void scheduleNotification()
        {
            // No reminder is scheduled unless the notification flag at index 2 is on.
            if (!GameManager.Instance.progressData.notificationsEnabled[2]) return;

            // The reminder is set at one and a half waits after the claim; with a 4 hour wait it
            // comes 6 hours after claiming.
            DateTime notificationDt = new DateTime(lastClaimTimestamp).AddTicks(ticksForNextReclaim + ticksForNextReclaim / 2);
            TimeSpan notiTimeSpan = notificationDt - DateTime.UtcNow;

            UTNotifications.Manager.Instance.ScheduleNotification((int)notiTimeSpan.TotalSeconds,
                 "Wild West Saga",
                 "It ain't no poker game. These cards are free, and they are yours. Come redeem your free Patent Card pack!");
        }

        /// <summary>
        /// Update the button timer.
        /// </summary>
        void Update()
        {
            // Moment the button unlocks, in the same tick units as DateTime.UtcNow.Ticks.
            long ticksWaiting = lastClaimTimestamp + ticksForNextReclaim;
            if (ticksWaiting > DateTime.UtcNow.Ticks)
            {
                TimeSpan timeSpan = new TimeSpan(ticksWaiting - DateTime.UtcNow.Ticks);

                StringBuilder timerTxt = new StringBuilder();
                // Hours show only above one hour and seconds only below it, so 2h 3m 10s left
                // reads "2h 03m " and 30m 5s left reads "30m 05s".
                if(timeSpan.TotalHours > 1)
                {
                    timerTxt.Append(timeSpan.Hours);
                    timerTxt.Append("h ");
                }
                // Minutes appear only when more than a minute is left, so 45 seconds left reads
                // just "45s".
                if(timeSpan.TotalMinutes > 1)
                {
                    timerTxt.Append(timeSpan.Minutes.ToString("00"));
                    timerTxt.Append("m ");
                }
                if (timeSpan.TotalHours < 1)
                {
                    timerTxt.Append(timeSpan.Seconds.ToString("00"));
                    timerTxt.Append("s");
                }

                btnTxt.text = timerTxt.ToString();
                //if it's interactive turns it off
                if (selfBtn.IsInteractable())
                {
                    selfBtn.interactable = false;
                }

                if(!timeGo.activeSelf)
                {
                    timeGo.SetActive(true);
                }
            }
            else
            {
                //turns the button active if it isn't interactable
                if(!selfBtn.IsInteractable())
                {
                    selfBtn.interactable = true;
                }

                if(timeGo.activeSelf)
                {
                    timeGo.SetActive(false);
                }
            }
        }

        #endregion
    }
}
