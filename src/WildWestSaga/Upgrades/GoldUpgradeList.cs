using WildWestSaga.Upgrades.ItemTypes;

using UnityEngine;

using Newtonsoft.Json;

namespace WildWestSaga.Upgrades
{
    /// <summary>
    /// Gold upgrades for one area, edited in the inspector.
    /// </summary>
    [CreateAssetMenu(menuName = "Upgrades/GoldUpgradeList")]
    public class GoldUpgradeList : ScriptableObject
    {
        public GoldUpgrade[] Upgrades;
    }
}
