/*
 * Shared base for request groups. It holds one field dictionary that initData refills with the
 * player's identity fields before each call, and it shows the standard no-internet popup.
 * Subclasses add their own fields after initData and then post the dictionary.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Belritia.Crypt;
using Belritia.Network;
using Belritia.Social;
using Belritia.Tools;
using UnityEngine;
using UnityEngine.Events;
using WildWestSaga.PopUp;

namespace WildWestSaga.Network
{
    public class RequestsData : RequestsBase
    {
        private const string POPUP_NO_INTERNET_TITLE = "No Internet Connection!";
        private const string POPUP_NO_INTERNET_DESCRIPTION = "There was a problem with your request. Please check your internet connection!";
        private const string POPUP_NO_INTERNET_BTN_TXT = "OK!";

        /// <summary>
        /// One dictionary reused by every call of a subclass; initData clears it, so fields never
        /// carry over from an earlier request.
        /// </summary>
        protected Dictionary<string, string> data = new Dictionary<string, string>();

        public RequestsData(NetworkManager networkManager) : base(networkManager) { }

        /// <summary>
        /// Clears the previous call's fields. Every payload carries id, ts and version, plus
        /// belritiaId, facebookId, googleId and platform when they are available.
        /// </summary>
        protected void initData()
        {
            data.Clear();
            data.Add("id", PlayerInfo.GetId());

            // belritiaId is sent only when the controller exists and its userID is not empty.
            if (BelritiaUserController.Instance != null && BelritiaUserController.Instance.userID != string.Empty)
            {
                data.Add("belritiaId", BelritiaUserController.Instance.userID);
            }

            if (ObscuredPrefs.HasKey("facebookId"))
            {
                data.Add("facebookId", ObscuredPrefs.GetString("facebookId"));
            }

            if (SocialManager.Instance.IsConnected)
            {
                data.Add("googleId", SocialManager.Instance.GetId());
            }

            // UTC ticks, counted in 100-nanosecond units from the start of year 1, sent as a
            // decimal string.
            data.Add("ts", DateTime.UtcNow.Ticks.ToString());
            data.Add("version", GameManager.VERSION.ToString());

            if (GameManager.Instance != null)
            {
                data.Add("platform", GameManager.Instance.progressData.Platform);
            }
        }

        private void closePopUp()
        {
            PopUpManager.Instance.ClosePopUp();
        }

        /// <summary>
        /// A one-button popup: the no button is hidden, and the yes button, relabelled OK!, closes
        /// it.
        /// </summary>
        public void showNoInternetPopUp()
        {
            PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, null, POPUP_NO_INTERNET_TITLE, POPUP_NO_INTERNET_DESCRIPTION);
            PopUpManager.Instance.HideNoButton();
            PopUpManager.Instance.ChangeYesButtonText(POPUP_NO_INTERNET_BTN_TXT);
        }
    }
}
