/*
 * Shows one collector level bonus tile, an icon with its level number, plus a frame whose lock or
 * tick mark follows the locked state.
 */
using UnityEngine;
using UnityEngine.UI;

using WildWestSaga.Businesses;

namespace WildWestSaga.Unlockables
{
    public class GalleryCollectorLevelBonusHandler : MonoBehaviour
    {
        [SerializeField]
        private Image frame, icon, lockImg, tickImg;
        [SerializeField]
        private Text levelText;

        /// <summary>
        /// Starts locked, so a first SetFrame(true, ...) changes nothing and the prefab keeps its
        /// own frame and marks.
        /// </summary>
        private bool locked = true;

        public void ChangeLevelBonus(Sprite newSprite, int newLevel)
        {
            icon.sprite = newSprite;
            levelText.text = newLevel.ToString();
        }

        public void SetFrame(bool newLocked, Sprite newSprite)
        {
            if(locked != newLocked)
            {
                locked = newLocked;
                frame.sprite = newSprite;
                lockImg.gameObject.SetActive(locked);
                tickImg.gameObject.SetActive(!locked);
            }
        }
    }
}
