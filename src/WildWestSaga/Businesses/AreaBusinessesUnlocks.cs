using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Scriptable object containing reference to all ranks upgrades that unlock new businesses.
    /// </summary>
    [CreateAssetMenu(menuName = "Businesses/Unlocks/AreaBusinessesUnlocks")]
    public class AreaBusinessesUnlocks : ScriptableObject
    {
        /// <summary>
        /// Unlock levels for businesses 0 to 9 and an entry for all businesses.
        /// </summary>
        [Tooltip("Contains reference to unlock levels for businesses [0-9] and all businesses.")]
        public CollectorLevelBonuses[] BusinessesUnlocks;
    }
}
