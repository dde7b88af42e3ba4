/*
 * Keeps one persistent handler that receives Firebase Dynamic Links and turns their query-string
 * pairs into a key/value store, and also builds outgoing links. Start checks Firebase dependencies
 * and subscribes onDynamicLink only on success. onDynamicLink passes each received URL to
 * GetValuesFromString, which clears the store, fills it through SetValue and then raises
 * UpdatedEvent so listeners can read entries with GetValue. Every Create method goes through
 * CreateDynamicLinkComponents, which packs the caller's parameters into the analytics campaign.
 * The long link is then read directly, while a short one is requested asynchronously with the
 * default or the unguessable path length.
 */
using Firebase;
using Firebase.DynamicLinks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga
{
    public class DeepLinksHandler : MonoBehaviour
    {
        private static DeepLinksHandler instance = null;
        /// <summary>
        /// Holds the pairs from the last parsed link; each parse clears it first, and a key
        /// repeated within one link keeps its last value.
        /// </summary>
        private Dictionary<string, string> values;

        // When the app starts, check to make sure that we have
        // the required dependencies to use Firebase, and if not,
        // add them if possible.
        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        public static DeepLinksHandler Instance { get { return instance; } }
        public delegate void Action(); public event Action UpdatedEvent;

        /// <summary>
        /// The first instance is kept across scenes; a later copy removes only this component, not
        /// its GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
                values = new Dictionary<string, string>(8);
            }
            else { Destroy(this); }
        }

        // Use this for initialization
        private void Start()
        {
            // The continuation subscribes to links only when the status is Available; on any other
            // status it logs an error and no links are ever received.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available) initializeFirebase();
                else UnityEngine.Debug.LogError(System.String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            });
        }

        private void OnDestroy()
        {
            // Removing the handler matches the += in initializeFirebase, so the static event stops
            // calling this object once it is destroyed.
            DynamicLinks.DynamicLinkReceived -= onDynamicLink;
        }

        private void initializeFirebase()
        {
            // Listen to dynamic links
            DynamicLinks.DynamicLinkReceived += onDynamicLink;
        }

        private void onDynamicLink(object sender, System.EventArgs args)
        {
            // If the event args are not ReceivedDynamicLinkEventArgs, the cast yields null and
            // reading the URL on the next line throws.
            var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
            string link = dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString;
            UnityEngine.Debug.Log(String.Format("Received dynamic link {0}", link));

            GetValuesFromString(link);
        }

        public DynamicLinkComponents CreateDynamicLinkComponents(Dictionary<string, string> customParams)
        {
            //create parameters string.....
            StringBuilder finalParam = new StringBuilder(string.Empty);
            // Each entry is appended as "&key=value" in dictionary order and exactly as written.
            // For example, {ref: 42, lvl: 3} gives "&ref=42&lvl=3", so the campaign becomes
            // "family&ref=42&lvl=3"; an empty dictionary leaves it as "family".
            foreach (KeyValuePair<string, string> entry in customParams)
            {
                finalParam.Append("&");
                finalParam.Append(entry.Key);
                finalParam.Append("=");
                finalParam.Append(entry.Value);
            }

            DynamicLinkComponents components = new DynamicLinkComponents(
                // The in-app link to navigate to, required.
               new Uri("https://www.studio.example/project/wild-west-saga/"),

                // The base Dynamic Links domain, required.
               "y424h.app.goo.gl")
            {
                GoogleAnalyticsParameters = new GoogleAnalyticsParameters
                {
                    Source = "app",// Optional
                    Medium = "family_tab", // Optional
                    Campaign = "family"+ finalParam.ToString(), // Required
                    Term = "family", // Optional
                },
                IOSParameters = new IOSParameters(Application.identifier)
                {
                    AppStoreId = "APP_STORE_ID", //Optional
                    MinimumVersion = "1.0.0", // Optional
                },
                AndroidParameters = new AndroidParameters(Application.identifier)
                {
                    MinimumVersion = 50, // Optional
                }
            };

            return components;
        }

        public Uri CreateAndDisplayLongLink
        (Dictionary<string, string> customParams)
        {
            DynamicLinkComponents components = CreateDynamicLinkComponents(customParams);

            // The long link is read synchronously from the components, while the short-link path
            // below has to wait on an asynchronous request.
            Uri longLink = components.LongDynamicLink;
            UnityEngine.Debug.Log(String.Format("Long dynamic link {0}", longLink));

            return longLink;
        }

        public Task<ShortDynamicLink>
         CreateAndDisplayShortLinkAsync(Dictionary<string, string> customParams)
        {
            DynamicLinkOptions options = new DynamicLinkOptions();

            /*
            Version 1 — for standard Dynamic Link. Minimum length, but the short string can be guessed by humans.
            Version 2 — for unguessable Dynamic Links. Longer than version 1, but provides some defense against other developers accidentally redirecting to your app.
            */
            return createAndDisplayShortLinkAsync(options, customParams);
        }

        public Task<ShortDynamicLink>
         CreateAndDisplayUnguessableShortLinkAsync(Dictionary<string, string> customParams)
        {
            // Create an options object to indicate we want to create an
            // unguessable short link.
            DynamicLinkOptions options = new DynamicLinkOptions();
            // Unguessable is the only difference from CreateAndDisplayShortLinkAsync, which keeps
            // the default path length.
            options.PathLength = DynamicLinkPathLength.Unguessable;

            /*
            Version 1 — for standard Dynamic Link. Minimum length, but the short string can be guessed by humans.
            Version 2 — for unguessable Dynamic Links. Longer than version 1, but provides some defense against other developers accidentally redirecting to your app.
            */
            return createAndDisplayShortLinkAsync(options, customParams);
        }

        private Task<ShortDynamicLink>
         createAndDisplayShortLinkAsync
        (DynamicLinkOptions options, Dictionary<string, string> customParams)
        {
            DynamicLinkComponents components = CreateDynamicLinkComponents(customParams);

            // Canceled and faulted tasks still read task.Result, which rethrows as an
            // AggregateException, so the returned task fails too and the caller gets no link.
            return DynamicLinks.GetShortLinkAsync(components, options).ContinueWith(task => {
                if (task.IsCanceled)
                {
                    UnityEngine.Debug.Log("Short link creation canceled");
                    return task.Result;
                }

                if (task.IsFaulted)
                {
                    UnityEngine.Debug.Log(String.Format("Short link creation failed {0}", task.Exception.ToString()));
                    return task.Result;
                }

                ShortDynamicLink shortLink = task.Result;
                UnityEngine.Debug.Log(String.Format("Generated short link {0}", shortLink.Url));
                // The warnings are copied only to count and log them; the same ShortDynamicLink is
                // returned unchanged.
                var warnings = new List<string>(shortLink.Warnings);
                if (warnings.Count > 0)
                {
                    UnityEngine.Debug.Log("Warnings:");
                    foreach (var warning in warnings)
                    {
                        UnityEngine.Debug.Log("  " + warning);
                    }
                }
                return task.Result;
            });
        }

        public void GetValuesFromString(string linkData)
        {
            // Unescaping before splitting means an encoded '&' or '=' inside a value becomes a
            // real separator.
            String link = Uri.UnescapeDataString(linkData);

            if (values == null) { values = new Dictionary<string, string>(8); }
            values.Clear();

            char[] splitters = new char[] { '?', '&' };
            int startIndex = 0;
            int split = -1;
            while ((split = link.IndexOf('=', startIndex)) > -1)
            {
                // The search runs backward from the '=' over the text since startIndex. If it
                // finds neither '?' nor '&' it returns -1, so the key starts at 0 and takes the
                // whole prefix of a link that has no '?'.
                int keyStart = link.LastIndexOfAny(splitters, split, split - startIndex + 1) + 1;
                int valueEnd = link.IndexOf('&', split);

                if (valueEnd == -1) { valueEnd = link.Length; }

                string key = link.Substring(keyStart, split - keyStart);
                string value = link.Substring(split + 1, valueEnd - split - 1);

                UnityEngine.Debug.Log(key+" | "+value);

                SetValue(key, value);

                // Starting the next pass at the '&' keeps that '&' inside the next backward
                // search, so the next key begins right after it.
                startIndex = valueEnd;
            }

            // Raised after every parse, even when no pair was found and the store is empty.
            if(UpdatedEvent!=null) UpdatedEvent();
        }

        /// <summary>
        /// A missing key gives an empty string instead of throwing.
        /// </summary>
        public string GetValue(string key)
        {
            if (values.ContainsKey(key))
            { return values[key];}
            else { return string.Empty; }
        }
        public void SetValue(string key, string value)
        {
            if (values.ContainsKey(key)) { values[key] = value; }
            else { values.Add(key, value);}
        }

    }
}
