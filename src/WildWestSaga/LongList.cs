/*
 * A ScriptableObject asset, created from the List/LongList menu, that holds an editable long
 * array.
 */
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName = "List/LongList")]
    public class LongList : ScriptableObject
    {
        public long[] Numbers;
    }
}
