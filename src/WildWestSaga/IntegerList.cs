/*
 * A ScriptableObject asset, created from the List/IntegerList menu, that holds an editable int
 * array.
 */
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName="List/IntegerList")]
    public class IntegerList : ScriptableObject
    {
        public int[] Numbers;
    }
}
