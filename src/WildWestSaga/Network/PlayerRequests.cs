/*
 * Sends each player and account call to its server endpoint. Every method resets the shared data
 * dictionary with initData, adds its own fields, then posts to the address MURL builds from a path
 * constant, passing the caller's callback through. The dictionary is reused, so a call's fields
 * must be posted before the next method runs; NetworkManagerAdapter copies them when queuing.
 * Account-changing calls check reachability themselves and show the no-internet popup when
 * offline. The check, login, collect, reset, save and load calls post without checking.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using System;
using Belritia.Network;
using Belritia.Social;
using Belritia.Tools;
using UnityEngine;
using UnityEngine.Events;
using WildWestSaga;
using WildWestSaga.PopUp;

namespace WildWestSaga.Network
{
    public class PlayerRequests : RequestsData
    {
        /// <summary>
        /// Relative endpoint paths, turned into full URLs by MURL.
        /// </summary>
        public const string URL_LOGIN = "player/login";
        /// <summary>
        /// NetworkManagerAdapter shows its loading overlay for URLs ending in this path or in
        /// URL_RESET.
        /// </summary>
        public const string URL_COLLECT = "player/collect-daily-login";
        public const string URL_RESET = "player/reset";
        public const string URL_CAN_RESET = "player/can-reset";
        public const string URL_SAVE = "player/save";
        public const string URL_LOAD = "player/load";
        public const string URL_CHECK = "player/check";
        public const string URL_SET_PARENT = "player/parent";
        public const string URL_CHECK_SAVE = "player/check-user-save";
        public const string URL_CLAIM_VOUCHER = "player/claim-voucher";
        public const string URL_EDIT_USERNAME = "player/edit-username";
        public const string URL_ERASE_PROGRESS = "player/erase-progress";
        public const string URL_DELETE_ACCOUNT = "player/delete-account";
        public const string URL_CANCEL_DELETE_ACCOUNT = "player/cancel-delete-account";
        public const string URL_CANCEL_PARENT = "player/cancel-parent";
        public const string URL_AUTH_BELRITIA = "auth/belritia";
        public const string URL_BELRITIA_CREATE_ACCOUNT = "belritia/create-account";
        public const string URL_BELRITIA_FORGOT_PASSWORD = "auth/forgot-password";
        public const string URL_CHECK_FACEBOOK = "auth/facebook";

        public PlayerRequests(NetworkManager networkManager) : base(networkManager) { }
        
        /// <summary>
        /// Sends the exported save under the save key.
        /// </summary>
        public void CheckUserProgress(Action<JObject> callback, string exportedData)
        {
            initData();
            data.Add("save", exportedData);
            networkManager.PostRequest(networkManager.MURL(URL_CHECK_SAVE), data, callback);
        }

        public void Check(Action<JObject> callback)
        {
            initData();
            networkManager.PostRequest(networkManager.MURL(URL_CHECK), data, callback);
        }

        public void Login(Action<JObject> callback)
        {
            initData();
            networkManager.PostRequest(networkManager.MURL(URL_LOGIN), data, callback);
        }

        public void Collect(Action<JObject> callback)
        {
            initData();
            networkManager.PostRequest(networkManager.MURL(URL_COLLECT), data, callback);
        }

        public void Reset(Action<JObject> callback, string exportedData)
        {
            initData();
            data.Add("save", exportedData);
            networkManager.PostRequest(networkManager.MURL(URL_RESET), data, callback);
        }

        /// <summary>
        /// The city is sent one-based: city 0 goes as "1".
        /// </summary>
        public void CanReset(Action<JObject> callback, string exportedData, int city)
        {
            initData();
            data.Add("save", exportedData);
            data.Add("city", (city+1).ToString());
            networkManager.PostRequest(networkManager.MURL(URL_CAN_RESET), data, callback);
        }

        /// <summary>
        /// While offline nothing is sent and the callback never runs; the no-internet popup is
        /// shown instead. The account calls below follow the same rule.
        /// </summary>
        public void SetParent(Action<JObject> callback, string parentUid)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("parentUid", parentUid);
                networkManager.PostRequest(networkManager.MURL(URL_SET_PARENT), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        /// <summary>
        /// force is added as "1" only when set and is left out otherwise. A Save made while an
        /// earlier Save is still waiting in NetworkManagerAdapter's queue is dropped, together with
        /// its newer data and force flag.
        /// </summary>
        public void Save(Action<JObject> callback, string exportedData, bool force)
        {
            initData();
            data.Add("save", exportedData);

            if(force)
            {
                data.Add("force", "1");
            }
            
            networkManager.PostRequest(networkManager.MURL(URL_SAVE), data, callback);
        }

        public void Load(Action<JObject> callback)
        {
            initData();
            networkManager.PostRequest(networkManager.MURL(URL_LOAD), data, callback);
        }

        public void ClaimVoucher(Action<JObject> callback, string voucherCode)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("voucherCode", voucherCode);
                networkManager.PostRequest(networkManager.MURL(URL_CLAIM_VOUCHER), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void EditUsername(Action<JObject> callback, string username)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("username", username);
                networkManager.PostRequest(networkManager.MURL(URL_EDIT_USERNAME), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void EraseProgress(Action<JObject> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                networkManager.PostRequest(networkManager.MURL(URL_ERASE_PROGRESS), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void DeleteAccount(Action<JObject> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                networkManager.PostRequest(networkManager.MURL(URL_DELETE_ACCOUNT), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void CancelDeleteAccount(Action<JObject> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                networkManager.PostRequest(networkManager.MURL(URL_CANCEL_DELETE_ACCOUNT), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void CancelParent(Action<JObject> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                networkManager.PostRequest(networkManager.MURL(URL_CANCEL_PARENT), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        /// <summary>
        /// With callShowNoInternetPopUp false, an offline call does nothing visible and the
        /// callback never runs.
        /// </summary>
        public void BelritiaLogin(Action<JObject> callback, bool callShowNoInternetPopUp, ObscuredString username, ObscuredString password)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                // The ObscuredString values are converted to plain strings as they are added, and
                // are then sent inside the encrypted crypt field.
                data.Add("username", username);
                data.Add("pass", password);
                networkManager.PostRequest(networkManager.MURL(URL_AUTH_BELRITIA), data, callback);
            }
            else if (callShowNoInternetPopUp)
            {
                showNoInternetPopUp();
            }
        }

        public void BelritiaRegister(Action<JObject> callback, ObscuredString email, ObscuredString password)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("email", email);
                data.Add("pass", password);
                networkManager.PostRequest(networkManager.MURL(URL_BELRITIA_CREATE_ACCOUNT), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void BelritiaForgotPassword(Action<JObject> callback, bool callShowNoInternetPopUp, ObscuredString email)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("email", email);

                networkManager.PostRequest(networkManager.MURL(URL_BELRITIA_FORGOT_PASSWORD), data, callback);
            }
            else if (callShowNoInternetPopUp)
            {
                showNoInternetPopUp();
            }
        }

        /// <summary>
        /// Follows the same offline rule as BelritiaLogin.
        /// </summary>
        public void CheckFacebook(Action<JObject> callback, bool callShowNoInternetPopUp, ObscuredString fbUid)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("fbUid", fbUid);

                networkManager.PostRequest(networkManager.MURL(URL_CHECK_FACEBOOK), data, callback);
            }
            else if (callShowNoInternetPopUp)
            {
                showNoInternetPopUp();
            }
        }
    }
}
