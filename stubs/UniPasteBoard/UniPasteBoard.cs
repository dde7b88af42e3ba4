// Stand-in for the UniPasteBoard plugin (no device clipboard here): logs what would be copied.
using UnityEngine;

public class UniPasteBoard
{
    public static void SetClipBoardString(string text)
    {
        Debug.Log("UniPasteBoard copied: " + text);
    }
}
