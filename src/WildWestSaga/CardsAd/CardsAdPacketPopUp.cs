using UnityEngine;

namespace WildWestSaga.CardsAd
{
    public class CardsAdPacketPopUp : MonoBehaviour
    {
        /// <summary>
        /// Enable Pop Up.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Disable Pop Up.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
