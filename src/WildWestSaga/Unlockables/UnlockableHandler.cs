/*
 * Fills one unlockable row's name, value, level texts and icon; SetCompleted blanks the level and
 * value texts.
 */
using UnityEngine;
using UnityEngine.UI;

using WildWestSaga.Businesses;

namespace WildWestSaga.Unlockables
{
    public class UnlockableHandler : MonoBehaviour
    {
        [SerializeField]
        private Text valueTxt, levelsTxt, nameTxt;
        [SerializeField]
        private Image icon;

        public void SetCompleted()
        {
            levelsTxt.text = string.Empty;
            valueTxt.text = string.Empty;
        }

        public void SetNameSprite(Sprite newIcon)
        {
            icon.sprite = newIcon;
        }

        public void SetLevelsText(int level)
        {
            levelsTxt.text = level.ToString();
        }

        /// <summary>
        /// Profit bonuses show the multiplier unchanged, so 2 gives "Profit x2". Time bonuses are
        /// scaled by 100, so 0.5 gives "Time 50%". Any other category logs an error and leaves the
        /// value text unchanged, although the name is still set.
        /// </summary>
        internal void SetValueText(CollectorLevelBonus.BonusTypeCategory bonusType, float multiplier, string name)
        {
            nameTxt.text = name;
            switch (bonusType)
            {
                case CollectorLevelBonus.BonusTypeCategory.Collect_Increase:
                    valueTxt.text = "Profit x" + multiplier;
                    break;
                case CollectorLevelBonus.BonusTypeCategory.Time_Reduce:
                    valueTxt.text = "Time " + multiplier * 100 + "%";
                    break;
                default:
                    Debug.LogError("Uknown bonus type category: " + bonusType);
                    break;
            }
        }
    }
}
