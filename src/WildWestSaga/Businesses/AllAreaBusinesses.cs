using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Scriptable object containing reference to all businesses [0-9] for all areas.
    /// </summary>
    [CreateAssetMenu(menuName = "Businesses/AllAreaBusinesses")]
    public class AllAreaBusinesses : ScriptableObject
    {
        /// <summary>
        /// One entry per area, indexed by area.
        /// </summary>
        [Tooltip("Business ids for each area.")]
        public AreaBusinesses[] Areas;
    }
}
