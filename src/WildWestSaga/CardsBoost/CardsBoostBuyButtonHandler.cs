/*
 * Shows a pack's price on its buy button. A positive cost shows the number with a coin icon; zero
 * or a negative cost shows the free label instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.CardsBoost
{
    public class CardsBoostBuyButtonHandler : MonoBehaviour
    {
        [Tooltip("Reference to the text which shows that the pack is free.")]
        [SerializeField] private GameObject freeLbl;
        [Tooltip("Reference to the coin icon game object to show or hide it.")]
        [SerializeField] private GameObject coinIcon;
        [Tooltip("Shows the cost in gold to acquire this pack.")]
        [SerializeField] private Text costTxt;

        public void UpdateCost(int newCost)
        {
            showCost(newCost > 0);
            // The number is written even when hidden, so the text is current if the cost later
            // becomes positive.
            costTxt.text = newCost.ToString();
        }

        private void showCost(bool show)
        {
            costTxt.gameObject.SetActive(show);
            coinIcon.SetActive(show);
            freeLbl.SetActive(!show);
        }
    }
}
