/*
 * Shows the level-bonus pop-up for one selected business. Show opens the window through the
 * WindowHandlerBase on the same object and refreshes the row of slot icons. UpdateInfo then fills
 * in the selected business's name, image, profit and progress toward its next level bonus. It also
 * describes the next bonus for all businesses and tints each slot by whether it has reached that
 * level. GameProgressStatics.ActiveBusinessIds maps a slot index to a business id, and that id is
 * what indexes the name and sprite lists.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;
using WildWestSaga.WindowHandlers;
using WildWestSaga.Businesses;

namespace WildWestSaga.PopUp
{
    public class PopUpBusinessLevelsHandler : MonoBehaviour
    {
        [SerializeField]
        NameList businessNames = null;

        [SerializeField]
        SpritesArray businessSprites = null;

        [SerializeField]
        Text titleTxt = null;
        [SerializeField]
        Image businessImg = null;

        [Tooltip("Reference to the text showing the profit generated from the selected business.")]
        [SerializeField]
        Text profitTxt = null;

        [Tooltip("Reference to the text showing the profit per second generated from the selected business.")]
        [SerializeField]
        Text profitPerSecTxt = null;

        [SerializeField]
        Text businessInfoTxt = null;

        [SerializeField]
        Slider businessLvlSlider = null; // The slider that shows the progress for the next bonus on a given business.
        [SerializeField]
        Text businessSliderTxt = null;

        [SerializeField]
        Text allBusinessesInfoTxt = null;

        [Tooltip("Reference to all business slots to update their icons and show which have reached the target level.")]
        [SerializeField]
        Image[] allBusinessesImgs = null;

        public void Show()
        {
            // Show the window.
            GetComponent<WindowHandlerBase>().Show();

            // Update the sprites in the top level slots.
            for (byte i = 0; i < GameProgressStatics.ActiveBusinessIds.Length; ++i)
            {
                // Slot i shows the sprite of the business id stored at position i, not sprite i.
                // The loop runs over ActiveBusinessIds, so allBusinessesImgs needs at least that
                // many entries.
                Sprite iSprite = businessSprites.Sprites[GameProgressStatics.ActiveBusinessIds[i]];
                // The sprite is assigned only when it differs, so reopening the window with
                // unchanged ids leaves the images as they are.
                if (allBusinessesImgs[i].sprite != iSprite) allBusinessesImgs[i].sprite = iSprite;
            }
        }

        public void UpdateInfo(BusinessHandler collector, BusinessesManager colsMan)
        {
            // Update the selected business info at the top window.
            titleTxt.text = businessNames.Names[collector.BusinessId];
            businessImg.sprite = businessSprites.Sprites[collector.BusinessId];
            // The per-cycle profit is wrapped in an InfiniteNumber, so it is formatted the same
            // way as the per-second value below.
            profitTxt.text = "$ " + new InfiniteNumber(collector.GetProfitPerCycle()).ToStringMinimal("n2");
            if (collector.ShowProfitPerSec)
                profitPerSecTxt.text = collector.ProfitPerSec.ToStringMinimal("n2") + " / s";
            else profitPerSecTxt.text = string.Empty;

            BusinessLevelBonusInfo currentLvlBonus = collector.GetBusinessLevelBonusInfo();
            // A null LevelBonus means the business has no further bonus. The slider is then pinned
            // full and no bonus line is appended.
            if (currentLvlBonus.LevelBonus == null)
            {
                //  Update texts and select values for maxed out level bonuses.
                businessInfoTxt.text = "All level bonuses for this business have been reached.";
                businessLvlSlider.value = 1f;

                businessSliderTxt.text = "Level " + currentLvlBonus.curLvl.ToString() + " / " + currentLvlBonus.nextLvl.ToString();
            }
            else
            {
                // Update texts and slider for next level bonus.
                businessInfoTxt.text = "Next bonus at Level " + currentLvlBonus.nextLvl.ToString();
                // Progress is measured from the previous bonus level, not from zero. For example,
                // with prevLvl 25, curLvl 30 and nextLvl 50 the result is (30-25)/(50-25) = 0.2.
                // The float cast keeps the division from truncating.
                businessLvlSlider.value = (float)(currentLvlBonus.curLvl - currentLvlBonus.prevLvl) / (currentLvlBonus.nextLvl - currentLvlBonus.prevLvl);

                StringBuilder str = new StringBuilder();
                str.Append("\nBonus ");
                switch (currentLvlBonus.LevelBonus.BonusType)
                {
                    case CollectorLevelBonus.BonusTypeCategory.Collect_Increase:
                        // A collect multiplier of 1.5 appends 50, giving "50% profit on".
                        str.Append((currentLvlBonus.LevelBonus.Multiplier - 1f) * 100f);
                        str.Append("% profit on ");
                        break;
                    case CollectorLevelBonus.BonusTypeCategory.Time_Reduce:
                        // A time multiplier below 1 is shown as a positive reduction. For example,
                        // 0.8 gives (0.8-1)*-100 = 20.
                        str.Append((currentLvlBonus.LevelBonus.Multiplier - 1f) * -100f);
                        str.Append("% time reduced for profits on ");
                        break;
                    // For an unrecognised type only the error is logged. The line then reads
                    // "Bonus " followed directly by the business name.
                    default:
                        Debug.LogError("Uknown bonus type: " + currentLvlBonus.LevelBonus.BonusType);
                        break;
                }
                // ReferencesBusiness is either the mass-collector marker or a slot index that is
                // resolved through ActiveBusinessIds to a name.
                if (currentLvlBonus.LevelBonus.ReferencesBusiness == BusinessesManager.MASS_COLLECTOR_INDEX) str.Append("All Businesses");
                else str.Append(businessNames.Names[GameProgressStatics.ActiveBusinessIds[currentLvlBonus.LevelBonus.ReferencesBusiness]]);
                // The builder starts with a newline, so the bonus detail sits on its own line
                // under "Next bonus at Level".
                businessInfoTxt.text += str.ToString();

                businessSliderTxt.text = "Level " + currentLvlBonus.curLvl.ToString() + " / " + currentLvlBonus.nextLvl.ToString();
            }

            // Update the info of the all businesses slider bonus.
            currentLvlBonus = colsMan.GetAllBusinessLevelBonusInfo();
            // The same null check applies to the all-businesses bonus. When no bonus remains,
            // every slot is shown white. Otherwise each slot is white once its total level reaches
            // nextLvl and black until then.
            if (currentLvlBonus.LevelBonus == null)
            {
                allBusinessesInfoTxt.text = "All level bonuses have been reached.";

                foreach (Image img in allBusinessesImgs) img.color = Color.white;
            }
            else
            {
                allBusinessesInfoTxt.text = "Next All Businesses bonus at Level " + currentLvlBonus.nextLvl.ToString();

                StringBuilder str = new StringBuilder();
                str.Append("\nBonus ");
                switch (currentLvlBonus.LevelBonus.BonusType)
                {
                    case CollectorLevelBonus.BonusTypeCategory.Collect_Increase:
                        str.Append((currentLvlBonus.LevelBonus.Multiplier - 1f) * 100f);
                        str.Append("% profit on ");
                        break;
                    case CollectorLevelBonus.BonusTypeCategory.Time_Reduce:
                        str.Append((currentLvlBonus.LevelBonus.Multiplier - 1f) * -100f);
                        str.Append("% time reduced for profits on ");
                        break;
                    default:
                        Debug.LogError("Uknown bonus type: " + currentLvlBonus.LevelBonus.BonusType);
                        break;
                }
                if (currentLvlBonus.LevelBonus.ReferencesBusiness == BusinessesManager.MASS_COLLECTOR_INDEX) str.Append("All Businesses");
                else str.Append(businessNames.Names[GameProgressStatics.ActiveBusinessIds[currentLvlBonus.LevelBonus.ReferencesBusiness]]);
                // The tint loop below walks allBusinessesImgs, so GetBusinessesTotalLevels must
                // return at least one entry per slot image.
                allBusinessesInfoTxt.text += str.ToString();

                // Get all businesses total levels and update all levels top icons to see which
                //  have reached the target level and which one are still missing.
                int[] totalLevels = colsMan.GetBusinessesTotalLevels();

                // Update level match one by one.
                for (byte i = 0; i < allBusinessesImgs.Length; ++i)
                {
                    // If it's the target level, set it to white.
                    if (totalLevels[i] >= currentLvlBonus.nextLvl)
                        allBusinessesImgs[i].color = Color.white;
                    else allBusinessesImgs[i].color = Color.black;
                }
            }
        }
    }
}
