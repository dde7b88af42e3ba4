/*
 * Shows one panel at a time from a list of tab panels and marks its button as selected. The button
 * and panel arrays are matched by index, so both must have the same length and order. Awake hooks
 * every button's click to ChangeTab with that button's index. Start selects the first tab
 * instantly unless a tab was already chosen. ChangeTab hides the previous panel, restyles both
 * buttons (colour, optional sprite, optional scale and outline), then updates ActiveTab and raises
 * ActiveTabChangedEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga {
    public class TabManager : MonoBehaviour
    {
        [SerializeField]
        private Button[] tabBtns;
        [SerializeField]
        private GameObject[] tabGameObjects;
        [SerializeField]
        private Sprite normalSprite;
        [SerializeField]
        private Sprite selectedSprite;
        [SerializeField]
        private Color normalColor = Color.white;
        [SerializeField]
        private Color selectedColor = new Color(0.7f, 0.7f, 0.7f);
        [SerializeField]
        private bool functionScale;

        private const float SCALE_DURATION = 0.3f;
        private readonly Vector3 SCALED_UP_OBJECT = new Vector3(1.2f, 1.2f, 1.2f);
        private bool initialised;
        public int ActiveTab { get; private set; } //0 is the first tab , n-1 is the last

        public delegate void Action();
        public event Action ActiveTabChangedEvent;
        void Awake()
        {
            initialised = false;
            this.ActiveTab = 0;
            for (int i = 0; i < this.tabBtns.Length; i++)
            {
                // A per-iteration copy is needed because a C# for loop shares one variable, so
                // without it every listener would see the final value tabBtns.Length.
                int listenerParameter = i;
                this.tabBtns[i].onClick.AddListener(() => { this.ChangeTab(listenerParameter, false); });
            }
        }
        void Start()
        {
            // A tab chosen before the first frame (a help button opening its page) stays.
            if (!initialised)
            {
                this.ChangeTab(0, true);
            }
        }

        public void ChangeTab(int changeToTab, bool instant)
        {
            // The first call runs even when the index equals ActiveTab, so tab 0 gets its selected
            // look in Start; on that call the same panel is switched off and then on, leaving it
            // active.
            if(ActiveTab != changeToTab || !initialised) {
                this.tabGameObjects[this.ActiveTab].gameObject.SetActive(false);
                this.tabGameObjects[changeToTab].gameObject.SetActive(true);
                this.changeButtonNormalColor(this.tabBtns[ActiveTab], this.normalColor);
                this.changeButtonNormalColor(this.tabBtns[changeToTab], this.selectedColor);
                // Sprites are swapped only when both are assigned; otherwise buttons keep whatever
                // sprite they have.
                if (this.normalSprite != null && this.selectedSprite != null)
                {
                    this.changeButtonNormalSprite(this.tabBtns[ActiveTab].gameObject, this.normalSprite);
                    this.changeButtonNormalSprite(this.tabBtns[changeToTab].gameObject, this.selectedSprite);
                }
                if(functionScale) {
                    changeScale(tabBtns[changeToTab].gameObject, tabBtns[ActiveTab].gameObject, instant);
                }
                // ActiveTab is updated only after styling, because the lines above use the old
                // value to find the previous tab.
                ActiveTab = changeToTab;
                if (ActiveTabChangedEvent != null) {
                    ActiveTabChangedEvent();
                }
                initialised = true;
            }
        }

        private void changeScale(GameObject activeGo, GameObject prevGo, bool instant) {
            // Cancelling running tweens first stops a half-finished animation from an earlier
            // quick click from fighting the new one.
            LeanTween.cancel(activeGo);
            LeanTween.cancel(prevGo);
            Outline[] prevBorders = prevGo.GetComponentsInChildren<Outline>();
            Outline[] activeBorders = activeGo.GetComponentsInChildren<Outline>();
            if(instant) {
                prevGo.transform.localScale = Vector3.one;
                activeGo.transform.localScale = SCALED_UP_OBJECT;
            } else {
                LeanTween.scale(prevGo, Vector3.one, SCALE_DURATION).setEaseInOutBack();
                LeanTween.scale(activeGo, SCALED_UP_OBJECT, SCALE_DURATION).setEaseInOutBack();
            }
            // Outlines switch at once, even when the scale is animated.
            foreach(Outline outline in prevBorders) {
                outline.enabled = false;
            }
            foreach(Outline outline in activeBorders) {
                outline.enabled = true;
            }
        }

        private void changeButtonNormalColor(Button btn, Color newNormalColor)
        {
            // ColorBlock is a struct, so it has to be copied, changed and assigned back for the
            // button to see the new colour.
            ColorBlock cols = btn.colors;
            cols.normalColor = newNormalColor;
            btn.colors = cols;
        }

        private void changeButtonNormalSprite(GameObject btn, Sprite newNormalSprite)
        {
            btn.GetComponent<Image>().sprite = newNormalSprite;
        }

        public void ActivateTabIndex(int i) {
            // Goes through the button's click event, so the result is the same as a user click:
            // animated, not instant.
            tabBtns[i].onClick.Invoke();
        }
    }
}
