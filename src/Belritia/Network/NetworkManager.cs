using System;
using System.Collections;
using System.Collections.Generic;
using Belritia.Utils;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Belritia.Network
{
    /// <summary>
    /// Sends requests to one server and hands each reply, parsed as JSON, to its callback.
    /// Requests run as coroutines on CoroutineUtil, so plain classes can use it.
    /// </summary>
    public class NetworkManager
    {
        private string serverUrl;

        protected NetworkState currentState;

        public NetworkManager(string newServerUrl)
        {
            serverUrl = newServerUrl;
            currentState = NetworkState.Idle;
        }

        /// <summary>
        /// Full url of a path relative to the server url.
        /// </summary>
        public string MURL(string path)
        {
            return serverUrl + path;
        }

        public virtual WWW PostRequest(string url, Dictionary<string, string> data, Action<JObject> onComplete)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> field in data)
            {
                form.AddField(field.Key, field.Value);
            }

            return send(new WWW(url, form), onComplete);
        }

        public WWW GetRequest(string url, Action<JObject> onComplete)
        {
            return send(new WWW(url), onComplete);
        }

        private WWW send(WWW www, Action<JObject> onComplete)
        {
            currentState = NetworkState.Waiting;
            CoroutineUtil.Instance.StartCoroutine(Request(www, onComplete));
            return www;
        }

        protected IEnumerator Request(WWW www, Action<JObject> onComplete)
        {
            yield return www;

            currentState = NetworkState.Idle;
            handleResponse(www, onComplete);
        }

        protected virtual void handleResponse(WWW www, Action<JObject> onComplete)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                return;
            }

            if (onComplete != null)
            {
                onComplete(JObject.Parse(www.text));
            }
        }
    }
}
