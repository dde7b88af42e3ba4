// Stand-in for UnityEngine.WWW and WWWForm (no engine here): real HTTP through HttpClient, started at construction; a coroutine that yields it waits until the reply is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task task;
        private volatile bool done;
        private byte[] body = new byte[0];
        private string errorText;

        public WWW(string url)
        {
            this.url = url;
            task = Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new FormUrlEncodedContent(form.fields);
            task = Send(request);
        }

        // No cache here: every call downloads.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        // Null when the request succeeded, as Unity's.
        public string error
        {
            get { return done ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return done ? body : new byte[0]; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(body) : ""; }
        }

        // Bundles are not unpacked here: a downloaded bundle is an AssetBundle whose assets are blank ones.
        public AssetBundle assetBundle
        {
            get { return done && errorText == null ? new AssetBundle() : null; }
        }

        // The downloaded image's size is read from a PNG header; anything else gives Unity's 8x8 error texture. No pixels are decoded.
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                bool png = data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
                if (png)
                {
                    int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                    int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                    return new Texture2D(width, height);
                }
                return new Texture2D(8, 8);
            }
        }

        // Runs off the frame thread: only stores the result.
        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host: " + e.Message;
            }
            finally
            {
                request.Dispose();
                done = true;
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, i.ToString()));
        }
    }
}
