/*
 * Slides a digit strip to local Y = 50 + target × 100 over half a second, so target 3 ends at 350;
 * a repeated target is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.CashMachine
{
    public class NumberLine : MonoBehaviour
    {
        private int val = 0;

        public void SetTarget(int target)
        {
            if (target != val) 
            {
                val = target;

                LeanTween.cancel(gameObject);
                LeanTween.moveLocalY(gameObject, (50 + target * 100), 0.5f).setEaseOutQuart();
            }
        }
    }
}
