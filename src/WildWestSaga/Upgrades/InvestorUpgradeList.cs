/*
 * Fills an investor upgrade list asset one column at a time. Each setter takes one array for a
 * single field, resizes Upgrades to that length, creates any missing entries and writes the field
 * into each entry. Resizing keeps the values of entries up to the shorter length, so the setters
 * can run in any order. The last setter's length decides how many entries remain, so equal lengths
 * keep all columns consistent.
 */
using System.Globalization;
using WildWestSaga.Upgrades.ItemTypes;

using UnityEngine;

using Newtonsoft.Json;

namespace WildWestSaga.Upgrades
{
    [CreateAssetMenu(menuName = "Upgrades/InvestorUpgradeList")]
    public class InvestorUpgradeList : ScriptableObject
    {
        public InvestorUpgrade[] Upgrades;

        public void SetNames(string[] names)
        {
            // An empty array shrinks Upgrades to zero entries, dropping every earlier value.
            checkArraySize(ref Upgrades, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new InvestorUpgrade();
                Upgrades[i].Name = names[i];
            }
        }

        public void SetCosts(string[] costs)
        {
            checkArraySize(ref Upgrades, costs.Length);
            for (int i = 0; i < costs.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new InvestorUpgrade();
                // Parsed with the invariant culture; a malformed string throws partway through.
                Upgrades[i].Cost = double.Parse(costs[i], CultureInfo.InvariantCulture);
            }
        }

        public void SetBusinesses(int[] indexes)
        {
            checkArraySize(ref Upgrades, indexes.Length);
            for (int i = 0; i < indexes.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new InvestorUpgrade();
                // Per the tooltip, a value of 20000 makes the entry affect all businesses through
                // AffectsAllBusinesses.
                Upgrades[i].Business = indexes[i];
            }
        }

        public void SetIUTypes(int[] iutypes)
        {
            checkArraySize(ref Upgrades, iutypes.Length);
            for(int i = 0;i < iutypes.Length;i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new InvestorUpgrade();
                // The int is cast without a range check, so a value outside InvestorUpgradeType is
                // stored as it is.
                Upgrades[i].IUType = (InvestorUpgradeType)iutypes[i];
            }
        }

        public void SetValues(float[] values)
        {
            checkArraySize(ref Upgrades, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new InvestorUpgrade();
                Upgrades[i].Value = values[i];
            }
        }


        /// <summary>
        /// Works through ref so that the field itself is replaced; a new array starts with null
        /// entries, which the setters then create.
        /// </summary>
        private void checkArraySize(ref InvestorUpgrade[] originalArray, int newArrayLength)
        {
            if (originalArray == null)
                originalArray = new InvestorUpgrade[newArrayLength];
            else if (originalArray.Length != newArrayLength)
            {
                InvestorUpgrade[] oldArray = originalArray;
                originalArray = new InvestorUpgrade[newArrayLength];
                copyValuesToInvestorUpgradeArray(ref originalArray, oldArray);
            }
        }

        /// <summary>
        /// Copies field by field into new objects, up to the shorter of the two lengths, so the old
        /// instances are not shared.
        /// </summary>
        private void copyValuesToInvestorUpgradeArray( ref InvestorUpgrade[] newArray, InvestorUpgrade[] oldArray)
        {
            for (int i = 0; i < newArray.Length && i < oldArray.Length; i++)
            {
                if (newArray[i] == null)
                    newArray[i] = new InvestorUpgrade();
                newArray[i].Name = oldArray[i].Name;
                newArray[i].Cost = oldArray[i].Cost;
                newArray[i].Business = oldArray[i].Business;
                newArray[i].IUType = oldArray[i].IUType;
                newArray[i].Value = oldArray[i].Value;
            }

        }
    }
}
