/*
 * References to one business slot's image, level text and slider image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    public class BusinessSlotBeltHandler : MonoBehaviour
    {

        public Image businessImg;
        public Text businessesLevelTxt;
        public Image businessSlider;
    }
}
