using UnityEngine;

namespace Belritia.Utils
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Finds a descendant by name at any depth, inactive ones included. Null when none has it.
        /// </summary>
        public static GameObject FindObject(this GameObject parent, string name)
        {
            foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == name && child.gameObject != parent)
                {
                    return child.gameObject;
                }
            }

            return null;
        }
    }
}
