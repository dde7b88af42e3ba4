// Stand-in for Firebase Analytics (no SDK here): each event is written to the log.
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Only logs; later LogEvent calls still log, whereas Firebase stops collecting events once
        /// this is false.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("FirebaseAnalytics collection enabled: " + enabled);
        }

        public static void LogEvent(string name)
        {
            Debug.Log("FirebaseAnalytics event " + name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            StringBuilder text = new StringBuilder("FirebaseAnalytics event " + name);
            foreach (Parameter p in parameters)
            {
                if (p != null)
                {
                    text.Append(" ").Append(p.Name).Append("=").Append(p.Text);
                }
            }
            Debug.Log(text.ToString());
        }
    }

    public class Parameter
    {
        internal readonly string Name;
        internal readonly string Text;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Text = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Text = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Text = parameterValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
