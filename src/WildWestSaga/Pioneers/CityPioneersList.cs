using UnityEngine;
using System;

namespace WildWestSaga.Pioneers
{
    /// <summary>
    /// Settler settings for one city. Clone is shallow, which is enough for these value fields.
    /// </summary>
    [Serializable]
    public class CityPioneers : ICloneable
    {
        /// <summary>
        /// Percentage of converted pioneers to settlers. 1 - 100%
        /// </summary>
        [Tooltip("Percentage of converted pioneers to settlers. 1 - 100%")]
        public float SupportersPercentage;

        /// <summary>
        /// Pioneers (without the converted supporters) will be multiplied with this amount to set the next target.
        /// </summary>
        [Tooltip("Pioneers (without the converted supporters) will be multiplied with this amount to set the next target.")]
        public int TargetPioneersMultiplier;

        public CityPioneers() { }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// What does a collector do in this city area to bring more supporters to the cause.
    /// Set the supporters percentage to zero to make sure the collector will not influence pioneers.
    /// </summary>
    [CreateAssetMenu(menuName = "CityPioneersList")]
    public class CityPioneersList : ScriptableObject
    {
        /// <summary>
        /// Collection of cities
        /// </summary>
        [Tooltip("Collection of cities")]
        public CityPioneers[] Cities;

        public void SetSupporters(float[] floatArray)
        {
            // Resizes Cities to the input length and keeps the overlapping existing entries as
            // clones. Missing ones are created with defaults.
            checkArraySize(ref Cities, floatArray.Length);

            for (int i = 0; i < floatArray.Length; i++)
            {
                if (Cities[i] == null)
                {
                    Cities[i] = new CityPioneers();
                }

                Cities[i].SupportersPercentage = floatArray[i];
            }
        }

        public void SetTargetPioneers(int[] intArray)
        {
            checkArraySize(ref Cities, intArray.Length);

            for (int i = 0; i < intArray.Length; i++)
            {
                if (Cities[i] == null)
                {
                    Cities[i] = new CityPioneers();
                }

                Cities[i].TargetPioneersMultiplier = intArray[i];
            }
        }

        /// <summary>
        /// A null or differently sized array is replaced. Entries past the new length are dropped,
        /// and new slots stay null until the setters fill them.
        /// </summary>
        private void checkArraySize(ref CityPioneers[] originalArray, int newArrayLength)
        {
            if (originalArray == null)
            {
                originalArray = new CityPioneers[newArrayLength];
            }
            else if (originalArray.Length != newArrayLength)
            {
                CityPioneers[] oldArray = originalArray;
                originalArray = new CityPioneers[newArrayLength];
                copyValuesToCityPioneersArray(ref originalArray, oldArray);
            }
        }

        private void copyValuesToCityPioneersArray<T>(ref T[] newArray, T[] oldArray) where T : ICloneable
        {
            for (int i = 0; i < newArray.Length && i < oldArray.Length; i++)
            {
                // This created instance is overwritten at once by the clone. The clone requires
                // oldArray[i] to be non-null.
                if (newArray[i] == null)
                {
                    newArray[i] = (T)Activator.CreateInstance(typeof(T));
                }

                newArray[i] = (T)oldArray[i].Clone();
            }
        }
    }
}
