/*
 * Base for windows that keeps a static stack of open windows so that Escape closes only the
 * topmost one. Show puts the window on top, turns off Escape handling on all others and raises
 * ShowWindowEvent. Hide removes the window, gives Escape handling to the new top and raises
 * HideWindowEvent. Subclasses call checkInput from Update; it only flags the window, and
 * LateUpdate does the hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using WildWestSaga.Audio;

namespace WildWestSaga.WindowHandlers
{
    public class WindowHandlerBase : MonoBehaviour
    {
        private bool isVisible = false;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
        }

        public delegate void Action();

        /// <summary>
        /// Plain public delegate fields rather than events, so any caller can assign or replace
        /// them.
        /// </summary>
        public Action HideWindowEvent;
        public Action ShowWindowEvent;

        protected bool checkEscapeKey = true;
        public bool CheckKeyboardInput = true;

        /// <summary>
        /// Set by checkInput and cleared only by Show. While it stays true, LateUpdate keeps
        /// calling Hide, which does nothing once the window is hidden.
        /// </summary>
        private bool toHide = false;
        /// <summary>
        /// Shared by every window; the last element is the topmost open window.
        /// </summary>
        private static List<WindowHandlerBase> windowsList;

        private void Awake()
        {
            checkWindowsVariable();
        }

        private void LateUpdate()
        {
            if (toHide)
            {
                Hide();
            }
        }

        private static void checkWindowsVariable()
        {
            if (windowsList == null)
            {
                windowsList = new List<WindowHandlerBase>();
            }
        }

        protected void checkInput()
        {
            if (CheckKeyboardInput && IsVisible && checkEscapeKey && Input.GetKeyUp(KeyCode.Escape))
            {
                toHide = true;
            }
        }

        public virtual void Show()
        {
            checkWindowsVariable();

            this.isVisible = true;
            toHide = false;

            foreach (WindowHandlerBase window in windowsList)
            {
                window.checkEscapeKey = false;
            }

            checkEscapeKey = true;

            // Showing an open window again moves it to the top instead of adding a duplicate.
            if (windowsList.Contains(this))
            {
                windowsList.Remove(this);
            }

            windowsList.Add(this);
            
            if (this.ShowWindowEvent != null)
            {
                this.ShowWindowEvent();
            }
        }

        public virtual void Hide()
        {
            // Hiding an already hidden window does nothing and raises no event.
            if (IsVisible)
            {
                isVisible = false;
                checkEscapeKey = false;

                windowsList.Remove(this);

                if (windowsList.Count > 0)
                {
                    windowsList[windowsList.Count - 1].checkEscapeKey = true;
                }

                if (this.HideWindowEvent != null)
                {
                    this.HideWindowEvent();
                }
            }
        }

        public static void HideAll()
        {
            checkWindowsVariable();

            // Each Hide removes the top entry, so the loop ends when the list is empty.
            while (windowsList.Count > 0)
            {
                windowsList[windowsList.Count - 1].Hide();
            }
        }

        public static bool HasOpenWindows()
        {
            return windowsList != null && windowsList.Count != 0;
        }
    }
}
