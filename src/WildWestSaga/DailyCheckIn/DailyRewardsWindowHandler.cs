/*
 * Runs the daily login reward window. Awake fills one frame per day with icons, borders, level
 * badges and streak stars. ShowWindow then dims days from today on, highlights today's frame while
 * uncollected, and writes the reward and streak texts. The collect button calls RequestReward,
 * which only raises CollectEvent with today's reward and marks it pending. Outside code then calls
 * CollectReward to finish, or EnableCollectButton to allow another request. CollectReward
 * recomputes the day from the login count, refreshes the streak texts, plays the day's transition
 * and saves the game. The countdown to UTC midnight refreshes every frame.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.DailyCheckIn
{
    public class DailyRewardsWindowHandler : MonoBehaviour
    {
        [SerializeField]
        private GameObjectWindowHandler windowHandler;
        [SerializeField]
        private DailyRewardFrameHandler[] frames;
        /// <summary>
        /// Non-card sprites in triples per reward type: icon, disabled layer, background.
        /// </summary>
        [SerializeField]
        private SpritesArray icons;
        /// <summary>
        /// Card sprites in triples, one triple per CardSpriteIndex.
        /// </summary>
        [SerializeField]
        private SpritesArray iconsCards;
        [SerializeField]
        private SpritesArray borderSprites;
        /// <summary>
        /// Level badges: index n - 1 for the nth frame of a type, and index 8 for each type's last
        /// frame.
        /// </summary>
        [SerializeField]
        private SpritesArray patentLevelSprites;
        [SerializeField]
        private SpritesArray dailyStreakSprites;

        [SerializeField]
        private DailyCheckInRewardList dailyRewards;
        [SerializeField]
        private DailyRewardsDailyStreakList dailyStreak;

        /// <summary>
        /// Zero-based index of today's reward and frame.
        /// </summary>
        private int currentDay;
        private int currentStreak;
        private bool isCollected;
        /// <summary>
        /// Set when CollectEvent is raised and cleared by CollectReward or EnableCollectButton; it
        /// blocks repeat requests in between.
        /// </summary>
        private bool pendingCollect;

        public delegate void Action();
        public event Action ClosedWindowEvent;
        public delegate void ActionReward(DailyCheckInReward reward);
        public event ActionReward CollectEvent;

        [SerializeField]
        public Image earnedRewardIcon;
        [SerializeField]
        public Text continuousLoginDays;
        [SerializeField]
        public Text rewardText;
        [SerializeField]
        public Text rewardLevel;
        [SerializeField]
        private Button collectBtn;
        [SerializeField]
        private Image collectBtnGlow;
        private Animator collectBtnAnim;
        [SerializeField]
        private Text collectTimerLbl;
        [SerializeField]
        private Text collectTimer;
        [SerializeField]
        public Image streakIcon;
        [SerializeField]
        private Text streakProfitsText;
        [SerializeField]
        private Text streakProfitsInfoText;
        [SerializeField]
        private Text extraFreeGoldText;

        /// <summary>
        /// Index of the highlighted frame; it starts at 0, so the first switch clears frame 0.
        /// </summary>
        public int selectedDay;

        public Sprite PianoSpriteFull;
        private void Awake()
        {
            // One slot per RewardType value.
            int[] prevTypesCount = new int[5];
            // Last frame index seen for each type; after the loop, that frame gets the final
            // badge.
            int[] prevTypesFramesIndex = new int[5];

            // Iterates over frames, so Rewards needs at least as many entries as there are frames.
            for (int i = 0; i < frames.Length; i++)
            {
                int rewardType = (int)dailyRewards.Rewards[i].Reward;
                prevTypesCount[rewardType] += 1;
                prevTypesFramesIndex[rewardType] = i;

                int spriteRewardIndex = dailyRewards.Rewards[i].CardSpriteIndex;
                Sprite icon = GetSpriteByRewardIndex(rewardType, 0, spriteRewardIndex);
                Sprite disabledLayerIcon = GetSpriteByRewardIndex(rewardType, 1, spriteRewardIndex);
                Sprite backgroundSprite = GetSpriteByRewardIndex(rewardType, 2, spriteRewardIndex);
                Sprite borderIcon = GetBorderByReward(dailyRewards.Rewards[i]);
                // The badge depends on how many frames of this type came so far; the third Gold
                // frame gets Sprites[2].
                Sprite patentLevel = patentLevelSprites.Sprites[prevTypesCount[rewardType] - 1];
                frames[i].UpdateDayRewardSprite(i + 1, dailyRewards.Rewards[i], icon, disabledLayerIcon, backgroundSprite, borderIcon, patentLevel);

                // Stored as the 1-based count, such as 3 for that third Gold frame, for the LEVEL
                // text.
                frames[i].patentLevel = prevTypesCount[rewardType];

                // Checks tiers 2 down to 0 and stars the frame whose day number equals a tier's
                // DayEarned; Streaks needs at least three entries.
                for (int j = 2; j >= 0; j--)
                {
                    if (i + 1 == dailyStreak.Streaks[j].DayEarned)
                    {
                        frames[i].SetStarEnabled(true);	// enable highlight streak
                        break;
                    }
                }

                frames[i].ChangeHighlight(false);
            }

            for (int i = 0; i < prevTypesFramesIndex.Length; i++)
            {
                // Gives each type's last frame the badge at index 8, replacing the one set in the
                // loop.
                frames[prevTypesFramesIndex[i]].UpdatePatentLevelImg(patentLevelSprites.Sprites[8]);
            }

            // Reads the free gold amount once, so later changes are not shown.
            extraFreeGoldText.text = "+" + GameManager.Instance.dailyLoginFreeGold.ToString();
        }

        private void Update()
        {
            updateCollectTime();
        }

        private void OnEnable()
        {
            // Rechecks reachability on every enable, so the button matches the current connection.
            checkConnectivity();
        }

        private void OnDisable()
        {
            // Raised whenever the window's object is disabled, not only by a close button.
            if (ClosedWindowEvent != null)
            {
                ClosedWindowEvent();
            }
        }

        /// <summary>
        /// Returns whether any network is reachable, and makes collect usable only when it is and
        /// today's reward is uncollected.
        /// </summary>
        private bool checkConnectivity()
        {
            bool hasInternet = Application.internetReachability != NetworkReachability.NotReachable;

            if (hasInternet)
            {
                SetCollectInteractable(!isCollected);
            }
            else
            {
                SetCollectInteractable(false);
            }

            return hasInternet;
        }

        private void SetCollectInteractable(bool interactable)
        {
            collectBtn.interactable = interactable;
            collectBtnGlow.enabled = interactable;
            // The label shows whether the timer is a deadline to collect or a wait for the next
            // reward.
            if(interactable)
                collectTimerLbl.text = "Collect within ";
            else
                collectTimerLbl.text = "Next reward in";
        }

        /// <summary>
        /// Shows the time left until the end of the current
        /// day (UTC), when the daily log in rewards reset.
        /// </summary>
        private void updateCollectTime()
        {
            TimeSpan timeSinceThisDayUTC = System.DateTime.UtcNow.TimeOfDay;
            TimeSpan timeInOneDay = TimeSpan.FromDays(1);
            // At 21:15:30 UTC this leaves 02:44:30. At exactly midnight it is a full day, which
            // prints 00:00:00 because Days is not shown.
            TimeSpan remainderTime = timeInOneDay - timeSinceThisDayUTC;

            collectTimer.text = string.Format("{0:00}:{1:00}:{2:00}", remainderTime.Hours, remainderTime.Minutes, remainderTime.Seconds);
        }

        public int GetRewardsMaxDays()
        {
            return dailyRewards.Rewards.Length;
        }

        /// <summary>
        /// newCurrentDay is a zero-based frame index below frames.Length; consecutiveDaysFull
        /// drives the streak tier and the login-days label.
        /// </summary>
        public void ShowWindow(int newCurrentDay, InfiniteNumber amount, bool newIsCollected, int consecutiveDaysFull)
        {
            isCollected = newIsCollected;
            windowHandler.Show();
            checkConnectivity();

            currentDay = newCurrentDay;
            // -1 means no tier has been reached.
            currentStreak = FindStreakBonusIndex(consecutiveDaysFull);
            // Runs only if a next tier exists. The gain is the next multiplier minus the current
            // one, or minus 1.0 with no tier, in percent; tiers 1.5 and 2.0 at tier 0 give 50.
            if (currentStreak < dailyStreak.Streaks.Length - 1)
            {
                string profitsMultiplierDifference = currentStreak != -1 ? ((dailyStreak.Streaks[currentStreak + 1].ProfitsMultiplier
                    - dailyStreak.Streaks[currentStreak].ProfitsMultiplier) * 100).ToString() :
                    ((dailyStreak.Streaks[currentStreak + 1].ProfitsMultiplier - 1.0f) * 100).ToString();
                // Counts from currentDay + 1, before any tier and after one.
                string streakDifference = (dailyStreak.Streaks[currentStreak + 1].DayEarned -
                    (currentDay + 1)).ToString();

                // With currentStreak 0, a next tier at day 7 and currentDay 2, this reads "4 days
                // left for level 2".
                streakProfitsInfoText.text = streakDifference + " days left for level "
                    + (currentStreak + 2).ToString() + " (+" +
                    profitsMultiplierDifference + "%)";
            }
            else
            {
                streakProfitsInfoText.text = "maximum streak level reached";
            }

            // The sprite index is the tier plus one, so slot 0 is the no-tier icon.
            streakIcon.sprite = dailyStreakSprites.Sprites[currentStreak + 1];
            streakProfitsText.text = "+";
            if (currentStreak >= 0)
            {
                // The current bonus as a percent; multiplier 1.5 shows "+50".
                streakProfitsText.text += (dailyStreak.Streaks[currentStreak].ProfitsMultiplier * 100 - 100);
            }
            else
            {
                streakProfitsText.text += "0";
            }
            streakProfitsText.text += "%";

            // Frames before today are undimmed and today onward are dimmed; currentDay 3 leaves
            // frames 0 to 2 clear.
            for (int i = 0; i < currentDay; i++)
            {
                frames[i].SetDisabled(false);
                DailyCheckInReward dayReward = dailyRewards.Rewards[i];
                int rewardTypeIndex = (int)dayReward.Reward;
                int cardSpriteIndex = dayReward.CardSpriteIndex;

                GetSpriteByRewardIndex(rewardTypeIndex, 0, cardSpriteIndex);
            }

            for (int i = currentDay; i < frames.Length; i++)
            {
                frames[i].SetDisabled(true);
                DailyCheckInReward dayReward = dailyRewards.Rewards[i];
                int rewardTypeIndex = (int)dayReward.Reward;
                int cardSpriteIndex = dayReward.CardSpriteIndex;

                GetSpriteByRewardIndex(rewardTypeIndex, 0, cardSpriteIndex);
            }

            // Today's frame is highlighted only while its reward is uncollected.
            if (!isCollected)
            {
                SwitchHighlightedFrame(currentDay);
            }

            DailyCheckInReward reward = dailyRewards.Rewards[currentDay];
            int rewardIndex = (int)reward.Reward;
            // Piano rewards show the full piano sprite instead of the frame icon.
            earnedRewardIcon.sprite = (reward.Reward == RewardType.Piano)
                ? PianoSpriteFull : GetSpriteByRewardIndex(rewardIndex, 0, reward.CardSpriteIndex);

            string rewardLevelVal = string.Empty;

            switch (reward.Reward)
            {
                case RewardType.Cash:
                    rewardText.text = reward.Amount + " Hour Profit Boost is yours!";
                    rewardLevelVal = "CASH";
                    break;

                case RewardType.Gold:
                    rewardText.text = reward.Amount + " Gold Coins are yours!";
                    rewardLevelVal = "GOLD";
                    break;

                case RewardType.Dancer:
                    rewardText.text = reward.Amount + " Hour Profit Boost is yours!";
                    rewardLevelVal = "DANCER";
                    break;
                case RewardType.Piano:
                    rewardText.text = reward.Amount + " Hour Piano Boost is yours!";
                    rewardLevelVal = "PIANO";
                    break;

                case RewardType.Cards:
                    // Labels follow the CardAmounts order given in the reward tooltip: Master,
                    // Plain, Special, Unique.
                    string[] cardTypeStrings = { "Master", "Plain", "Special", "Unique" };
                    List<string> texts = new List<string>();
                    rewardText.text = string.Empty;
                    rewardLevelVal = "PATENT";
                    for (int j = 0; j < 4; j++)
                    {
                        if (reward.CardAmounts[j] > 0)
                        {
                            texts.Add(cardTypeStrings[j] + " x" + reward.CardAmounts[j]);
                        }
                    }
                    for (int j = 0; j < texts.Count; j++)
                    {
                        rewardText.text += texts[j];
                        if (j != texts.Count - 1)
                        {
                            rewardText.text += "\n";
                        }
                    }
                    break;


                default:
                    Debug.LogError("Uknown reward type " + reward.Reward);
                    break;
            }

            // The level number is the count stored on today's frame in Awake.
            rewardLevel.text = rewardLevelVal + " LEVEL " + frames[currentDay].patentLevel;

            SetCollectInteractable(!isCollected);

            continuousLoginDays.text = "Continuous Login Days : " + consecutiveDaysFull;
        }

        public DailyCheckInReward GetReward(int day)
        {
            return dailyRewards.Rewards[day];
        }

        /// <summary>
        /// Only raises CollectEvent; the grant comes back through CollectReward. When unreachable,
        /// it shows the no-internet pop-up instead.
        /// </summary>
        public void RequestReward()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (!pendingCollect && !isCollected && checkConnectivity())
                {
                    // Set before raising the event so a second tap during the request is ignored.
                    pendingCollect = true;

                    if (CollectEvent != null)
                    {
                        CollectEvent(dailyRewards.Rewards[currentDay]);
                    }
                }
            }
            else
            {
                GameManager.Instance.netReqs.RequestsPlayer.showNoInternetPopUp();
            }
        }

        /// <summary>
        /// Takes the updated consecutive login count; count 8 with 30 rewards gives day index 7,
        /// and count 31 wraps to 0.
        /// </summary>
        public void CollectReward(int consecutiveDaysFull)
        {
            pendingCollect = false;
            isCollected = true;

            int newDay = (consecutiveDaysFull - 1) % GetRewardsMaxDays();
            // Frames before the new index are undimmed and the rest dimmed; changeDayicon undims
            // the new index 0.2 seconds later.
            for (int i = 0; i < newDay; i++)
            {
                frames[i].SetDisabled(false);
            }

            for (int i = newDay; i < frames.Length; i++)
            {
                frames[i].SetDisabled(true);
            }

            // Removes the highlight now that the reward is taken.
            frames[selectedDay].ChangeHighlight(false);

            currentDay = newDay;
            currentStreak = FindStreakBonusIndex(consecutiveDaysFull);
            if (currentStreak < dailyStreak.Streaks.Length - 1)
            {
                string profitsMultiplierDifference = currentStreak != -1 ? ((dailyStreak.Streaks[currentStreak + 1].ProfitsMultiplier
                    - dailyStreak.Streaks[currentStreak].ProfitsMultiplier) * 100).ToString() :
                    ((dailyStreak.Streaks[currentStreak + 1].ProfitsMultiplier - 1.0f) * 100).ToString();
                // Days still to collect after the day just collected.
                string streakDifference = (dailyStreak.Streaks[currentStreak + 1].DayEarned -
                    (currentDay+1)).ToString();

                streakProfitsInfoText.text = streakDifference + " days left for level "
                    + (currentStreak + 2).ToString() + " (+" +
                    profitsMultiplierDifference + "%)";
            }
            else
            {
                streakProfitsInfoText.text = "maximum streak level reached";
            }

            streakIcon.sprite = dailyStreakSprites.Sprites[currentStreak + 1];
            streakProfitsText.text = "+";
            if (currentStreak >= 0)
            {
                streakProfitsText.text += (dailyStreak.Streaks[currentStreak].ProfitsMultiplier * 100 - 100);
            }
            else
            {
                streakProfitsText.text += "0";
            }
            streakProfitsText.text += "%";

            SetCollectInteractable(!isCollected);
            // Plays the collected frame's transition, then lifts its dimming after 0.2 seconds.
            frames[currentDay].PlayTransition();
            // Invoke finds the method by its name string, so renaming changeDayicon breaks this
            // call without a compile error.
            Invoke("changeDayicon", 0.2f);
            continuousLoginDays.text = "Continuous Login Days : " + consecutiveDaysFull;
            // Saves after the window state is updated.
            GameManager.Instance.saveCurrentState();
        }

        public void EnableCollectButton()
        {
            // Clears the pending flag so RequestReward can raise CollectEvent again.
            pendingCollect = false;
        }

        private void changeDayicon()
        {
            frames[currentDay].SetDisabled(false);
        }

        #region Utilities
        /// <summary>
        /// Type value 0 looks up card sprites by CardSpriteIndex; other types look up icons by type
        /// - 1. Offset 0, 1 or 2 picks icon, disabled layer or background. Type 2 with offset 1
        /// gives icons index 4; card index 1 with offset 2 gives iconsCards index 5.
        /// </summary>
        public Sprite GetSpriteByRewardIndex(int rewardIndex, int offset, int cardRewardIndex)
        {
            int index = (rewardIndex - 1) * 3 + offset;
            int cardIndex = cardRewardIndex * 3 + offset;
            return rewardIndex == 0 ? iconsCards.Sprites[cardIndex] : icons.Sprites[index];
        }

        public Sprite GetBorderByReward(DailyCheckInReward reward)
        {
            // Index 1 for special rewards, 0 otherwise.
            return reward.IsSpecial ? borderSprites.Sprites[1] : borderSprites.Sprites[0];
        }
        #endregion

        /// <summary>
        /// Returns the highest of the first three tiers whose DayEarned the count has reached, or
        /// -1; tiers 7, 14 and 28 with day 15 give 1.
        /// </summary>
        public int FindStreakBonusIndex(int day)
        {
            for (int i = 2; i >= 0; i--)
            {
                if (day >= dailyStreak.Streaks[i].DayEarned)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SwitchHighlightedFrame(int day)
        {
            // Unhighlights the previous frame first, so only one frame stays highlighted.
            frames[selectedDay].ChangeHighlight(false);
            selectedDay = day;
            frames[selectedDay].ChangeHighlight(true);
        }

        public float GetStreakBonusValue()
        {
            int streakIndex = FindStreakBonusIndex(GameManager.Instance.progressData.dailyRewardsDays);
            // Uses the saved login day count and gives 1 when no tier is reached.
            return streakIndex >= 0 ? dailyStreak.Streaks[streakIndex].ProfitsMultiplier : 1f;
        }
    }
}
