using UnityEngine;
using Newtonsoft.Json.Linq;

namespace WildWestSaga
{
    /// <summary>
    /// Receives attribution callbacks and keeps one integer option read from the deep link.
    /// </summary>
    public class CustomAppsFlyerTrackerCallbacks : MonoBehaviour
    {
        public static CustomAppsFlyerTrackerCallbacks instance;
        public static CustomAppsFlyerTrackerCallbacks Instance
        {
            get
            {
                return instance;
            }
        }
        public int MathTypeIndex { get; private set; }
        private readonly string mathType = "mathType=";

        // Mono callbacks.
        ///////////////////

        private void Awake()
        {
            // The first instance keeps the static slot; later ones still mark themselves as
            // persistent.
            if (instance == null)
            {
                instance = this;
            }
            // -1 means no option was read; it stays -1 until a deep link supplies a valid number.
            MathTypeIndex = -1;

            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Called when the app is opened from a deferred deep link.
        /// </summary>
        /// <param name="validateResult"><c>JsonString</c> containing deferred attribution as given by <code>onAppOpenAttribution</code> callback.</param>
        public void onAppOpenAttribution(string validateResult)
        {
            Debug.Log("TrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);
            // Parse throws on malformed JSON, and a missing "link" key makes the next line throw.
            JObject data = JObject.Parse(validateResult);   // json object
            string linkData = data["link"].ToObject<string>();  // get link
            MathTypeIndex = getIntFromData(mathType, linkData);
        }

        /// <summary>
        /// Called when conversion data from AppsFlyer servers is received.
        /// </summary>
        /// <param name="validateResult"><c>JsonString</c> containing conversion attribution as given by <code>onInstallConversionDataLoaded</code> callback.</param>
        public void onInstallConversionDataLoaded(string validateResult)
        {
            Debug.Log("TrackerCallbacks:: got onInstallConversionDataLoaded  = " + validateResult);
        }

        /// <summary>
        /// Reads the given data in by using the <code>onAppOpenAttribution</code> callback.
        /// </summary>
        /// <param name="readData"><c>string</c> representation of the param.</param>
        /// <param name="linkData"><c>string</c> representing all the given params in the deep link.</param>
        /// <returns></returns>
        private int getIntFromData(string readData, string linkData)
        {
            // Only the query string after "?" is searched, so a match in the path is ignored.
            int startIndex = linkData.IndexOf("?");
            if (startIndex == -1)
            {
                return -1;
            }
            // The key is found as a plain substring, so a longer key ending in the same text would
            // also match.
            int keyIndex = linkData.IndexOf(readData, startIndex);
            if (keyIndex == -1)
            {
                return -1;
            }

            keyIndex += readData.Length;
            // The value runs to the next "&" or to the end of the link; for "?a=1&mathType=7" this
            // yields "7".
            int parsingEndIndex = linkData.IndexOf("&", keyIndex);
            if (parsingEndIndex == -1)
            {
                parsingEndIndex = linkData.Length;
            }

            string getData = linkData.Substring(keyIndex, parsingEndIndex - keyIndex);
            int val;
            // An empty or non-numeric value gives -1, the same as a missing key.
            if (int.TryParse(getData, out val))
            {
                return val;
            }
            return -1;
        }

        /// <summary>
        /// Called when there's a failure in fetching the deep link attribution data.
        /// </summary>
        /// <param name="error"><c>JsonString</c> containing conversion attribution as given by <code>onAppOpenAttributionFailure</code> callback.</param>
        public void onAppOpenAttributionFailure(string error)
        {
            Debug.Log("TrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
        }
    }
}
