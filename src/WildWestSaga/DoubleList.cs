/*
 * Asset holding an editable array of doubles, created from the List menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WildWestSaga
{
    [CreateAssetMenu(menuName ="List/DoubleList")]
    public class DoubleList: ScriptableObject
    {
        public double[] Numbers;
    }
}
