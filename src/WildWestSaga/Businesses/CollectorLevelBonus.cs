/*
 * Describes one level bonus, either a profit multiplier or a time multiplier unlocked at a
 * business level, and turns it into a label.
 */
using System;
using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// A single bonus that a business gets when reaching a level.
    /// </summary>
    [Serializable]
    public class CollectorLevelBonus
    {
        public BonusTypeCategory BonusType;
        public int Level;
        public float Multiplier;
        [Tooltip("Index of business to affect from 0-9. 20000 to affect them all.")]
        public int ReferencesBusiness;

        public enum BonusTypeCategory
        {
            Collect_Increase,
            Time_Reduce
        }

        /// <summary>
        /// Gets a readable description of the bonus.
        /// </summary>
        /// <returns>The description.</returns>
        public string GetDescription()
        {
            int percent;
            switch (BonusType)
            {
                case BonusTypeCategory.Collect_Increase:
                    // A multiplier of 1.5 gives 50, so the label is "Profit Boost 50%".
                    percent = Mathf.RoundToInt((Multiplier - 1f) * 100f);
                    return "Profit Boost " + percent + "%";
                case BonusTypeCategory.Time_Reduce:
                    // The sign is flipped because time bonuses shrink the timer: 0.75 gives (0.75
                    // - 1) * -100 = 25, so "Time reduced 25%".
                    percent = Mathf.RoundToInt((Multiplier - 1f) * -100f);
                    return "Time reduced " + percent + "%";
                default:
                    // An unknown value logs an error and yields an empty label.
                    Debug.LogError("Unknown bonus: " + BonusType);
                    return string.Empty;
            }
        }
    }
}
