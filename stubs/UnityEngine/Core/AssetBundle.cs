// Stand-in for UnityEngine.AssetBundle (no engine here): no bundles are downloaded, so each asset asked for is a blank one of the asked type.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)CoreRuntime.CreateBlankAsset(typeof(T), name);
        }
    }
}
