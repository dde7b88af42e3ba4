// Stand-in for Firebase Dynamic Links (no SDK and no link service here): links are built from their parts.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.DynamicLinks
{
    public enum DynamicLinkPathLength
    {
        Default,
        Short,
        Unguessable
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        /// <summary>
        /// With no link service to shorten it, the "short" link is the long link built from the
        /// components, so it still carries every parameter. The task is already completed.
        /// </summary>
        public static Task<ShortDynamicLink> GetShortLinkAsync(DynamicLinkComponents components, DynamicLinkOptions options)
        {
            // The options argument is ignored, so PathLength has no effect here; the link service
            // would choose a short or unguessable path from it.
            ShortDynamicLink link = new ShortDynamicLink(components.LongDynamicLink);
            Debug.Log("DynamicLinks short link " + link.Url);
            return Task.FromResult(link);
        }

        /// <summary>
        /// Stand-in only, for the host or a test: the app was opened by this link, so
        /// DynamicLinkReceived is raised with it at once.
        /// </summary>
        public static void ReceiveLink(Uri url)
        {
            Debug.Log("DynamicLinks received " + url);
            EventHandler<ReceivedDynamicLinkEventArgs> handler = DynamicLinkReceived;
            if (handler != null)
            {
                handler(null, new ReceivedDynamicLinkEventArgs(new ReceivedDynamicLink(url)));
            }
        }
    }

    /// <summary>
    /// The parts of a link. LongDynamicLink is https://domain/?link=...&amp;apn=...&amp;amv=...
    /// &amp;ibi=...&amp;isi=...&amp;imv=...&amp;utm_source=...&amp;utm_medium=...&amp;utm_campaign=...
    /// &amp;utm_term=..., each value escaped and each part only when set.
    /// </summary>
    public class DynamicLinkComponents
    {
        public DynamicLinkComponents(Uri link, string dynamicLinkDomain)
        {
            Link = link;
            DynamicLinkDomain = dynamicLinkDomain;
        }

        public Uri Link { get; set; }

        public string DynamicLinkDomain { get; set; }

        public GoogleAnalyticsParameters GoogleAnalyticsParameters { get; set; }

        public IOSParameters IOSParameters { get; set; }

        public AndroidParameters AndroidParameters { get; set; }

        public Uri LongDynamicLink
        {
            get
            {
                string domain = DynamicLinkDomain ?? "";
                if (!domain.StartsWith("http://", StringComparison.Ordinal) && !domain.StartsWith("https://", StringComparison.Ordinal))
                {
                    domain = "https://" + domain;
                }
                StringBuilder text = new StringBuilder(domain.TrimEnd('/'));
                text.Append("/?link=").Append(Uri.EscapeDataString(Link == null ? "" : Link.OriginalString));
                if (AndroidParameters != null)
                {
                    Add(text, "apn", AndroidParameters.PackageName);
                    if (AndroidParameters.MinimumVersion != 0)
                    {
                        Add(text, "amv", AndroidParameters.MinimumVersion.ToString());
                    }
                }
                if (IOSParameters != null)
                {
                    Add(text, "ibi", IOSParameters.BundleId);
                    Add(text, "isi", IOSParameters.AppStoreId);
                    Add(text, "imv", IOSParameters.MinimumVersion);
                }
                if (GoogleAnalyticsParameters != null)
                {
                    Add(text, "utm_source", GoogleAnalyticsParameters.Source);
                    Add(text, "utm_medium", GoogleAnalyticsParameters.Medium);
                    Add(text, "utm_campaign", GoogleAnalyticsParameters.Campaign);
                    Add(text, "utm_term", GoogleAnalyticsParameters.Term);
                }
                return new Uri(text.ToString());
            }
        }

        private static void Add(StringBuilder text, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                text.Append('&').Append(key).Append('=').Append(Uri.EscapeDataString(value));
            }
        }
    }

    public class GoogleAnalyticsParameters
    {
        public string Source { get; set; }

        public string Medium { get; set; }

        public string Campaign { get; set; }

        public string Term { get; set; }
    }

    public class IOSParameters
    {
        public IOSParameters(string bundleId)
        {
            BundleId = bundleId;
        }

        public string BundleId { get; set; }

        public string AppStoreId { get; set; }

        public string MinimumVersion { get; set; }
    }

    public class AndroidParameters
    {
        public AndroidParameters(string packageName)
        {
            PackageName = packageName;
        }

        public string PackageName { get; set; }

        public int MinimumVersion { get; set; }
    }

    public class DynamicLinkOptions
    {
        public DynamicLinkPathLength PathLength { get; set; }
    }

    public class ShortDynamicLink
    {
        internal ShortDynamicLink(Uri url)
        {
            Url = url;
            // Always empty in this stub; the link service can return warnings about the link it
            // shortened.
            Warnings = new List<string>();
        }

        public Uri Url { get; private set; }

        public IEnumerable<string> Warnings { get; private set; }
    }

    public class ReceivedDynamicLink
    {
        internal ReceivedDynamicLink(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; private set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        internal ReceivedDynamicLinkEventArgs(ReceivedDynamicLink link)
        {
            ReceivedDynamicLink = link;
        }

        public ReceivedDynamicLink ReceivedDynamicLink { get; private set; }
    }
}
