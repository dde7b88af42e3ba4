using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belritia.ImageDownloader
{
    /// <summary>
    /// Downloads images and shows them on UI Images. Paths are relative to the url set with
    /// SetUrl; each address is downloaded once and its sprite is shared by every downloader.
    /// </summary>
    public class ImageDownloader : MonoBehaviour
    {
        private static Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

        private string baseUrl = string.Empty;

        public void SetUrl(string url)
        {
            baseUrl = url;
        }

        public void LoadImage(string path, Image image, Action onLoaded = null)
        {
            LoadFromWeb(baseUrl + path, image, onLoaded);
        }

        public void LoadFromWeb(string url, Image image, Action onLoaded = null)
        {
            StartCoroutine(download(url, (sprite) =>
            {
                // The image may have been destroyed while the download ran.
                if (image != null && sprite != null)
                {
                    image.sprite = sprite;
                }

                if (onLoaded != null)
                {
                    onLoaded();
                }
            }));
        }

        /// <summary>
        /// Fills the cache only; onLoaded runs when the download ends, failed or not.
        /// </summary>
        public void JustDownload(string path, Action onLoaded)
        {
            StartCoroutine(download(baseUrl + path, (sprite) => onLoaded()));
        }

        private IEnumerator download(string url, Action<Sprite> onDone)
        {
            Sprite sprite;
            if (!cache.TryGetValue(url, out sprite))
            {
                WWW www = new WWW(url);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D texture = www.texture;
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    cache[url] = sprite;
                }
                else
                {
                    Debug.LogWarning("Image not downloaded: " + url + " " + www.error);
                }
            }

            onDone(sprite);
        }
    }
}
