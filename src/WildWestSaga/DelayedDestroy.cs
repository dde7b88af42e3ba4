/*
 * Destroys its own GameObject delay seconds after the component wakes.
 */
using UnityEngine;

namespace WildWestSaga
{ 
    public class DelayedDestroy : MonoBehaviour
    {
        [SerializeField] private float delay;

        private void Awake()
        {
            Destroy(gameObject, delay);
        }
    }
}
