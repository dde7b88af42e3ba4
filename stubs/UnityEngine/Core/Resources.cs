// Stand-in for UnityEngine.Resources (no engine here): text assets are files in the output's Resources folder, data assets are Resources/Data/<name>.json, art without a file is a blank placeholder.
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(ScriptableObject))
            {
                return LoadData(path, systemTypeInstance);
            }
            string file = FindFile(path);
            if (file != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)))
            {
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = Path.GetFileNameWithoutExtension(file);
                return text;
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset) || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            // A sprite, texture, clip...: no art here, so a blank one named after the path.
            return CoreRuntime.CreateBlankAsset(systemTypeInstance, Path.GetFileName(path));
        }

        // Resources/<path> with any extension (or none).
        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(full))
            {
                return full;
            }
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] matches = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
            Array.Sort(matches, StringComparer.Ordinal);
            return matches.Length > 0 ? matches[0] : null;
        }

        // A ScriptableObject from Resources/Data/<last path segment>.json over the defaults Unity's loader leaves.
        private static Object LoadData(string path, Type type)
        {
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            string file = Path.Combine(Root, "Data", assetName + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            ScriptableObject asset = ScriptableObject.CreateWithDefaults(type);
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, UnitySerialization.Settings);
            asset.name = assetName;
            asset.Loaded();
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
