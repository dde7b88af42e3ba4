using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Handles the UI image which tells about the set currently being used for jumping levels.
    /// </summary>
    public class LevelUpSetsHandler : MonoBehaviour
    {

        [SerializeField]
        private Image img;
        [SerializeField]
        private SpritesArray sprites;

        /// <summary>
        /// The order must match the sprites array, because the cast to int indexes it.
        /// </summary>
        public enum LevelUpSet
        {
            one,
            ten,
            hundred,
            max,
            ocd
        }
        private LevelUpSet set;

        /// <summary>
        /// Sets or gets the current level up set.
        /// </summary>
        /// <value>The set.</value>
        public LevelUpSet Set
        {
            get
            {
                return set;
            }
            set
            {
                // Setting the same value does nothing, so listeners only hear about real changes.
                if (set != value)
                {
                    set = value;
                    updateSet();
                }
            }
        }

        /// <summary>
        /// Updates the set image.
        /// </summary>
        private void updateImage()
        {
            img.sprite = sprites.Sprites[(int)Set];
        }

        /// <summary>
        /// Sets the new level up set.
        /// </summary>
        public void OnClick()
        {
            // Clicks cycle one, ten, hundred, max, ocd and then back to one.
            switch (Set)
            {
                case LevelUpSet.one:
                    Set = LevelUpSet.ten;
                    break;
                case LevelUpSet.ten:
                    Set = LevelUpSet.hundred;
                    break;
                case LevelUpSet.hundred:
                    Set = LevelUpSet.max;
                    break;
                case LevelUpSet.max:
                    Set = LevelUpSet.ocd;
                    break;
                case LevelUpSet.ocd:
                    Set = LevelUpSet.one;
                    break;
                default:
                    Debug.LogError("Uknown state of level up set: " + Set);
                    break;
            }
        }
        public delegate void SetChanged(LevelUpSet newSet);

        private void updateSet()
        {
            // Listeners are notified before the icon changes.
            if (SetChangedEvent != null)
                SetChangedEvent(Set);
            updateImage();
        }
        public event SetChanged SetChangedEvent;
    }
}
