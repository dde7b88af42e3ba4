/*
 * The base serialized upgrade, holding a name and a float value.
 */
using UnityEngine;

namespace WildWestSaga.Upgrades.ItemTypes
{
    [System.Serializable]
    public class ItemUpgrade
    {
        public string Name;
        public float Value;
    }
}
