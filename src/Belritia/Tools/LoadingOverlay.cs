/*
 * Shows and hides an animated overlay that carries a text label, and while it is shown, Update
 * raises VisibleStillEvent once every VisibleStillEventDelay seconds, which Awake sets to 1. Awake
 * activates every child and then deactivates the object itself, so the overlay starts hidden with
 * its children ready. StartLoading and StopLoading both check IsShown, so a repeated call does
 * nothing. A forced stop hides the object at once. A normal stop fires the "stop" trigger and
 * hides the object half a second later through Poof.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Belritia.Tools
{
    public class LoadingOverlay : MonoBehaviour
    {
        [SerializeField] private Animator anim;
        [SerializeField] private Text label;

        public delegate void ActionDel();

        public event ActionDel VisibleStillEvent;

        public bool IsShown { get; private set; }
        public long VisibleStartTime { get; private set; }
        public int VisibleStillEventDelay { get; private set; }
        private long nextEventTs;

        private void Awake()
        {
            IsShown = false;
            VisibleStillEventDelay = 1;
            activateChildrenDeactivateSelf();
        }

        void Update()
        {
            if (IsShown)
            {
                // The deadline check is strict and runs only in Update, so the event fires on the
                // first frame after the deadline. Its real spacing therefore depends on the frame
                // rate.
                if (nextEventTs < DateTime.UtcNow.Ticks)
                {
                    if (VisibleStillEvent != null)
                    {
                        VisibleStillEvent();
                    }
                    updateNextStillShowingEvent();
                }
            }
        }

        private void updateNextStillShowingEvent()
        {
            // A DateTime tick is 100 ns, so 10,000,000 ticks make one second. With the delay of 1
            // set in Awake, the next event is due one second from now.
            nextEventTs = DateTime.UtcNow.Ticks + 10000000L*VisibleStillEventDelay;
        }

        public void ChangeLabel(string newLabel)
        {
            label.text = newLabel;
        }

        private void activateChildrenDeactivateSelf()
        {
            for (int i = transform.childCount - 1; i > -1; --i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            
            gameObject.SetActive(false);
        }

        public void StartLoading()
        {
            if (IsShown == false)
            {
                IsShown = true;
                // VisibleStartTime is only written here, so it keeps the start time of the last
                // shown period even after a stop.
                VisibleStartTime = DateTime.UtcNow.Ticks;
                updateNextStillShowingEvent();
                
                gameObject.SetActive(true);
                // Clears any pending stop trigger and hide so a quick stop followed by a start
                // does not play the stop animation or hide the overlay.
                CancelInvoke("Poof");
                // The stop trigger is reset before start is set so that the animator does not act
                // on both triggers.
                anim.ResetTrigger("stop");
                anim.SetTrigger("start");
            }
        }

        public void StopLoading(bool force = false)
        {
            if (IsShown)
            {
                IsShown = false;
                // The stop trigger fires in both branches, but only the non-forced branch leaves
                // the object active long enough for the animation to play.
                anim.SetTrigger("stop");
                if (force)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    // The string must match the Poof method name. StartLoading cancels this call
                    // with CancelInvoke so that a restart within 0.5 s stays visible.
                    Invoke("Poof", 0.5f);
                }
            }
        }

        private void Poof()
        {
            gameObject.SetActive(false);
        }
    }
}
