/*
 * Sends game requests to the server one at a time through a queue, encrypting each payload and
 * decrypting each reply before acting on it. PostRequest queues a request unless the device is
 * offline or a request for the same URL is already waiting. It then calls SendNextPostRequest,
 * which dequeues and sends the next request when none is in flight, treating a send older than 30
 * seconds as finished. For a reply, handleResponse first moves the queue on if the reply answers
 * the last request sent. It then checks flags that can end handling early, stores account and
 * offer values in ObscuredPrefs, and calls the request's callback only when the server reported
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Belritia.Crypt;
using Belritia.Social;
using Belritia.Tools;
using Belritia.Utils;
using UnityEngine;
using WildWestSaga;
using Achievements;
using WildWestSaga.PopUp;

namespace Belritia.Network
{

    /// <summary>
    /// One queued request: the endpoint URL, the form fields to encrypt, and the callback that gets
    /// the parsed reply.
    /// </summary>
    public class aRequest
    {
        public string url;
        public Dictionary<string, string> data;
        public Action<Newtonsoft.Json.Linq.JObject> onComplete;

        public aRequest(string url, Dictionary<string, string> data, Action<Newtonsoft.Json.Linq.JObject> onComplete)
        {
            this.url = url;
            this.data = data;
            this.onComplete = onComplete;
        }
    }

    public class NetworkManagerAdapter : NetworkManager
    {

        /// <summary>
        /// The same key goes to Crypt.Encrypt for outgoing payloads and to Crypt.Decrypt for
        /// replies.
        /// </summary>
        const string encryptionSecret = "ENCRYPTION_SECRET_PLACEHOLDER";

        /// <summary>
        /// Outer shape of every reply, read with JsonUtility: on success crypt holds the encrypted
        /// JSON body, otherwise error holds the server's message.
        /// </summary>
        struct ServerCryptResponse
        {
            public bool success;
            public string crypt;
            public string error;
        }

        public delegate void Action();
        public event Action UpdateGameEvent;

        /// <summary>
        /// Set after the first getLatestVersion reply, so the update window and UpdateGameEvent
        /// fire once per adapter.
        /// </summary>
        private bool updateGameIndication;

        private LoadingOverlay loadingScreen;

        /// <summary>
        /// Requests waiting to be sent; a URL appears at most once among them.
        /// </summary>
        private Queue<aRequest> RequestList;
        private aRequest nextRequest;
        /// <summary>
        /// The WWW most recently sent; handleResponse compares each reply with it to tell the
        /// current reply from a late one.
        /// </summary>
        private WWW sentRequest;
        /// <summary>
        /// True while a request is in flight; cleared by that request's reply, or by
        /// SendNextPostRequest after 30 seconds.
        /// </summary>
        private bool sendingRequest;
        private DateTime lastRequestTs;

        public delegate void ResponseAction(Newtonsoft.Json.Linq.JObject response);
        /// <summary>
        /// Raised with the whole reply when it carries promptSync; the request's own callback is
        /// then skipped.
        /// </summary>
        public event ResponseAction PromptSyncResponseEvent;

        public NetworkManagerAdapter(string newServerUrl, LoadingOverlay newLoadingScreen) : base(newServerUrl)
        {
            RequestList = new Queue<aRequest>();
            lastRequestTs = DateTime.UtcNow;
            loadingScreen = newLoadingScreen;
        }

        /// <summary>
        /// Always returns null, because the send may happen later from the queue; callers get the
        /// reply only through onComplete. Calls made while offline are dropped and their callback
        /// never runs.
        /// </summary>
        public override WWW PostRequest(string url, Dictionary<string, string> data, Action<Newtonsoft.Json.Linq.JObject> onComplete)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // A copy: the request sets reuse one dictionary, so a later call would change the
                // fields of a request still waiting in the queue.
                aRequest newRequest = new aRequest(url, new Dictionary<string, string>(data), onComplete);
                // Only waiting requests are checked, not the one in flight. A second Save while a
                // Save is waiting is dropped, but a Save made while the first is in flight is
                // queued.
                bool requestExists = RequestList.Any(o => o.url == newRequest.url);

                if (!requestExists)
                {
                    RequestList.Enqueue(newRequest);
                    SendNextPostRequest();
                }
            }
            return null;
        }

        public void SendNextPostRequest()
        {
			// A request unanswered after 30 seconds stops blocking the queue: sent at t=0 and
			// still pending at t=31s, its flag is cleared and the next request goes out.
			if (DateTime.UtcNow.Subtract(lastRequestTs).TotalSeconds >= 30)
			{
				sendingRequest = false;
			}

            if (RequestList.Count != 0 && !sendingRequest && Application.internetReachability != NetworkReachability.NotReachable)
            {
                sendingRequest = true;
                lastRequestTs = DateTime.UtcNow;

                // Dequeued before sending, so while this request is in flight another one with the
                // same URL can be queued.
                nextRequest = RequestList.Dequeue();

                checkToShowLoading(nextRequest.url);

                WWWForm form = new WWWForm();
                // All fields go as one JSON string, encrypted, in a single crypt form field.
                form.AddField("crypt", Crypt.Crypt.Encrypt(Newtonsoft.Json.JsonConvert.SerializeObject(nextRequest.data), encryptionSecret));

                currentState = NetworkState.Waiting;
                WWW www = new WWW(nextRequest.url, form);
                sentRequest = www;
                CoroutineUtil.Instance.StartCoroutine(Request(www, nextRequest.onComplete));
            }
        }

        private void checkToShowLoading(string url)
        {
            // Showing the loading screen only to certain REST API requests that delay a lot.

            int lastSlashIndex = url.LastIndexOf("/");
            // Searches back from just before the last slash to find the slash before it, so the
            // last two path segments remain: ".../api/player/reset" gives "player/reset".
            int previousSlashIndex = url.LastIndexOf("/", lastSlashIndex - 1);
            string lastEndPoint = url.Substring(previousSlashIndex + 1);

            switch (lastEndPoint)
            {
                case "player/reset":
                case "player/collect-daily-login":
                    // The overlay is stopped by this request's reply, or by a later request's
                    // once this one has timed out.
                    loadingScreen.StartLoading();
                    break;
                default:
                    break;
            }
        }

        protected override void handleResponse(WWW www, Action<Newtonsoft.Json.Linq.JObject> onComplete)
        {
            // Only the reply to the request last sent moves the queue on: a reply that comes after
            // its 30 seconds, once another request was sent, leaves that one's flag and overlay.
            if (www == sentRequest)
            {
                // The overlay stops for every such reply, including network errors, before the
                // next request starts, so a slow request queued next keeps the overlay it shows.
                loadingScreen.StopLoading(true);

                // Cleared before SendNextPostRequest so the next queued request goes out at once.
                sendingRequest = false;
                SendNextPostRequest();
            }

            // On a transport error only the log below runs, and onComplete is never called.
            if (string.IsNullOrEmpty(www.error))
            {
                ServerCryptResponse serverResponse = JsonUtility.FromJson<ServerCryptResponse>(www.text);
                Newtonsoft.Json.Linq.JObject response;

                // On failure the raw reply text is parsed in place of a decrypted body, so the
                // flag checks and stored values below still run; only onComplete is skipped at the
                // end.
                if (serverResponse.success)
                {
                    string decryptedResponse = Crypt.Crypt.Decrypt(serverResponse.crypt, encryptionSecret);
                    response = Newtonsoft.Json.Linq.JObject.Parse(decryptedResponse);
                }
                else
                {
                    response = Newtonsoft.Json.Linq.JObject.Parse(www.text);
                    Debug.LogError("Error: " + serverResponse.error);
                }

                // Maintenance, getLatestVersion, promptIncompatibleDates and promptSync each end
                // handling, checked in this order. A reply marked maintenance therefore stores no
                // values and never reaches its callback.
                if (response["maintenance"] != null)
                {
                    // A silent key hides the popup but still stops processing.
                    if (response["silent"] == null)
                    {
                        PopUpManager.Instance.ShowMaintenancePopUp();
                    }
                    return;
                }

                if (response["getLatestVersion"] != null)
                {
					if (!updateGameIndication)
					{
						GameManager.Instance.ShowUpdateGameWindow();
						if (UpdateGameEvent != null)
						{
							UpdateGameEvent();
						}
						updateGameIndication = true;
					}
                    return;
                }

                if (response["promptIncompatibleDates"] != null)
                {
                    if (PopUpManager.Instance != null)
                    {
                        PopUpManager.Instance.ShowPopUp(() => { PopUpManager.Instance.ClosePopUp(); }, () => { PopUpManager.Instance.ClosePopUp(); }, "It seems that the time of your device has been modified externally. Please make sure that your device's system clock is set correctly.");
                        PopUpManager.Instance.HideYesButton();
                        PopUpManager.Instance.ChangeNoButtonText("OK!");
                    }

                    return;
                }

                // forceLoad holds a save as nested JSON, which is re-parsed into a
                // ProgressDataHandler and applied. Without a forced key, handling goes on, so the
                // callback still runs after the load.
                if (response["forceLoad"] != null)
                {
                    if (GameManager.Instance != null)
                    {
                        string decodedJobject = response["forceLoad"].ToString();
                        Newtonsoft.Json.Linq.JObject objActivateForceLoad = Newtonsoft.Json.Linq.JObject.Parse(decodedJobject);
                        WildWestSaga.SaveLoadData.ProgressDataHandler saveData = new WildWestSaga.SaveLoadData.ProgressDataHandler(objActivateForceLoad);
                        GameManager.Instance.handleForceLoad(saveData);
                    }

                    if (response["forced"] != null)
                    {
                        return;
                    }
                }

                if (response["promptSync"] != null)
                {
                    if (PromptSyncResponseEvent != null) PromptSyncResponseEvent(response);
                    return;
                }

                if (response["offer"] != null)
                {
                    // Start and end are stored as DateTime ticks. Any reply that gets this far
                    // without offer, failures included, clears the Discount flag.
                    ObscuredPrefs.SetBool("Discount", true);
                    ObscuredPrefs.SetLong("DiscountTime", Convert.ToDateTime(response["offer"]["start"]).Ticks);
                    ObscuredPrefs.SetLong("DiscountTimeEnd", Convert.ToDateTime(response["offer"]["end"]).Ticks);
                }
                else
                {
                    ObscuredPrefs.SetBool("Discount", false);
                }

                if (response["dailyCards"] != null)
                {
                    ObscuredPrefs.SetString("dailyCards", response["dailyCards"].ToString());
                }

                if (response["cardsCosts"] != null)
                {
                    // cardsCosts must be a JSON string value. dailyCards, above, is stored as the
                    // JSON text of whatever it holds.
                    ObscuredPrefs.SetString("cardsCosts", response["cardsCosts"].ToObject<string>());
                }

                if (response["uid"] != null)
                {
                    ObscuredPrefs.SetString("uid", response["uid"].ToString());
                }

                if (response["belritiaId"] != null)
                {
                    ObscuredPrefs.SetString("belritiaId", response["belritiaId"].ToString());
                }

                if (response["username"] != null)
                {
                    ObscuredPrefs.SetString("username", response["username"].ToString());
                    GameManager.Instance.progressData.username = response["username"].ToString();
                }

                // parent_uid follows each reply that gets this far: it is removed whenever such a
                // reply lacks parent.
                if (response["parent"] != null)
                {
                    ObscuredPrefs.SetString("parent_uid", response["parent"].ToString());
                }
                else
                {
                    ObscuredPrefs.DeleteKey("parent_uid");
                }

                if (response["childCount"] != null)
                {
                    int childCount = response["childCount"].ToObject<int>();
                    // The achievement's progress is set to the server's child count, not added to.
                    AchievementsManager.Instance.GetAchievement(AchievementIds.Great_Family).SetProgress(childCount);
                }

                // Only success replies reach onComplete, so callers never see the error shape.
                if (onComplete != null && serverResponse.success)
                {
                    onComplete(response);
                }
            }
            else
            {
                Debug.LogError(www.error);
            }
        }
    }
}
