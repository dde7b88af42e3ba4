using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    public class CollectorLevelBonusBeltHandler : MonoBehaviour
    {
        public CollectBonusBullet[] bullets;
        public Text counterTxt;
        public Animator explosionAnimator;
        public int previousLvlBonus;

        /// <summary>
        /// Updates the belt UI to show the business level bonuses to unlock. It changes the bullet counter and animation if there are new bonuses unlocked
        /// </summary>
        /// <param name="playBulletAnimation"><c>true</c> plays the animation if there has been new unlocked bonuses</param>
        public void updateBeltUI(bool playBulletAnimation)
        {
            // Assumes levels and bullets have the same length; extra levels would index past the
            // bullets array.
            BusinessesManager manager = GameManager.Instance.colMan;
            BusinessLevelBonusInfo bonusInfo = manager.GetAllBusinessLevelBonusInfo();
            int[] levels = manager.GetBusinessesTotalLevels();
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i] >= bonusInfo.nextLvl)
                {
                    // The animation only plays for bullets that have just become visible, never
                    // for ones already shown.
                    if (playBulletAnimation && !bullets[i].bulletImg.enabled)
                    {
                        bullets[i].anim.Rebind();
                        bullets[i].anim.enabled = true;
                    }
                    bullets[i].bulletImg.enabled = true;
                }
                else
                {
                    bullets[i].bulletImg.enabled = false;
                    bullets[i].anim.Rebind();
                    bullets[i].anim.enabled = false;
                }
                // This does not depend on i; it writes the same text on every pass: the businesses
                // at the next bonus level out of all of them.
                counterTxt.text = bonusInfo.curLvl.ToString() + "/" + levels.Length;
            }
            // The explosion plays only when the next bonus threshold has increased since the
            // previous update.
            if(previousLvlBonus < bonusInfo.nextLvl && playBulletAnimation)
            {
                explosionAnimator.enabled = true;
                explosionAnimator.Rebind();
            }
            // Stored even when animations are off, so a silent refresh does not trigger the
            // explosion later.
            previousLvlBonus = bonusInfo.nextLvl;
        }
    }
}
