using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Bullet shown on the level bonus belt.
    /// </summary>
    public class CollectBonusBullet : MonoBehaviour
    {
        public Image bulletImg;
        internal Animator anim;

        private void Awake()
        {
            anim = GetComponent<Animator>();
            // The animator stays off until the belt enables it, so the bullet does not play its
            // unlock animation on spawn.
            anim.enabled = false;
        }
    }
}
