/*
 * Holds a large value as an ObscuredDouble and keeps suffixCount, the number of whole thousand
 * groups in its integer part. SetAmount, AddAmount, RemoveAmount, HandleInfinity and the value
 * constructor recompute suffixCount through CheckSuffix, but the Amount setter on its own does
 * not. GetAmountCompare reduces the value to its leading group of digits with optional decimals.
 * GetSuffix supplies the matching text from a shared static list that CheckSuffix grows on demand
 * through addNewSuffix. Values set in the inspector are given in units of their suffix, and
 * InitialiseSerializedValues scales them to the full value. Comparisons look only at the raw
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace WildWestSaga
{
    /// <summary>
    /// Used for numbers that goes over the int size. As in milions, billions etc.
    /// </summary>
    [Serializable]
    public class InfiniteNumber : IComparable<InfiniteNumber>
    {
        /// <summary>
        /// After initialisation this holds the full value, for example 2,500,000 rather than 2.5
        /// with a suffix.
        /// </summary>
        [SerializeField] private ObscuredDouble amount;
        [Tooltip("Indicates how many thousands (1000) are in this number.")]
        [SerializeField] private int suffixCount;

        public InfiniteNumber()
        {
            // suffixCount keeps its default of 0 here, which already matches an amount of 0, so
            // CheckSuffix is not needed.
            amount = 0;
        }
        
        public InfiniteNumber(ObscuredDouble newAmount)
        {
            amount = newAmount;
            CheckSuffix();
        }
        
        /// <summary>
        /// Logs an error when set to a negative value.
        /// </summary>
        public ObscuredDouble Amount
        {
            get
            {
                return amount;
            }
            set
            {
                if (value < 0)
                    Debug.LogError("Negative number: " + value);
                
                amount = value;
            }
        }

        public int SuffixCount
        {
            get
            {
                return suffixCount;
            }
        }

        public void InitialiseSerializedValues()
        {
            // This multiplies amount by 1000 once for each serialized suffix and then recomputes
            // the suffix. For example, 2.5 with suffixCount 2 becomes 2,500,000, and CheckSuffix
            // gets 7 digits, (7-1)/3 = 2. Calling it a second time multiplies the value again.
            parseInspectorValues(Amount, suffixCount);
        }

        private void parseInspectorValues(ObscuredDouble newAmount, int newSuffixCount)
        {
            for (int i = 0; i < suffixCount; ++i)
            {
                amount *= 1000;
            }

            CheckSuffix();
        }

        public float GetAmountCompare(bool truncate, int maxDecimals = 3)
        {
            // Values below 1000 need no grouping and are returned as they are, with the fraction
            // dropped when truncate is set.
            if (amount < 1000)
            {
                if (truncate)
                    return (float)Math.Truncate(amount);
                
                else
                    return (float)amount;
            }
            
            // Since this is Truncate(), the limit needs to stay high.
            string amountString = Math.Truncate(Amount).ToString("0." + new string('#', 339));
            // The format string prints the integer part as plain digits without an exponent, so
            // the length is the digit count. remainder is the size of the leading group. For
            // 1,234,567 the length is 7 and remainder is 1; for 123,456 the length is 6, remainder
            // is 0, and it becomes 3.
            int remainder = amountString.Length % 3;
            if (remainder == 0)
                remainder = 3;

            string presentString;
            if (truncate)
            {
                // When truncating, only the leading group is kept. For 1,234,567 this is "1".
                presentString = amountString.Substring(0, remainder);
            }
            else
            {
                // Amounts here are at least 1000, so at least three digits follow the leading
                // group and up to maxDecimals of them become the decimal part.
                int decimalsCount = Math.Min(maxDecimals, amountString.Length - remainder);
                // For 1,234,567 with maxDecimals 3 this gives "1.234". For 123,456 it gives
                // "123.456". The digits are cut off, not rounded.
                presentString = amountString.Substring(0, remainder)
                    + "." + amountString.Substring(remainder, decimalsCount);
            }

            // InvariantCulture makes sure the "." inserted above is read as the decimal separator
            // in every locale.
            return float.Parse(presentString, CultureInfo.InvariantCulture);
        }

        public string ToStringMinimal(string format = "", bool truncate = false, int maxDecimals = 3)
        {
            if (suffixCount == 0)
            {
                return GetAmountCompare(truncate, maxDecimals).ToString(format);
            }

            // For 1,234,567 with format "n2" this gives "1.23 m", from the leading value 1.234 and
            // suffixCount 2.
            return GetAmountCompare(truncate, maxDecimals).ToString(format) + " " + GetSuffix();
        }

        public void SetAmount(ObscuredDouble newAmount)
        {
            Amount = newAmount;
            CheckSuffix();
        }

        public void AddAmount(ObscuredDouble addAmount)
        {
            Amount += addAmount;
            CheckSuffix();
        }
        
        public void RemoveAmount(ObscuredDouble removeAmount)
        {
            Amount -= removeAmount;
            CheckSuffix();
        }

        public void CheckSuffix()
        {
            // Digit count to suffix: 999 has 3 digits and gives 0, 1000 has 4 digits and gives 1,
            // and 1,000,000 has 7 digits and gives 2.
            int length = Math.Truncate(Amount).ToString("0." + new string('#', 339)).Length;
            // 3 zeros -> 1 suffix -> thousand.
            suffixCount = (length - 1) / 3;

            // This keeps the list at least three entries longer than suffixCount. Starting with 6
            // entries, a suffixCount of 4 adds one entry, which brings the list to 7.
            if (suffixes.Count - 3 < suffixCount)
            {
                int dif = SuffixCount - (suffixes.Count - 3);
                addSuffixes(dif);
            }
        }
                
        // String values which are used as suffixes for the numbers, extended when needed.
        private static List<string> suffixes = new List<string>()
        {string.Empty, "k", "m", "b", "t", "aa"};
        
        /// <summary>
        /// Returns the string part of a number. Starts as k, then m, etc.
        /// </summary>
        public string GetSuffix()
        {
            // When suffixCount points past the list, the method logs a warning and returns "-"
            // rather than throwing.
            if (suffixCount >= suffixes.Count)
            {
                Debug.LogWarning("Suffixes not initialised. If you are in playing mode this is a problem.");
                return "-";
            }
            return suffixes[suffixCount];
        }
        
        private static void addSuffixes(int count)
        {
            for (int i = 0; i < count; ++i)
            {
                addNewSuffix();
            }
        }
        
        private static void addNewSuffix()
        {
            // This builds the entry after the last one by counting in letters from a to z. For
            // example, "aa" becomes "ab", "az" becomes "ba", "abz" becomes "aca", and "zz" becomes
            // "aaa", one letter longer.
            int lastSuffixI = suffixes.Count - 1;
            int charI1 = suffixes[lastSuffixI].Length - 1;
            char lastChar = suffixes[lastSuffixI][charI1];
            if (lastChar == 'z')
            {
                // Number z at the end. Needs new stuff.
                int charI2 = charI1 - 1;
                var searching = true;
                // The scan runs leftwards past trailing z's until it finds a letter it can raise,
                // and the z's to its right become a. If every letter is z, a string of a's one
                // letter longer is added.
                for (int i = charI2; i > -1 && searching; --i)
                {
                    char addChar = suffixes[lastSuffixI][i];
                    if (addChar == 'z')
                        // This is not it boy.
                        if (i == 0)
                        {
                            // This is it boy.
                            string newSuffix = "a";
                            for (int newI = 0; newI < charI1+1; ++newI)
                            {
                                newSuffix += 'a';
                            }
                            suffixes.Add(newSuffix);
                            searching = false;
                        }
                        else
                            continue;
                    else
                    {
                        char newChar = (char)(addChar + 1);
                        
                        string newSuffix = suffixes[lastSuffixI].Substring(0, i) + newChar;
                        for (int newI = i; newI < charI1; ++newI)
                        {
                            newSuffix += 'a';
                        }
                        suffixes.Add(newSuffix);
                        searching = false;
                    }
                }
            }
            else
            {
                // When the last letter is not z, only that letter is raised, so "ab" becomes "ac".
                char newChar = (char) (lastChar + 1);
                suffixes.Add(suffixes[lastSuffixI].Substring(0, charI1) + newChar);
            }
        }

        public void HandleInfinity()
        {
            // Either infinity becomes double.MaxValue, which has 309 integer digits, so
            // CheckSuffix gets (309-1)/3 = 102.
            if (double.IsInfinity(amount))
                amount = double.MaxValue;
            
            CheckSuffix();
        }
        
        public int CompareTo(InfiniteNumber other)
        {
            // Only the raw amount is compared and suffixCount is ignored. A null other throws.
            if (amount < other.amount)
                return -1;
            
            else if (amount > other.amount)
                return 1;
            
            return 0;
        }
        
        
        /// <summary>
        /// Only &lt;= and &gt;= are declared here. Both compare Amount directly.
        /// </summary>
        public static bool operator <= (InfiniteNumber inA, InfiniteNumber inB)
        {
            return inA.Amount <= inB.Amount;
        }
        
        public static bool operator >= (InfiniteNumber inA, InfiniteNumber inB)
        {
            return inA.Amount >= inB.Amount;
        }
    }
}
