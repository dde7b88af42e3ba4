using UnityEngine;

namespace WildWestSaga
{
    /// <summary>
    /// Asset holding a list of prefabs.
    /// </summary>
    [CreateAssetMenu(menuName = "List/GameObjectsArray")]
    public class GameObjectsArray : ScriptableObject
    {
        /// <summary>
        /// The prefabs in the list.
        /// </summary>
        public GameObject[] Prefabs;
    }
}
