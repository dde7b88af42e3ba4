/*
 * Lazily created singleton holding the current Styles value. Every change is announced through
 * ChangedStyleEvent.
 */
using UnityEngine;
using WildWestSaga.PopUp;

namespace WildWestSaga.Profile
{
    public class StyleController
    {
        private static StyleController instance = null;

        public Styles Style;

        public delegate void StyleAction(Styles newStyle);
        public event StyleAction ChangedStyleEvent;

        public static StyleController Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access; later calls return the same object.
                    instance = new StyleController();
                }

                return instance;
            }
        }

        public void InvertStyle()
        {
            // Female becomes Male; any other value becomes Female.
            Style = (Style == Styles.Female) ? Styles.Male : Styles.Female;

            if (ChangedStyleEvent != null)
            {
                ChangedStyleEvent(Style);
            }
        }

        public void SetStyle(Styles newStyle)
        {
            // Raises the event even when the style is unchanged.
            Style = newStyle;

            if (ChangedStyleEvent != null)
            {
                ChangedStyleEvent(Style);
            }
        }
    }
}
