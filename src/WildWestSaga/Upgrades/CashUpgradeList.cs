/*
 * Fills a cash upgrade list asset one column at a time. Each setter takes one array for a single
 * field, resizes Upgrades to that array's length, creates any missing entries and writes the field
 * into each entry. Resizing keeps the values of entries up to the shorter length, so the setters
 * can run in any order. The last setter's length decides the final count, so equal lengths keep
 * all columns consistent.
 */
using System.Globalization;
using WildWestSaga.Upgrades.ItemTypes;

using UnityEngine;

using Newtonsoft.Json;

namespace WildWestSaga.Upgrades
{
    [CreateAssetMenu(menuName = "Upgrades/CashUpgradeList")]
    public class CashUpgradeList : ScriptableObject
    {
        public CashUpgrade[] Upgrades;

        public void SetNames(string[] names)
        {
            // For example, with 5 entries and 3 names, entries 0 to 2 keep their other fields,
            // entries 3 and 4 are dropped, and only the names change.
            checkArraySize(ref Upgrades, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new CashUpgrade();
                Upgrades[i].Name = names[i];
            }
        }

        public void SetUTypes(int[] types)
        {
            checkArraySize(ref Upgrades, types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new CashUpgrade();
                // The int is cast without a range check, so a value outside UpgradeType is stored
                // as it is.
                Upgrades[i].UType = (UpgradeType)types[i];
            }
        }

        public void SetCosts(string[] costs)
        {
            checkArraySize(ref Upgrades, costs.Length);
            for (int i = 0; i < costs.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new CashUpgrade();
                // Parsed with the invariant culture; a malformed string throws and stops the fill
                // midway.
                Upgrades[i].Cost = double.Parse(costs[i], CultureInfo.InvariantCulture);
            }
        }

        public void SetIndexes(int[] indexes)
        {
            checkArraySize(ref Upgrades, indexes.Length);
            for (int i = 0; i < indexes.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new CashUpgrade();
                Upgrades[i].Index = indexes[i];
            }
        }

        public void SetValues(float[] values)
        {
            checkArraySize(ref Upgrades, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                if (Upgrades[i] == null)
                    Upgrades[i] = new CashUpgrade();
                Upgrades[i].Value = values[i];
            }
        }


        /// <summary>
        /// Works through ref so that the field itself is replaced; a new array starts with null
        /// entries, which the setters then create.
        /// </summary>
        private void checkArraySize(ref CashUpgrade[] originalArray, int newArrayLength)
        {
            if (originalArray == null)
                originalArray = new CashUpgrade[newArrayLength];
            else if (originalArray.Length != newArrayLength)
            {
                CashUpgrade[] oldArray = originalArray;
                originalArray = new CashUpgrade[newArrayLength];
                copyValuesToCashUpgradeArray(ref originalArray, oldArray);
            }
        }

        /// <summary>
        /// Copies field by field into new objects, so the resized array shares no instances with
        /// the old one.
        /// </summary>
        private void copyValuesToCashUpgradeArray(ref CashUpgrade[] newArray, CashUpgrade[] oldArray)
        {
            for (int i = 0; i < newArray.Length && i < oldArray.Length; i++)
            {
                if (newArray[i] == null)
                    newArray[i] = new CashUpgrade();
                newArray[i].Name = oldArray[i].Name;
                newArray[i].UType = oldArray[i].UType;
                newArray[i].Cost = oldArray[i].Cost;
                newArray[i].Index = oldArray[i].Index;
                newArray[i].Value = oldArray[i].Value;
            }
        }

    }
}
