// Stand-in for UnityEngine.PlayerPrefs (no engine here): kept as JSON in Application.persistentDataPath, written on every change so progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string loadedFrom;

        // Reloads when the persistent folder changed (tests give each run its own).
        private static Store Current
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (store == null || loadedFrom != file)
                {
                    store = null;
                    if (File.Exists(file))
                    {
                        try
                        {
                            store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(file));
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
                        }
                    }
                    store = store ?? new Store();
                    loadedFrom = file;
                }
                return store;
            }
        }

        // Drops what is held in memory, so the next call reads the file again.
        internal static void Forget()
        {
            store = null;
            loadedFrom = null;
        }

        private static void Write()
        {
            Store s = Current;
            string temp = loadedFrom + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(s, Formatting.Indented));
            File.Move(temp, loadedFrom, true);
        }

        private static void RemoveKey(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Store s = Current;
            RemoveKey(s, key);
            s.ints[key] = value;
            Write();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Current.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Current;
            RemoveKey(s, key);
            s.floats[key] = value;
            Write();
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Current.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store s = Current;
            RemoveKey(s, key);
            s.strings[key] = value ?? "";
            Write();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Current.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store s = Current;
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            RemoveKey(Current, key);
            Write();
        }

        public static void DeleteAll()
        {
            Store s = Current;
            s.ints.Clear();
            s.floats.Clear();
            s.strings.Clear();
            Write();
        }

        /// <summary>
        /// Every Set and Delete already writes the file, so Save adds nothing here; in Unity,
        /// changes stay in memory until Save is called or the application quits.
        /// </summary>
        public static void Save()
        {
            Write();
        }
    }
}
