using System;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.SaveLoadData;

namespace WildWestSaga.SyncPanel
{
    /// <summary>
    /// Sync conflict window: shows the local and the cloud progress side by side and lets the
    /// player keep one of them. GameManager shows and hides the window (the WindowHandlerBase on
    /// this object) and listens to the two events.
    /// </summary>
    public class SyncPanelManager : MonoBehaviour
    {
        public delegate void Action();

        /// <summary>
        /// The player chose the progress saved on the server.
        /// </summary>
        public event Action KeepCloudEvent;
        /// <summary>
        /// The player chose the progress on this device.
        /// </summary>
        public event Action KeepLocalEvent;

        [Header("Local progress")]
        [SerializeField] private Text localCashText;
        [SerializeField] private Text localGoldText;
        [SerializeField] private Text localResetsText;
        [SerializeField] private Text localSaveTimeText;

        [Header("Cloud progress")]
        [SerializeField] private Text cloudCashText;
        [SerializeField] private Text cloudGoldText;
        [SerializeField] private Text cloudResetsText;
        [SerializeField] private Text cloudSaveTimeText;

        /// <summary>
        /// Fills both columns: cash, gold, resets and when each progress was last saved.
        /// </summary>
        public void UpdateSyncStatuses(ProgressDataHandler local, ProgressDataHandler cloud)
        {
            showProgress(local, localCashText, localGoldText, localResetsText, localSaveTimeText);
            showProgress(cloud, cloudCashText, cloudGoldText, cloudResetsText, cloudSaveTimeText);
        }

        /// <summary>
        /// Button: keep the cloud progress.
        /// </summary>
        public void KeepCloud()
        {
            if (KeepCloudEvent != null) KeepCloudEvent();
        }

        /// <summary>
        /// Button: keep the local progress.
        /// </summary>
        public void KeepLocal()
        {
            if (KeepLocalEvent != null) KeepLocalEvent();
        }

        private void showProgress(ProgressDataHandler progress, Text cashText, Text goldText, Text resetsText, Text saveTimeText)
        {
            InfiniteNumber cash = new InfiniteNumber(progress.cash);
            cashText.text = cash.Amount < 1000 ? cash.ToStringMinimal(string.Empty, true, 3) : cash.ToStringMinimal("n2", false, 3);

            goldText.text = ((int)progress.gold).ToString("n0");
            resetsText.text = ((int)progress.resets).ToString("n0");

            // lastSaveTs is in UTC ticks; 0 means the progress was never saved.
            if (progress.lastSaveTs > 0)
            {
                saveTimeText.text = new DateTime(progress.lastSaveTs, DateTimeKind.Utc).ToLocalTime().ToString("g");
            }
            else
            {
                saveTimeText.text = "-";
            }
        }
    }
}
