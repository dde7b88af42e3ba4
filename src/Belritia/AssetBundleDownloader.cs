using System;
using System.Collections;
using Belritia.Utils;
using UnityEngine;

namespace Belritia
{
    /// <summary>
    /// Downloads one asset bundle from a base url. A version above the cached one downloads the
    /// bundle again; LoadedEvent fires when it is ready.
    /// </summary>
    public class AssetBundleDownloader
    {
        private string baseUrl;

        public bool Loaded { get; private set; }
        public AssetBundle MainBundle { get; private set; }

        public event Action LoadedEvent;

        public AssetBundleDownloader(string newBaseUrl)
        {
            baseUrl = newBaseUrl;
        }

        public void LoadAsset(string bundleName, uint version)
        {
            CoroutineUtil.Instance.StartCoroutine(load(bundleName, version));
        }

        private IEnumerator load(string bundleName, uint version)
        {
            WWW www = WWW.LoadFromCacheOrDownload(baseUrl + bundleName, (int)version);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Asset bundle " + bundleName + " not loaded: " + www.error);
                yield break;
            }

            MainBundle = www.assetBundle;
            Loaded = true;
            if (LoadedEvent != null)
            {
                LoadedEvent();
            }
        }
    }
}
