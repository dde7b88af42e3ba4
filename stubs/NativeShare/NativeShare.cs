// Stand-in for the native share plugin (no share sheet here): a share is logged.
using UnityEngine;

public class NativeShare
{
    public static void Share(string body, string subject, bool isUrl, string mimeType, string chooserText)
    {
        Debug.Log("NativeShare [" + chooserText + "] " + subject + ": " + body + " (" + mimeType + ")");
    }
}
