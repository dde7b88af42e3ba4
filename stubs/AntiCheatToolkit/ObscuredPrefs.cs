// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (no SDK here): plain strings in UnityEngine.PlayerPrefs under the same key.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Every value is kept as its invariant-culture text in PlayerPrefs, with no encryption.
    /// A missing key, or text that does not parse, gives the default value.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            string text = GetString(key, null);
            if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            // This stub has no GetLong, unlike the toolkit's ObscuredPrefs, so a saved long can be
            // read back only as text through GetString.
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value ? "1" : "0");
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string text = GetString(key, null);
            if (text == "1" || text == "True" || text == "true")
            {
                return true;
            }
            if (text == "0" || text == "False" || text == "false")
            {
                return false;
            }
            return defaultValue;
        }
    }
}
