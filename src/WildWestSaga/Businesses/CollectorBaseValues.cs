using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Base values of a business before any level is applied.
    /// </summary>
    [CreateAssetMenu(menuName = "CollectorBaseValues")]
    public class CollectorBaseValues : ScriptableObject
    {
        /// <summary>
        /// Values are obscured types so that memory editors cannot change them directly.
        /// </summary>
        public ObscuredFloat TimeToCollect;
        public ObscuredDouble Cost;
        public ObscuredDouble Profit;
        public ObscuredDouble CostMultiplier;
    }
}
