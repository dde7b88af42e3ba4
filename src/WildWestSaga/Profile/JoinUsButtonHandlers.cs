/*
 * Deactivates its own object as soon as it first wakes, so it stays hidden unless activated later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class JoinUsButtonHandlers : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.SetActive(false);            
        }
    }
}
