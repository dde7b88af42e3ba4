/*
 * Editor-created asset holding an array of CollectorBaseValues.
 */
using UnityEngine;

namespace WildWestSaga.Businesses
{
    [CreateAssetMenu(menuName = "Businesses/AllBusinessesBaseValues")]
    public class AllBusinessesBaseValues : ScriptableObject
    {
        public CollectorBaseValues[] BaseValues;
    }
}
