// Stand-in for UnityEngine.ColorUtility (no engine here): HTML colour strings to and from Color.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            // A string that does not parse leaves opaque black.
            color = Color.black;
            // Unity also accepts colour names such as "red" without '#'; in this stub those fail.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = "";
                foreach (char c in hex)
                {
                    wide += new string(c, 2);
                }
                hex = wide;
            }
            if (hex.Length != 6 && hex.Length != 8)
            {
                return false;
            }
            uint value;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }
            color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            return true;
        }

        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
        }
    }
}
