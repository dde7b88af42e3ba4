using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Scriptable object containing reference to all ranks upgrades that unlock new businesses for all areas.
    /// </summary>
    [CreateAssetMenu(menuName = "Businesses/Unlocks/AllAreasBusinessesUnlocks")]
    public class AllAreasBusinessesUnlocks : ScriptableObject
    {
        /// <summary>
        /// One AreaBusinessesUnlocks per area, indexed by area.
        /// </summary>
        [Tooltip("Contains reference to unlock levels of all areas.")]
        public AreaBusinessesUnlocks[] BusinessesUnlocks;
    }
}
