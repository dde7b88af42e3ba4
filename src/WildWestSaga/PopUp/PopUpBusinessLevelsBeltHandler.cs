/*
 * Drives a pop-up showing how far each business slot is from the total level needed for the next
 * bonus across all businesses. Show opens the window through its WindowHandlerBase and syncs slot
 * icons with the active business ids. UpdateInfo asks the BusinessesManager for the next bonus,
 * builds its description text, and colours each slot's progress bar, icon and label as complete or
 * incomplete. A null LevelBonus means every level bonus has been reached, which turns all icons
 * white.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Businesses;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.PopUp
{
    public class PopUpBusinessLevelsBeltHandler : MonoBehaviour
    {
        /// <summary>
        /// Sentinel ReferencesBusiness value meaning the bonus applies to every business rather
        /// than to one position in ActiveBusinessIds.
        /// </summary>
        private const int AllBusinessesBonusId = 20000;

        [SerializeField]
        private NameList businessNames;

        [SerializeField]
        private SpritesArray businessSprites;

        [SerializeField]
        private Text allBusinessesInfoTxt;

        [Tooltip(
            "Reference to all business slots to update their icons and show which have reached the target level."
        )]
        [SerializeField]
        private BusinessSlotBeltHandler[] allBusinessSlots = default;

        [SerializeField]
        private Color32 completeColor, incompleteColor;

        public void Show()
        {
            GetComponent<WindowHandlerBase>().Show();
            // Slots are matched by position to ActiveBusinessIds, and each sprite is looked up by
            // business id; the sprite is assigned only when it differs from the current one.
            for (byte i = 0; i < GameProgressStatics.ActiveBusinessIds.Length; i++)
            {
                var fromArray = businessSprites.Sprites[
                    GameProgressStatics.ActiveBusinessIds[i]];
                if (allBusinessSlots[i].businessImg.sprite != fromArray)
                {
                    allBusinessSlots[i].businessImg.sprite = fromArray;
                }
            }
        }

        public void UpdateInfo(BusinessesManager colsMan)
        {
            BusinessLevelBonusInfo info = colsMan.GetAllBusinessLevelBonusInfo();
            if (info.LevelBonus == null)
            {
                allBusinessesInfoTxt.text = "All level bonuses have been reached.";
                foreach (BusinessSlotBeltHandler slot in allBusinessSlots)
                {
                    slot.businessImg.color = Color.white;
                }
            }
            else
            {
                allBusinessesInfoTxt.text = "Next All Businesses bonus at Level " + info.nextLvl;
                StringBuilder bonusInfo = new StringBuilder();
                bonusInfo.Append("\nBonus ");
                switch (info.LevelBonus.BonusType)
                {
                    case CollectorLevelBonus.BonusTypeCategory.Collect_Increase:
                        // Multiplier is a factor, so 1.5 shows as 50% profit.
                        bonusInfo.Append((info.LevelBonus.Multiplier - 1) * 100);
                        bonusInfo.Append("% profit on ");
                        break;
                    case CollectorLevelBonus.BonusTypeCategory.Time_Reduce:
                        // A multiplier below 1 becomes a positive percentage; for example, 0.8
                        // gives (0.8 - 1) * -100 = 20% time reduced.
                        bonusInfo.Append((info.LevelBonus.Multiplier - 1) * -100);
                        bonusInfo.Append("% time reduced for profits on ");
                        break;
                    default:
                        Debug.LogError("Uknown bonus type: " + info.LevelBonus.BonusType);
                        break;
                }

                if (info.LevelBonus.ReferencesBusiness == AllBusinessesBonusId)
                {
                    bonusInfo.Append("All Businesses");
                }
                else
                {
                    // Otherwise ReferencesBusiness is a position in ActiveBusinessIds, mapped to a
                    // business id and then to its name.
                    bonusInfo.Append(businessNames.Names[
                        GameProgressStatics.ActiveBusinessIds[info.LevelBonus.ReferencesBusiness]]);
                }

                allBusinessesInfoTxt.text += bonusInfo;

                int[] levels = colsMan.GetBusinessesTotalLevels();
                for (byte i = 0; i < allBusinessSlots.Length; i++)
                {
                    // Fill is the ratio of total level to target, clamped at 1. For example, level
                    // 30 against target 25 gives 1.2, shown as full, while 10 gives 0.4.
                    float temp = (float)levels[i] / info.nextLvl;
                    allBusinessSlots[i].businessSlider.fillAmount = temp > 1 ? 1 : temp;
                    if (levels[i] < info.nextLvl)
                    {
                        allBusinessSlots[i].businessSlider.color = incompleteColor;
                        allBusinessSlots[i].businessImg.color = Color.black;
                        allBusinessSlots[i].businessesLevelTxt.text =
                            levels[i] + "/" + info.nextLvl;
                    }
                    else
                    {
                        allBusinessSlots[i].businessSlider.color = completeColor;
                        allBusinessSlots[i].businessImg.color = Color.white;
                        allBusinessSlots[i].businessesLevelTxt.text = "COMPLETED";
                    }
                }
            }
        }
    }
}
