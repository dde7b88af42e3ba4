using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Contains reference to buildings ids that are avaiable in the area
    /// </summary>
    [CreateAssetMenu(menuName = "Businesses/AreaBusinesses")]
    public class AreaBusinesses : ScriptableObject
    {
        /// <summary>
        /// The ids of all avaiable businesses in the area.
        /// Has to hold 10 ids, at least to 0.
        /// </summary>
        [Tooltip("Business ids for area.")]
        public int[] BusinessesIds = new int[10];
    }
}
