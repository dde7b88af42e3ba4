using UnityEngine;

namespace WildWestSaga
{
    /// <summary>
    /// Paired primary and secondary colour lists edited as an asset.
    /// </summary>
    [CreateAssetMenu(menuName = "List/ColorArray")]
    /// <summary>
    /// Custom <see cref="ScriptableObject"/> for customisable <see cref="Color"/> arrays.
    /// </summary>
    public class ColorArray : ScriptableObject
    {
        public Color[] Colors;
        public Color[] SecondaryColors;
    }
}
