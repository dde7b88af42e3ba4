/*
 * Editable asset holding a primary and a secondary colour list.
 */
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName = "List/ColorArray")]
    public class ColorArray : ScriptableObject
    {
        public Color[] Colors;
        public Color[] SecondaryColors;
    }
}
