/*
 * Shows a pair of amounts, current and after the reset, both formatted by
 * InfiniteNumber.ToStringMinimal with the same arguments.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.PopUpReset
{
    public class ProgressHandler : MonoBehaviour
    {
        [SerializeField]
        private Text currentAmountTxt;

        [SerializeField]
        private Text nextAmountTxt;

        public void UpdateAmount(InfiniteNumber currentAmount, 
                                 InfiniteNumber newAmount)
        {
            currentAmountTxt.text = currentAmount.ToStringMinimal("n2", false, 3);
            nextAmountTxt.text = newAmount.ToStringMinimal("n2", false, 3);
        }
    }
}
