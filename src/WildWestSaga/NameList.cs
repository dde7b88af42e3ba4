/*
 * Asset holding a list of names, created from the List/NameList entry of Unity's asset menu.
 */
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName = "List/NameList")]
    public class NameList : ScriptableObject
    {
        public string[] Names;
    }
}
