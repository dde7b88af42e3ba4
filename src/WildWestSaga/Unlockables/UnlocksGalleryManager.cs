/*
 * Builds a gallery of collector level bonus tiles and marks which of them are unlocked.
 * CreateLevelBonuses fills handlers with one tile per bonus, row by row. UpdateUnlockedList
 * depends on that flat order when it walks the per-business counts, so it must run after the tiles
 * are built.
 */
using UnityEngine;
using UnityEngine.UI;

using WildWestSaga.Businesses;

namespace WildWestSaga.Unlockables
{
    public class UnlocksGalleryManager : MonoBehaviour
    {
        [SerializeField]
        private Text unlocksCountTxt;
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private GalleryCollectorLevelBonusHandler[] handlers;
        [SerializeField]
        private RectTransform parentRT;

        [SerializeField]
        private SpritesArray collectorSprites;

        [SerializeField]
        private Sprite[] frames;

        public void SetUnlocks(int unlocked, int total)
        {
            unlocksCountTxt.text = unlocked + "/" + total;
        }

        /// <summary>
        /// Only forwards to CreateLevelBonuses.
        /// </summary>
        public void SetActiveBusinessIds(CollectorLevelBonus[][] levelBonuses)
        {
            CreateLevelBonuses(levelBonuses);
        }

        public void CreateLevelBonuses(CollectorLevelBonus[][] levelBonuses)
        {
            // Destroys the tiles of an earlier build so that repeated calls do not stack
            // duplicates; Unity removes them at the end of the frame.
            if(handlers != null)
                for(int i = 0; i < handlers.Length; i++)
                {
                    if (handlers[i] != null)
                    {
                        Destroy(handlers[i].gameObject);
                    }
                }

            // The first pass counts every bonus to size handlers; for example, rows of 3, 0 and 2
            // bonuses give 5 tiles.
            int levelBonusesCount = 0;
            for(int i = 0; i < levelBonuses.Length; i ++)
            {
                for(int j = 0; j < levelBonuses[i].Length; j++)
                {
                    levelBonusesCount++;
                }
            }

            handlers = new GalleryCollectorLevelBonusHandler[levelBonusesCount];
            // Reused as the write position into handlers during the second pass.
            levelBonusesCount = 0;

            for (int i = 0; i < levelBonuses.Length; i++)
            {
                for (int j = 0; j < levelBonuses[i].Length; j++)
                {
                    GameObject obj = GameObject.Instantiate(prefab);
                    obj.transform.SetParent(parentRT);
                    // Scale is reset after parenting because SetParent keeps the world scale by
                    // default.
                    obj.transform.localScale = Vector3.one;
                    obj.transform.position = Vector3.zero;

                    GalleryCollectorLevelBonusHandler handler = obj.GetComponent<GalleryCollectorLevelBonusHandler>();

                    // Row 10 takes sprite 20. Every other row takes the sprite indexed by its
                    // entry in GameProgressStatics.ActiveBusinessIds, so that array needs an entry
                    // for each such row.
                    if (i == 10)
                    {
                        handler.ChangeLevelBonus(collectorSprites.Sprites[20], levelBonuses[i][j].Level);
                    }
                    else
                    {
                        handler.ChangeLevelBonus(collectorSprites.Sprites[(int)GameProgressStatics.ActiveBusinessIds[i]], levelBonuses[i][j].Level);
                    }
                        
                    handlers[levelBonusesCount] = handler;

                    levelBonusesCount++;
                }
            }
        }

        public void UpdateUnlockedList(int[,] unlockedList)
        {

            // Each row of unlockedList is (unlocked count, tile count) for one business, and the
            // rows must follow the same order as the rows given to CreateLevelBonuses.
            int index = 0;

            // Needs at least one row; businessEnd marks the end of the current business's tiles.
            int businessEnd = unlockedList[index, 1];

            int businessStart = 0;

            for (int i = 0; i < handlers.Length; i++)
            {
                while (i >= businessEnd)
                {
                    index++;
                    businessStart = businessEnd;
                    // Moves to the next row once i passes the end of the previous business, past
                    // any rows with no bonuses; businessStart becomes the start of the new one.
                    businessEnd += unlockedList[index, 1];
                }


                // Tiles before the business's unlocked count get frames[1], and the rest get
                // frames[0]. For rows (2,3), (0,0), (1,2): tiles 0 and 1 unlock and tile 2 locks.
                // At tile 3 the loop skips the empty row, giving start 3 and end 5, so tile 3
                // unlocks and tile 4 locks.
                if(i - businessStart < unlockedList[index, 0])
                {
                    handlers[i].SetFrame(false, frames[1]);
                }
                else
                {
                    handlers[i].SetFrame(true, frames[0]);
                }
            }
        }
    }
}
