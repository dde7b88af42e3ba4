// Stand-in for UnityEngine.ScriptableObject (no engine here): a data asset; CreateInstance fills its serialized fields as Unity's loader leaves them.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = CreateWithDefaults(type);
            instance.Loaded();
            return instance;
        }

        internal static ScriptableObject CreateWithDefaults(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            CoreRuntime.FillSerializedDefaults(instance, null);
            return instance;
        }

        // Awake and OnEnable once the data is in, as when Unity loads the asset.
        internal void Loaded()
        {
            CoreRuntime.CallMessage(this, "Awake");
            CoreRuntime.CallMessage(this, "OnEnable");
        }
    }
}
