/*
 * Writes an amount with a leading plus sign, so 3 shows as "+3".
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.PopUpReset
{
    public class CardsProgressHandler : MonoBehaviour
    {
        [SerializeField]
        private Text amountTxt;

        public void UpdateAmount(int newAmount)
        {
            amountTxt.text = "+" + newAmount;
        }
    }
}
