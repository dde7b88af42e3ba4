/*
 * Help pager that shows one page at a time from a prefab list: each page is instantiated under
 * parentT and the previous one destroyed. Awake shows page 0 and hooks the previous and next
 * buttons; ShowHelpId jumps to the page whose HelpPageController id matches. updateUI writes the
 * page counter and disables the buttons and leaf images at either end, which is what keeps
 * helpIndex in range. The list needs at least one prefab, since Awake reads index 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class HelpController : MonoBehaviour
    {
        public delegate void Action();
        public event Action ShowHelpEvent;

        [SerializeField]
        private Text pagesTxt;

        [SerializeField]
        private GameObjectsArray helpPages;

        [SerializeField]
        [Tooltip("Transform that will hold the children of the help pages.")]
        private RectTransform parentT;

        private GameObject helpGo;

        [SerializeField]
        private Button prevBtn;
        [SerializeField]
        private Button nextBtn;

        [SerializeField]
        private GameObject prevLeafGo;
        [SerializeField]
        private GameObject nextLeafGo;

        private int helpIndex = 0;

        private void Awake()
        {
            prevBtn.onClick.AddListener(delegate () { showPrevious(); });
            nextBtn.onClick.AddListener(delegate () { showNext(); });

            showHelpPage();
            updateUI();
        }

        public void ShowHelpId(HelpIds idToShow)
        {
            // Every prefab is checked; if several share the id, the last match is the one left
            // showing. With no match the current page stays.
            for (int i = 0; i < helpPages.Prefabs.Length; i++)
            {
                if (idToShow == helpPages.Prefabs[i].GetComponent<HelpPageController>().HelpId)
                {
                    helpIndex = i;
                    showHelpPage();
                    updateUI();
                }
            }

            // Raised whether or not a page matched.
            if (ShowHelpEvent != null)
            { ShowHelpEvent(); }
        }

        private void showNext()
        {
            // Puts parentT's world y back to 0 before the page changes.
            parentT.position = new Vector3(parentT.position.x, 0f, parentT.position.z);
            // There is no bounds check here; the next button is disabled on the last page by
            // updateUI.
            helpIndex++;
            showHelpPage();
            updateUI();
        }

        private void showPrevious()
        {
            parentT.position = new Vector3(parentT.position.x, 0f, parentT.position.z);
            helpIndex--;
            showHelpPage();
            updateUI();
        }

        private void showHelpPage()
        {
            if (helpGo != null)
            { Object.Destroy(helpGo); }
            // The old page is destroyed and a fresh copy instantiated on every change, so page
            // state does not carry over.
            helpGo = Object.Instantiate(helpPages.Prefabs[helpIndex]);
            helpGo.transform.SetParent(parentT);
            // SetParent keeps world transforms, so scale and anchored position are reset to fit
            // the page to its parent.
            helpGo.transform.localScale = Vector3.one;
            helpGo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

        private void updateUI()
        {
            // Shows a 1-based page counter: index 0 of 4 pages reads "1/4". With a single page
            // both buttons end up disabled.
            pagesTxt.text = (helpIndex + 1).ToString() + "/" + helpPages.Prefabs.Length.ToString();

            if (helpIndex == 0)
            {
                prevBtn.interactable = false;
                prevLeafGo.SetActive(false);
            }
            else
            {
                prevBtn.interactable = true;
                prevLeafGo.SetActive(true);
            }
            if (helpIndex == helpPages.Prefabs.Length - 1)
            {
                nextBtn.interactable = false;
                nextLeafGo.SetActive(false);
            }
            else
            {
                nextBtn.interactable = true;
                nextLeafGo.SetActive(true);
            }
        }
    }
}
