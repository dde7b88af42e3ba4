// Stand-in for UnityEngine.Input (no engine here): keys and taps come from the host, each lasting one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> tappedKeys = new HashSet<KeyCode>();
        private static bool tapped;
        private static Vector3 position;

        static Input()
        {
            Host.FrameEnded += EndFrame;
        }

        /// <summary>Host call: a key pressed and released during the next frame, so GetKeyUp is true for that frame.</summary>
        public static void PressKey(KeyCode key)
        {
            tappedKeys.Add(key);
        }

        /// <summary>Host call: a tap at a screen point during the next frame (mouse button 0, the "Fire1" button).</summary>
        public static void Tap(Vector2 screenPosition)
        {
            position = new Vector3(screenPosition.x, screenPosition.y, 0f);
            tapped = true;
        }

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return tappedKeys.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return tapped && buttonName == "Fire1";
        }

        private static void EndFrame()
        {
            tappedKeys.Clear();
            tapped = false;
        }
    }
}
