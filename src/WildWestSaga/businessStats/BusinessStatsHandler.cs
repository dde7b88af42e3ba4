/*
 * When enabled, fills the stats frames first with the current area's business ids. It then fills
 * the remaining frames with ids from 0 to 19 that are not in
 * GameProgressStatics.ActiveBusinessIds, gathering at most ten of them. Each frame gets its name
 * and sprite by id, and its modifier and discount from CardsBoostManager, keyed by the card type
 * of id + 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.businessStats
{
    /// <summary>
    /// Handles showing the info on modifiers of businesses
    /// </summary>
    public class BusinessStatsHandler : MonoBehaviour
    {

        [SerializeField]
        private BusinessStatsFrame[] frames;
        [SerializeField]
        private NameList businessNames;
        [Tooltip("Business sprites to show")]
        [SerializeField]
        private SpritesArray businessSprites;
        [SerializeField]
        private WildWestSaga.Businesses.BusinessesManager colsMan;
        private int[] activeBusinessIds;
        /// <summary>
        /// This buffer is allocated once, so slots not refilled on a later enable keep earlier
        /// values.
        /// </summary>
        private int[] notActiveAreaBusinessIds = new int[10];

        private void OnEnable()
        {
            activeBusinessIds = colsMan.GetAreaBusinessIds((int)GameProgressStatics.CurrentArea);
            int notActiveBusinessIdCounter = 0;
            // Scans ids 0 to 19, keeps those missing from the active list, and stops once the
            // ten-slot buffer is full; with ids 0 to 9 active, it collects 10 to 19.
            for (int i = 0; i < 20; i++)
            {
                bool found = false;
                for (int k = 0; k < GameProgressStatics.ActiveBusinessIds.Length; k++)
                {
                    if (i == (int)GameProgressStatics.ActiveBusinessIds[k])
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    notActiveAreaBusinessIds[notActiveBusinessIdCounter++] = i;
                    if (notActiveBusinessIdCounter >= notActiveAreaBusinessIds.Length)
                        break;
                }
            }


            for (byte i = 0; i < frames.Length; i++)
            {
                if (i < activeBusinessIds.Length)
                {
                    frames[i].ChangeId(activeBusinessIds[i], businessNames.Names[activeBusinessIds[i]], businessSprites.Sprites[activeBusinessIds[i]]);
                }
                else
                {
                    // Frames past the area ids take the leftover ids in order: with 10 area ids,
                    // frame 12 shows notActiveAreaBusinessIds[2].
                    frames[i].ChangeId(notActiveAreaBusinessIds[i - activeBusinessIds.Length], businessNames.Names[notActiveAreaBusinessIds[i - activeBusinessIds.Length]], businessSprites.Sprites[notActiveAreaBusinessIds[i - activeBusinessIds.Length]]);
                }
            }

            for (byte i = 0; i < frames.Length; i++)
            {
                // Card types are looked up with BusinessId + 1, so business 0 uses the type
                // returned for 1.
                frames[i].ChangeModifier(Cards.CardsBoostManager.manager.GetTotalBoost(Businesses.BusinessesManager.GetCardTypeFromBusinessId(frames[i].BusinessId + 1)));
                frames[i].ChangeDiscount(Cards.CardsBoostManager.manager.GetDiscount(Businesses.BusinessesManager.GetCardTypeFromBusinessId(frames[i].BusinessId + 1)), i);
            }
        }
    }
}
