/*
 * Editor-created asset that only holds a serialized list of textures.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName = "List/TexturesArray")]
    public class TexturesArray : ScriptableObject
    {
        public Texture[] Textures;
    }
}
