// Stand-in for UnityEngine.JsonUtility (no engine here): Newtonsoft.Json over the fields Unity serializes (public or [SerializeField]).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json, UnitySerialization.Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, UnitySerialization.Settings);
        }
    }
}
