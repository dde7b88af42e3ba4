using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Class that has clicky instances of businesses to simulate their work.
    /// </summary>
    public class ClickyHandler : MonoBehaviour
    {

        private Animator anim;

        /// <summary>
        /// Gets the animator from the Clicky instance
        /// </summary>
        private void getAnimator()
        {
            // The animator is fetched lazily because Play can schedule playAnimation before
            // anything else has looked it up.
            if (anim == null)
            {
                anim = GetComponent<Animator>();
            }
        }

        /// <summary>
        /// Play the ticking animation for a given business instance.
        /// </summary>
        public void Play()
        {
            // Only an inactive instance is started, so repeated Play calls do not stack Invokes.
            if (!this.gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                // A random 0 to 2 s delay keeps several businesses from ticking in sync.
                Invoke("playAnimation", Random.Range(0f, 2f));
            }
        }
        private void playAnimation()
        {
            getAnimator();
            // The object may have been hidden, or its parent deactivated, during the delay, and
            // the Animator cannot set parameters on an inactive object.
            if (gameObject.activeInHierarchy)
                anim.SetBool("isActive", true);
        }

        /// <summary>
        /// Stop the ticking animation for a given business instance.
        /// </summary>
        public void Stop()
        {
            if (this.gameObject.activeSelf)
            {
                getAnimator();
                if (gameObject.activeInHierarchy)
                    anim.SetBool("isActive", false);
                // The bool is cleared before deactivating so that the next activation starts from
                // the idle state.
                gameObject.SetActive(false);
            }
        }
    }
}
