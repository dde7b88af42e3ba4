using UnityEngine;

namespace WildWestSaga.IAP
{
    /// <summary>
    /// Asset holding the items of one part of the shop.
    /// </summary>
    [CreateAssetMenu(menuName = "List/ShopItemList")]
    public class ShopItemList : ScriptableObject
    {
        public ShopItemData[] Items;
    }
}
