/*
 * Drives one day frame of the daily reward window. It stores the frame's day number and reward,
 * fills its images with sprites chosen by the window handler, and toggles a dimming layer, a
 * streak star, a highlight animator and a transition animator. UpdateDayRewardSprite is the setup
 * entry point: it replaces each image's sprite and then writes the day label. ChangeGiftIcon reads
 * the stored reward and writes its icon, description and level into the shared rewards window
 * found through GameManager. For that reason it needs UpdateDayRewardSprite and patentLevel set
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.DailyCheckIn
{
    public class DailyRewardFrameHandler : MonoBehaviour
    {
        /// <summary>
        /// Groups the inspector-assigned UI pieces that this frame writes to.
        /// </summary>
        [Serializable]
        public struct ComponentReferences
        {
            public Text DayText;
            public Image IconImg;
            public Image BackgroundImg;
            public Image BorderImg;
            public Image DisabledLayerImage;
            public Image patentLevelImg;
            public Image starImg;
            public Animator TransitionAnim;
            public Image FrameImg;
            [Tooltip("Highlight animator to show for the current day's reward.")]
            public Animator HighlightAnim;
        }

        [SerializeField]
        public bool disabled;

        private int day;
        /// <summary>
        /// Count of frames so far with this reward type, set by the window handler, and shown after
        /// LEVEL.
        /// </summary>
        public int patentLevel;
        private DailyCheckInReward reward;
        [SerializeField]
        private ComponentReferences compRefs;

        public void UpdateDayRewardSprite(int newDay, DailyCheckInReward newReward, 
            Sprite newIcon, Sprite newDisabledLayerSprite, Sprite newBackgroundSprite, Sprite newBorderImg, Sprite newPatentLevelImg)
        {
            day = newDay;
            reward = newReward;

            UpdateIcon(newIcon);
            UpdateDisabledLayerImage(newDisabledLayerSprite);
            UpdateBackgroundImg(newBackgroundSprite);
            UpdateBorderImg(newBorderImg);
            UpdatePatentLevelImg(newPatentLevelImg);
            updateUI();
        }


        public void PlayTransition()
        {
            compRefs.TransitionAnim.SetTrigger("transition");
        }

        public void ChangeHighlight(bool show)
        {
            compRefs.HighlightAnim.SetBool("isHighlighted", show);
        }

        private void updateUI()
        {
            compRefs.DayText.text = day.ToString();
        }

        public void UpdateIcon(Sprite newIcon)
        {
            compRefs.IconImg.sprite = newIcon;
            // Each sprite change resizes the image to the sprite's own pixel size.
            compRefs.IconImg.SetNativeSize();
        }

        public void UpdateDisabledLayerImage(Sprite newIcon)
        {
            compRefs.DisabledLayerImage.sprite = newIcon;
            compRefs.DisabledLayerImage.SetNativeSize();
        }

        public void UpdateBackgroundImg(Sprite newIcon)
        {
            compRefs.BackgroundImg.sprite = newIcon;
            compRefs.BackgroundImg.SetNativeSize();
        }

        public void UpdateBorderImg(Sprite newIcon)
        {
            compRefs.BorderImg.sprite = newIcon;
            compRefs.BorderImg.SetNativeSize();
        }

        public void UpdatePatentLevelImg(Sprite newIcon)
        {
            compRefs.patentLevelImg.sprite = newIcon;
            compRefs.patentLevelImg.SetNativeSize();
            // Shrinks the native size to 80%, so a 100×50 sprite ends at 80×40.
            compRefs.patentLevelImg.rectTransform.sizeDelta = new Vector2(compRefs.patentLevelImg.rectTransform.sizeDelta.x * 0.8f, compRefs.patentLevelImg.rectTransform.sizeDelta.y * 0.8f);
        }

        public void SetDisabled(bool status)
        {
            disabled = status;
            ApplyAvailabilityStatus();
        }

        public void ApplyAvailabilityStatus()
        {
            // The dimming layer shows exactly while the frame is disabled.
            if (disabled)
            {
                compRefs.DisabledLayerImage.enabled = true;
            }
            else
            {
                compRefs.DisabledLayerImage.enabled = false;
            }
        }

        public void ChangeGiftIcon()
        {
            DailyRewardsWindowHandler rewardsWindow = GameManager.Instance.dailyRewardsWindowHandler;
            InfiniteNumber amount = new InfiniteNumber(reward.Amount);	// get money amount

            // Starts from this frame's icon; the Piano case swaps in the full piano sprite.
            rewardsWindow.earnedRewardIcon.sprite = compRefs.IconImg.sprite;
            string rewardLevelVal = string.Empty;

            switch (reward.Reward)
            {
                case RewardType.Cash:
                    rewardsWindow.rewardText.text = reward.Amount + " Hour Profit Boost is yours!";
                    rewardLevelVal = "CASH";
                    break;

                case RewardType.Gold:
                    rewardsWindow.rewardText.text = reward.Amount + " Gold Coins are yours!";
                    rewardLevelVal = "GOLD";
                    break;

                case RewardType.Dancer:
                    rewardsWindow.rewardText.text = reward.Amount + " Hour Profit Boost is yours!";
                    rewardLevelVal = "DANCER";
                    break;
                case RewardType.Piano:
                    rewardsWindow.rewardText.text = reward.Amount + " Hour Piano Boost is yours!";
                    rewardsWindow.earnedRewardIcon.sprite = GameManager.Instance.dailyRewardsWindowHandler.PianoSpriteFull;
                    rewardLevelVal = "PIANO";
                    break;

                case RewardType.Cards:
                    string[] cardTypeStrings = { "Plain", "Special", "Unique", "Master" };
                    List<string> texts = new List<string>();
                    // Reads the counts by casting each quality to its index, in the same Plain,
                    // Special, Unique, Master order as cardTypeStrings.
                    int[] cardAmounts = new int[4] { reward.CardAmounts[(int)CardQualityType.Plain],
                            reward.CardAmounts[(int)CardQualityType.Special],
                            reward.CardAmounts[(int)CardQualityType.Unique],
                            reward.CardAmounts[(int)CardQualityType.Master]
                    };

                    rewardsWindow.rewardText.text = string.Empty;
                    rewardLevelVal = "PATENT";
                    for (int i = 0; i < 4; i++)
                    {
                        // Qualities with zero cards are left out; Plain 2 and Unique 1 give "Plain
                        // x2" and "Unique x1" on two lines.
                        if (cardAmounts[i] > 0)
                        {
                            texts.Add(cardTypeStrings[i] + " x" + cardAmounts[i]);
                        }
                    }

                    for (int i = 0; i < texts.Count; i++)
                    {
                        rewardsWindow.rewardText.text += texts[i];
                        // A newline goes only between entries, so there is no trailing break.
                        if (i != texts.Count - 1)
                        {
                            rewardsWindow.rewardText.text += "\n";
                        }
                    }
                    break;


                // An unknown type logs an error, leaves rewardText unchanged and gives an empty
                // level prefix.
                default:
                    Debug.LogError("Uknown reward type " + reward.Reward);
                    break;
            }

            // A Gold reward with patentLevel 2 shows "GOLD LEVEL 2".
            rewardsWindow.rewardLevel.text = rewardLevelVal + " LEVEL " + patentLevel;
        }

        public void SetStarEnabled(bool enabled)
        {
            compRefs.starImg.enabled = enabled;
        }
    }
}
