using UnityEngine;

namespace WildWestSaga
{
    /// <summary>
    /// Asset holding a list of sprites that can be set in the inspector.
    /// </summary>
    [CreateAssetMenu(menuName = "List/SpritesArray")]
    public class SpritesArray : ScriptableObject
    {
        public Sprite[] Sprites;
    }
}
