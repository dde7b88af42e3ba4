/*
 * Keeps one AreaController child per area that can be reached, reusing existing children and
 * making missing ones from the prefab. A click on a newly made area is passed on as LoadMapEvent.
 */
using UnityEngine;

namespace WildWestSaga.Map
{
    public class AreasTravelHandler : MonoBehaviour
    {
        public delegate void Action(int mapIndex);
        public event Action LoadMapEvent;

        [Tooltip("Choice to add in the area selection.")]
        [SerializeField] private GameObject areaPrefab;
        [Tooltip("Reference the GameObject which contains the list.")]
        [SerializeField] private Transform choicesParentT;

        public void UpdateContents(int maxMap)
        {
            // This is integer division, and area 0 is included. With maxMap 9, areaCount is 2 and
            // there are three choices: 0, 1 and 2.
            int areaCount = maxMap / 4;
            
            // Spare choices go from the end; Destroy waits for the frame's end, so no count loop.
            for (int i = choicesParentT.childCount - 1; i > areaCount; --i)
            {
                Destroy(choicesParentT.GetChild(i).gameObject);
            }

            for (int i = 0; i < areaCount + 1; ++i)
            {
                // childCount still includes children whose destruction is pending. They sit at
                // indices above areaCount, so this loop never reaches them.
                if (i < choicesParentT.childCount)
                {
                    choicesParentT.GetChild(i).GetComponent<AreaController>().UpdateArea(i);
                }
                else
                {
                    GameObject areaButton = Instantiate(areaPrefab);
                    areaButton.GetComponent<AreaController>().UpdateArea(i);
                    // Only instances created here are subscribed, and a reused child keeps
                    // whatever subscription it already has.
                    areaButton.GetComponent<AreaController>().ClickEvent += onAreaSelected;
                    areaButton.transform.SetParent(choicesParentT);
                    // Scale and z are reset after parenting so that the new choice lies flat in
                    // the list at normal size.
                    areaButton.transform.localScale = Vector3.one;

                    Vector3 areaPos = areaButton.GetComponent<RectTransform>().anchoredPosition3D;
                    areaButton.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(areaPos.x, areaPos.y, 0);
                }
            }
        }

        private void onAreaSelected(int mapIndex)
        {
            // Maps the area's map index straight through to LoadMapEvent.
            LoadMapEvent(mapIndex);
        }
    }
}
