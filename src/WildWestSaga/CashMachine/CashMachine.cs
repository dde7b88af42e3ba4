/*
 * Shows an amount on digit wheels. SetAmount splits text such as "12.34" plus an optional space
 * and suffix into a three-digit integer part and two decimal digits. It sends each digit to its
 * NumberLine and passes the suffix, or an empty string, to the label.
 */
using UnityEngine;

namespace WildWestSaga.CashMachine
{
    public class CashMachine : MonoBehaviour
    {
        public NumberLine[] ints;
        public NumberLine[] decs;

        public SuffixLabel suffix;

        public void SetAmount(string amount)
        {
            string[] _amount = amount.Split(' ');
            string[] _amountSplit = _amount[0].Split('.');
            // Padded to three digits: "7.50" gives "007", and ints[0] to ints[2] get 0, 0 and 7.
            // Integer parts above 999 have more digits, and only the first three are used.
            string _intpart = int.Parse(_amountSplit[0]).ToString("000");
            // Input without a dot, or with fewer than two decimal digits, throws.
            string _decpart = _amountSplit[1];

            for (int i = 0; i < 3; ++i)
            {
                ints[i].SetTarget(int.Parse(_intpart[i].ToString()));
            }

            for (int i = 0; i < 2; ++i)
            {
                decs[i].SetTarget(int.Parse(_decpart[i].ToString()));
            }

            string suffixText = _amount.Length > 1 ? _amount[1] : string.Empty;

            suffix.setSuffix(suffixText);
        }

        private string cashString(InfiniteNumber cash)
        {
            return cash.ToStringMinimal("N2", false, 3);
        }
    }

}
