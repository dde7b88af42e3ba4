/*
 * Plays a timed level-up sequence for one business. PlayAnimation sets the business icon and bonus
 * label, activates the object, and schedules three ricochet triggers at 0.4, 0.8 and 1.2 seconds
 * plus the can step at 0.8 seconds. The can step schedules a metal-hit sound 0.8 seconds later and
 * sets isPlaying. Update then waits for the can animator's first layer to finish its state and
 * deactivates the object. While a sequence is pending or playing, further calls only replace the
 * icon and label.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Audio;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Handles the animation that happens when a business level up bonus is unlocked.
    /// </summary>
    public class BusinessLevelUpAnimHandler : MonoBehaviour
    {
        private static readonly int ANIM_PLAY_PARAM = Animator.StringToHash("play");

        [SerializeField]
        private Animator ricochetRight;
        [SerializeField]
        private Animator ricochetBottom;
        [SerializeField]
        private Animator ricochetLeft;
        [SerializeField]
        private Animator canAnimation;
        [Tooltip("Reference to the image to show the business sprite")]
        [SerializeField]
        private Image businessIcon;
        [Tooltip("Array of icons of businesses to show for each business")]
        [SerializeField]
        private SpritesArray businessIcons;
        [Tooltip("Text that the earned bonus will be written")]
        [SerializeField]
        private Text bonusText;
        [SerializeField]
        private RandomAudio[] ricochets;
        [SerializeField]
        private AudioSource canAudio;
        public const int MASS_COLLECTOR_INDEX = 20;
        private int currentBusinessIndex;
        private bool isPlaying = false;

        private void Update()
        {
            if (isPlaying)
            {
                // normalizedTime passes 1 once the current can state has played through once, so
                // hiding waits for the full can animation.
                if (canAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    isPlaying = false;
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Plays the animation that is based on the businessId and a label for the bonus.
        /// </summary>
        /// <param name="businessSlot">Business slot</param>
        /// <param name="newLabel">New label.</param>
        public void PlayAnimation(int businessSlot, string newLabel)
        {
            // Slot 20 is used directly as the sprite index. Any other slot is mapped through
            // GameProgressStatics.ActiveBusinessIds, so slot 3 shows the sprite at index
            // ActiveBusinessIds[3].
            if (businessSlot == MASS_COLLECTOR_INDEX)
            {
                currentBusinessIndex = businessSlot;
            }
            else
            {
                currentBusinessIndex = (int)GameProgressStatics.ActiveBusinessIds[businessSlot];
            }
            businessIcon.sprite = businessIcons.Sprites[currentBusinessIndex];
            bonusText.text = newLabel;
            // isPlaying only turns true once playBulletCan runs 0.8 s later, so a call inside that
            // window finds playBulletCan still pending and schedules nothing more.
            if (!isPlaying && !IsInvoking("playBulletCan"))
            {
                gameObject.SetActive(true);
                Invoke("playBulletCan", 0.8f);
                Invoke("playRicochetRight", 0.4f);
                Invoke("playRicochetBottom", 0.8f);
                Invoke("playRicochetLeft", 1.2f);
            }
        }

        private void playRicochetRight()
        {
            // ricochets needs at least three entries: indices 0, 1 and 2 pair with the right,
            // bottom and left animators.
            ricochets[0].PlayRandomAudioClip();
            ricochetRight.SetTrigger(ANIM_PLAY_PARAM);
        }
        private void playRicochetBottom()
        {
            ricochets[1].PlayRandomAudioClip();
            ricochetBottom.SetTrigger(ANIM_PLAY_PARAM);
        }
        private void playRicochetLeft()
        {
            ricochets[2].PlayRandomAudioClip();
            ricochetLeft.SetTrigger(ANIM_PLAY_PARAM);
        }

        private void playBulletCan()
        {
            // The metal hit lands 1.6 s after PlayAnimation: 0.8 s to reach this method plus 0.8 s
            // more.
            Invoke("PlayMetalHit", 0.8f);
            canAnimation.SetTrigger(ANIM_PLAY_PARAM);
            isPlaying = true;
        }

        public void PlayMetalHit()
        {
            canAudio.Play();
        }
    }
}
