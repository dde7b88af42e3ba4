/*
 * A selectable area label. A click raises ClickEvent with the area's first map index, at four maps
 * per area.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Map
{
    public class AreaController : MonoBehaviour
    {
        public delegate void ClickAction(int mapIndex);
        public event ClickAction ClickEvent;
        private int area;

        [Tooltip("Reference to the label of the choice.")]
        [SerializeField] private Text label;

        public void UpdateArea(int newArea)
        {
            area = newArea;
            label.text = "Area #" + area;
        }

        public void ClickedArea()
        {
            // Area 2 gives map index 8.
            int map = area * 4;
            if (ClickEvent != null)
                ClickEvent(map);
        }
    }
}
