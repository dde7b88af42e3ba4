// Stand-in for the UTNotifications Manager (no device notifications here): keeps the scheduled list and logs each change.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    /// <summary>
    /// One scheduled local notification.
    /// </summary>
    public class ScheduledNotification
    {
        public int Id;
        public string Title;
        public string Text;
        public int TriggerInSeconds;
        public DateTime TriggerAtUtc;
        public IDictionary<string, string> UserData;
        public string NotificationProfile;
        public int BadgeNumber;

        public override string ToString()
        {
            return "#" + Id + " in " + TriggerInSeconds + " s (" + TriggerAtUtc.ToString("u") + "): " + Title + " / " + Text;
        }
    }

    /// <summary>
    /// Singleton made on first use on an object kept across scene loads. Scheduling an id that is
    /// already scheduled replaces it. Nothing is ever shown: the list is only kept and logged.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        private static Manager instance;

        private readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        private int nextAutoId = 100000;

        public static Manager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("UTNotificationsManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Manager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Stand-in only: the notifications now scheduled, in the order they were scheduled.
        /// </summary>
        public List<ScheduledNotification> Scheduled
        {
            get { return scheduled; }
        }

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Debug.Log("UTNotifications initialized");
            return true;
        }

        /// <summary>
        /// Without an id each call gets a new one, so it never replaces another notification.
        /// </summary>
        public void ScheduleNotification(int triggerInSeconds, string title, string text)
        {
            int id = nextAutoId++;
            while (scheduled.Exists(n => n.Id == id))
            {
                id = nextAutoId++;
            }
            ScheduleNotification(triggerInSeconds, title, text, id);
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            scheduled.RemoveAll(n => n.Id == id);
            ScheduledNotification notification = new ScheduledNotification
            {
                Id = id,
                Title = title,
                Text = text,
                TriggerInSeconds = triggerInSeconds,
                TriggerAtUtc = DateTime.UtcNow.AddSeconds(triggerInSeconds),
                UserData = userData,
                NotificationProfile = notificationProfile,
                BadgeNumber = badgeNumber
            };
            scheduled.Add(notification);
            Debug.Log("UTNotifications scheduled " + notification + "; " + scheduled.Count + " scheduled");
        }

        public void CancelNotification(int id)
        {
            int removed = scheduled.RemoveAll(n => n.Id == id);
            Debug.Log("UTNotifications cancelled #" + id + (removed == 0 ? " (was not scheduled)" : "") + "; " + scheduled.Count + " scheduled");
        }
    }
}
