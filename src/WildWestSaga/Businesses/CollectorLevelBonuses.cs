/*
 * Stores level bonuses as one serialized array and exposes it through the ILevelBonuses getters
 * and setters as parallel arrays, one per field. Getters read every entry. Each multiplier getter
 * returns 1 for entries of the other bonus type, so a caller can multiply all values without
 * checking types. Setters first resize the array to the incoming length, then create any null
 * entries and write their field. Both multiplier setters skip values equal to 1, so an entry's
 * type is set by whichever setter last wrote a value other than 1 for it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Helper class to store level bonuses that each business will have when reaching a level.
    /// </summary>
    [CreateAssetMenu(menuName = "Businesses/Unlocks/CollectorLevelBonuses")]
    public class CollectorLevelBonuses : ScriptableObject, ILevelBonuses
    {
        /// <summary>
        /// Each index is one bonus, and the arrays returned by the getters share these indices.
        /// </summary>
        public CollectorLevelBonus[] LevelBonuses;

        public int[] GetLevelsForLevelBonuses()
        {
            int[] levels = new int[LevelBonuses.Length];
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                levels[i] = LevelBonuses[i].Level;
            }
            return levels;
        }

        public float[] GetTimeReducersForLevelBonuses()
        {
            float[] reducers = new float[LevelBonuses.Length];
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                // A Collect_Increase entry with 1.2 yields 1 here and 1.2 from
                // GetCollectBoostForLevelBonuses.
                if (LevelBonuses[i].BonusType == CollectorLevelBonus.BonusTypeCategory.Time_Reduce)
                    reducers[i] = LevelBonuses[i].Multiplier;
                else
                    reducers[i] = 1;
            }
            return reducers;
        }

        public float[] GetCollectBoostForLevelBonuses()
        {
            float[] collectBoost = new float[LevelBonuses.Length];
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                if (LevelBonuses[i].BonusType == CollectorLevelBonus.BonusTypeCategory.Collect_Increase)
                    collectBoost[i] = LevelBonuses[i].Multiplier;
                else
                    collectBoost[i] = 1;
            }
            return collectBoost;
        }

        public int[] GetBusinessReferencedForLevelBonuses()
        {
            int[] businessReferenced = new int[LevelBonuses.Length];
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                businessReferenced[i] = LevelBonuses[i].ReferencesBusiness;
            }
            return businessReferenced;
        }

        public void SetLevelsForLevelBonuses(int[] levels)
        {
            checkArraySize(ref LevelBonuses, levels.Length);
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                // Slots past the old length are still null after a resize and are created here
                // before their field is written.
                if (LevelBonuses[i] == null)
                {
                    LevelBonuses[i] = new CollectorLevelBonus();
                }
                LevelBonuses[i].Level = levels[i];
            }
        }

        public void SetCollectBoostForLevelBonuses(float[] newMultipliers)
        {
            checkArraySize(ref LevelBonuses, newMultipliers.Length);
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                if (LevelBonuses[i] == null)
                {
                    LevelBonuses[i] = new CollectorLevelBonus();
                }
                // A value of 1 means no profit bonus at this index, so the entry keeps its type
                // and multiplier; a time value written earlier by the other setter is left in
                // place.
                if (newMultipliers[i] != 1f)
                {
                    LevelBonuses[i].BonusType = CollectorLevelBonus.BonusTypeCategory.Collect_Increase;
                    LevelBonuses[i].Multiplier = newMultipliers[i];
                }
            }
        }

        public void SetTimeReducersForLevelBonuses(float[] newMultipliers)
        {
            checkArraySize(ref LevelBonuses, newMultipliers.Length);
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                if (LevelBonuses[i] == null)
                {
                    LevelBonuses[i] = new CollectorLevelBonus();
                }
                // Same rule as the profit setter: a value of 1 leaves the entry's type and
                // multiplier as they were.
                if (newMultipliers[i] != 1f)
                {
                    LevelBonuses[i].BonusType = CollectorLevelBonus.BonusTypeCategory.Time_Reduce;
                    LevelBonuses[i].Multiplier = newMultipliers[i];
                }
            }
        }

        public void SetBusinessReferencedForLevelBonuses(int[] businessReferenced)
        {
            checkArraySize(ref LevelBonuses, businessReferenced.Length);
            for (int i = 0; i < LevelBonuses.Length; i++)
            {
                if (LevelBonuses[i] == null)
                {
                    LevelBonuses[i] = new CollectorLevelBonus();
                }
                LevelBonuses[i].ReferencesBusiness = businessReferenced[i];
            }
        }

        /// <summary>
        /// A null array becomes an all-null array of the new length. A different length produces a
        /// new array into which the shared indices are copied, and the extra slots are left null
        /// for the setters to fill.
        /// </summary>
        private void checkArraySize(ref CollectorLevelBonus[] originalArray, int newArrayLength)
        {
            if (originalArray == null)
                originalArray = new CollectorLevelBonus[newArrayLength];
            else if (originalArray.Length != newArrayLength)
            {
                CollectorLevelBonus[] oldArray = originalArray;
                originalArray = new CollectorLevelBonus[newArrayLength];
                copyValuesToCollectorBonusArray(ref originalArray, oldArray);
            }
        }

        private void copyValuesToCollectorBonusArray(ref CollectorLevelBonus[] newArray, CollectorLevelBonus[] oldArray)
        {
            // Copies type, level and multiplier up to the shorter length into fresh entries: 5 old
            // and 3 new copies indices 0 to 2.
            for (int i = 0; i < newArray.Length && i < oldArray.Length; i++)
            {
                if (newArray[i] == null)
                    newArray[i] = new CollectorLevelBonus();
                newArray[i].BonusType = oldArray[i].BonusType;
                newArray[i].Level = oldArray[i].Level;
                newArray[i].Multiplier = oldArray[i].Multiplier;
            }
        }


    }
}
