// Stand-in for UnityEngine.Debug (no engine here): log lines go to the console; errors and exceptions also go to Host.LogErrors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            string text = message != null ? message.ToString() : "Null";
            Host.LogErrors.Add(text);
            Write("Error: ", text);
        }

        public static void LogException(Exception exception)
        {
            string text = exception != null ? exception.ToString() : "Null exception";
            Host.LogErrors.Add(text);
            Write("Exception: ", text);
        }

        private static void Write(string prefix, object message)
        {
            if (!Host.LogEnabled)
            {
                return;
            }
            string line = prefix + (message != null ? message.ToString() : "Null");
            if (prefix.Length == 0)
            {
                Console.Out.WriteLine(line);
            }
            else
            {
                Console.Error.WriteLine(line);
            }
        }
    }

    // Unity's StackTraceUtility: the current managed stack as text.
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            return Environment.StackTrace;
        }
    }

    // Unity's engine exception (thrown, for example, for a child index out of bounds).
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
