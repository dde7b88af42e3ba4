/*
 * Runs one business slot of an idle game: it keeps the purchased and free level counts, the price
 * of the next purchase, the profit per cycle and a collection deadline held as UtcNow ticks, and
 * mirrors all of these on its UI. The owner must call SetAreaValues before Initialise, because
 * SetAreaValues creates currentValues. After that it drives the handler through ManualUpdate and
 * ManualLateUpdate instead of Unity's Update. ManualUpdate pays finished cycles through
 * CollectedEvent, while ManualLateUpdate recomputes cost, profit and cycle time once a change has
 * raised the updateCostProfit flag. Purchases go through UpgradeClicked, which asks
 * CheckEnoughToSpendEvent for approval, and checkLevelChanged then applies the level bonuses in
 * list order. The static multipliers and the active level-up set are shared by every instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Audio;
using WildWestSaga.Cards;
using CodeStage.AntiCheat.ObscuredTypes;
using Achievements;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Instances compare by the cost of their next purchase, so a list of handlers sorts from
    /// cheapest to dearest.
    /// </summary>
    public class BusinessHandler : MonoBehaviour, IComparable<BusinessHandler>
    {
        #region Delegates
        public delegate void LevelsAction(BusinessHandler self);
        public delegate void AmountAction(BusinessHandler self, ObscuredDouble amount);
        public delegate void LevelUpAction(BusinessHandler self, int count, ObscuredDouble amount);
        public delegate void LevelBonusAction(int collectorIndex, CollectorLevelBonus lvlBonus);
        /// <summary>
        /// UpgradeClicked grants levels only when this returns true for the current cost.
        /// </summary>
        public delegate bool ActionPermitMoney(ObscuredDouble amount);
        public delegate void ActionInteger(int index);
        #endregion

        #region Structs 
        
        /// <summary>
        /// Serialized so the inspector can fill in the scene references; the handler never creates
        /// any of these objects itself.
        /// </summary>
        [Serializable]
        private struct ComponentsReferences
        {
            //references for gamobjects
            //on collector unlocked
            public GameObject CollectorGO;
            //on collector locked
            public GameObject CollectorLockedGO;
            /// <summary>
            /// Played while the business is unlocked but idle, and stopped while it is working (see
            /// IsWorking and setUnlock).
            /// </summary>
            public ClickyHandler ClickyGOHandler;
            public SliderHandler SliderHandler;
            //collector lock information
            public Text LockedName;
            public Text LockedPrice;
            //collector ready to unlock
            public GameObject CollectorReadyToUnlockGO;
            public Text ToUnlockName;
            public Text ToUnlockPrice;
            //level up text descriptions
            public Button LevelUpBtn;
            public GameObject LevelUpBtnGlow;
            public GameObject LevelUpBtnUpperGlow;
            public Text LevelsSetText;
            public Text LevelsCostText;
            public Text CostSuffixText;
            //sliders states and values
            public Text TimeText;
            /// <summary>
            /// The fill runs from 0 at the start of a cycle to 1 at its deadline; see
            /// updateSliderToCollect.
            /// </summary>
            public Slider SliderToCollect;
            /// <summary>
            /// Always trails the main slider by 0.03, capped at 1, so for example a fill of 0.6
            /// gives a shadow of 0.63.
            /// </summary>
            public Slider SliderToCollectShadow;
            public Text LevelsCountText;
            public Text ProfitText;
            [Tooltip("To show or hide the seperator of profit per cycle and profit per sec.")]
            public GameObject ProfitTextSeperator;
            public Text ProfitTextPerSec;

            [Tooltip("Reference to slider which shows the progress to level up collect speed.")]
            public Slider LevelSlider;
            [Tooltip("Reference to the animator of the bullet animation")]
            public Animator BulletAnim;
            [Tooltip("Reference to the animator of strips.")]
            public Animator StripesAnimator; 
            [Tooltip("Reference to the gameobject containing the strips to show/hide it.")]
            public GameObject Stripes; 
            [Tooltip("Reference to the time frame game object.")]
            public GameObject TimeFrame;
            [Tooltip("Reference to the parent of the icon.")]
            public Transform IconBg;
        }

        #endregion

        #region Conditional 

        //To print upgrade clicked logs.
        public static bool printUpgradeClicked = false;

        #endregion
     
        #region Events
        /// <summary>
        /// Raised by LevelsClicked with this handler.
        /// </summary>
        public event LevelsAction ShowLevelsEvent;
        /// <summary>
        /// Carries the profit per cycle multiplied by the number of cycles collected in one check.
        /// </summary>
        public event AmountAction CollectedEvent;
        /// <summary>
        /// Carries TotalLevels and the amount spent, which is 0 when the levels were free.
        /// </summary>
        public event LevelUpAction LevelUpEvent;
        /// <summary>
        /// Raised after the level bonuses are applied, and only for level changes that also raised
        /// LevelUpEvent.
        /// </summary>
        public event System.Action CheckMassBonusesEvent;
        /// <summary>
        /// Must be assigned; otherwise UpgradeClicked only logs an error and buys nothing.
        /// </summary>
        public event ActionPermitMoney CheckEnoughToSpendEvent;
        /// <summary>
        /// Receives businessSlot, not BusinessId.
        /// </summary>
        public event ActionInteger BusinessTappedEvent;
        /// <summary>
        /// Raised for bonuses whose ReferencesBusiness equals this handler's businessSlot.
        /// </summary>
        public event LevelBonusAction LevelBonusEarnedEvent;
        /// <summary>
        /// Raised for reached bonuses that reference a different slot, so the receiver can apply
        /// them to that business.
        /// </summary>
        public event LevelBonusAction OnCrossLevelBonus;
        #endregion

        #region Events invocation animation
        /// <summary>
        /// Played once for each bullet animation, which means once for each level bonus crossed in
        /// one purchase.
        /// </summary>
        [Tooltip("Reference to the shoot audio when the bullet animation starts playing.")]
        [SerializeField]
        private RandomAudio shootAudio;
        #endregion
          
        //the occurences which depend on the updating area and the booster
        public CollectorBaseValues baseValues;

        /// <summary>
        /// Purchased plus free levels, for example 25 bought and 10 free give 35; profit, bonuses
        /// and achievements use this sum, while purchase prices grow with LevelCount alone.
        /// </summary>
        public int TotalLevels { get { return LevelCount + levelCountFree; } }
        public int BusinessId { get; private set; } 
        /// <summary>
        /// The clicky notification changes only on a real change of value; code that writes the
        /// isWorking field directly skips it.
        /// </summary>
        public bool IsWorking { get { return isWorking; } set {
                if (isWorking != value)
                {
                    isWorking = value;
                    if (isWorking)
                    {
                        disableClickyNotification();
                    }
                    else
                    {
                        enableClickyNotification();
                    }
                    
                }
            }
        }
        /// <summary>
        /// When true, collectProfit keeps cycles running back to back; when false, each cycle stops
        /// after one payout.
        /// </summary>
        public bool Autopilot { get; private set; }
        public bool Unlocked { get; private set; }
        /// <summary>
        /// Set by AccountantUnlocked or DiscountUnlocked; it controls whether the per-second profit
        /// text and its separator are shown.
        /// </summary>
        public bool ShowProfitPerSec { get; private set; }
        public InfiniteNumber ProfitPerSec { get; private set; }

        /// <summary>
        /// Purchased levels only; it is the exponent start for every cost computation.
        /// </summary>
        public ObscuredInt LevelCount { get; private set; }

        private Animator iconAnimator;

        /// <summary>
        /// Created in SetAreaValues and then reused across areas; it holds the current cost, profit
        /// and cycle time.
        /// </summary>
        private CollectorValues currentValues;

        /// <summary>
        /// Slot index sent with tap and bonus events and matched against ReferencesBusiness;
        /// BusinessId instead picks the card type and the achievement.
        /// </summary>
        private int businessSlot;

        /// <summary>
        /// Multiplies every level cost; Start sets it to 1 and the manager unlocks shrink it.
        /// </summary>
        private ObscuredFloat managerCostReduce;
        /// <summary>
        /// Compounded by UpgradeIncreaseProfitMultiplier and reset to 1 by Initialise and Reset.
        /// </summary>
        private ObscuredDouble profitUpgradeMultiplier;
        /// <summary>
        /// These two factors, together with levelBonusTime, multiply the base cycle time in
        /// CalculateCostAndProfit.
        /// </summary>
        private ObscuredFloat timeMultiplier_Upgrade;
        private ObscuredFloat timeMultiplier_Outlaw;

        /// <summary>
        /// Levels granted by UpgradeFreeUpgrades; they count toward TotalLevels but never raise the
        /// price.
        /// </summary>
        private ObscuredInt levelCountFree;

        [SerializeField]
        private ComponentsReferences componentsRefs;

        /// <summary>
        /// Index of the first bonus in LevelBonusesList that has not been applied yet; the list
        /// must be sorted by ascending Level, because checkLevelChanged stops at the first
        /// unreached entry.
        /// </summary>
        private ObscuredInt levelBonusAcquired;
        /// <summary>
        /// Product of all Time_Reduce bonus multipliers applied so far, starting at 1.
        /// </summary>
        private ObscuredFloat levelBonusTime;
        /// <summary>
        /// Product of all Collect_Increase bonus multipliers applied so far, starting at 1.
        /// </summary>
        private ObscuredDouble levelBonusCollect;
        public CollectorLevelBonuses LevelBonusesList { get; private set; }
        //the values unique for each collector, above ones are same for all. but occurence value is different for each
        /** The status of this collector's working */
        public bool isWorking;
        /** Timestamp for the next collect */
        private double nextCollectTs;
        /** Level up reduce collect time */
        private const int REDUCE_COLLECT_TIME = 1;
        /** The duration to evaluate the slider when it looks full */
        private const float DURATION_TO_SHOW_STRIPES = 0.5f;
        //flag to reset variables and text for collector if event for to calculate is sent 
        private bool updateCostProfit;
        /// <summary>
        /// Time.time deadline for the next idle trigger of the icon.
        /// </summary>
        private float idleAnimTs;
        private const float IDLE_ANIM_DURATION_MIN = 30.0f;
        private const float IDLE_ANIM_DURATION_MAX = 60.0f;
        private static readonly int ICON_IDLE_ANIM_HASH = Animator.StringToHash("idle");
        private static readonly int ICON_EXCITE_ANIM_HASH = Animator.StringToHash("excite"); //for businesses ready to collect
        private static readonly int BULLET_PLAY_ANIM_HASH = Animator.StringToHash("play");
        private TimeSpan nextProfitDuration;
        /// <summary>
        /// Number of levels the next purchase buys: fixed at 1, 10 or 100, or computed per check
        /// for the max and ocd sets.
        /// </summary>
        private int levelsEarnedBySet = 1;
        /// <summary>
        /// Shared by all handlers, so changing the set affects every business at once.
        /// </summary>
        private static LevelUpSetsHandler.LevelUpSet activeLevelUpSet;
        /// <summary>
        /// These static factors feed calculateProfit and getCostForLevel for every business;
        /// setting them does not raise any handler's updateCostProfit flag.
        /// </summary>
        private static ObscuredInt adProfitMultiplier = (ObscuredInt)1;
        private static ObscuredInt profitBoosterMultiplier = (ObscuredInt)1;
        private static ObscuredInt randomBonusMultiplier = (ObscuredInt)1;
        private static ObscuredDouble pioneerEffectiveness = (ObscuredDouble)1;
        private static ObscuredLong areaCostMultiplier = (ObscuredLong)1;

        /// <summary>
        /// Takes a first icon animator from the icon holder; SetAreaValues replaces it with the
        /// animator of the new icon.
        /// </summary>
        private void Awake()
        {
            iconAnimator = componentsRefs.IconBg.GetComponentInChildren<Animator>();
        }
        /// <summary>
        /// The setManagerCostReduce call also raises updateCostProfit, so the first
        /// ManualLateUpdate computes cost and profit.
        /// </summary>
        private void Start()
        {
            componentsRefs.SliderHandler.ChangeEra(0);

            setManagerCostReduce(1.0f);

            updateLevelsText();
            updateProfitsText();
        }
        /// <summary>
        /// Called by the owner each frame, in place of Update.
        /// </summary>
        public void ManualUpdate()
        {
            checkWork();
            checkIdleAnimation();
        }
        /// <summary>
        /// Several changes within one frame only set the flag, so the recomputation runs once here;
        /// CalculateCostAndProfit clears the flag when it finishes.
        /// </summary>
        public void ManualLateUpdate()
        {
            if (updateCostProfit)
            {
                CalculateCostAndProfit();

                //updating uiset, profit text if some booster is active
                GameManager.Instance.makeItRainBoosterManager.UpdateHandlersProfitUI();
            }
        }
        /// <summary>
        /// Cancels a pending restoreLevelSlider call so it cannot run after the object is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            CancelInvoke();
        }

        private void updateLevelsText()
        {
            componentsRefs.LevelsCountText.text = (TotalLevels).ToString();
        }
        /// <summary>
        /// The button shows the amount and suffix separately, while both unlock panels get the
        /// combined "$ amount suffix" string built from the same formatted amount.
        /// </summary>
        private void updateCostText()
        {
            componentsRefs.LevelsSetText.text = "BUY x" + levelsEarnedBySet;
            string costAmountStr = currentValues.Cost.GetAmountCompare(false, 3).ToString("n2");
            componentsRefs.LevelsCostText.text = costAmountStr;
            componentsRefs.CostSuffixText.text = currentValues.Cost.GetSuffix();

            Text lockedPriceText = componentsRefs.LockedPrice;
            string unlockCostTxt = "$ " + costAmountStr + " " + currentValues.Cost.GetSuffix();
            componentsRefs.ToUnlockPrice.text = unlockCostTxt;
            lockedPriceText.text = unlockCostTxt;
        }
        /// <summary>
        /// The separator is toggled only when its state differs, so a frame with no change does not
        /// call SetActive again.
        /// </summary>
        private void updateProfitsText()
        {
            //profits part
            componentsRefs.ProfitText.text = currentValues.Profit.ToStringMinimal("0.##", false, 3);
            if (ShowProfitPerSec)
            {
                if (!componentsRefs.ProfitTextSeperator.activeSelf)
                {
                    componentsRefs.ProfitTextSeperator.SetActive(true);
                }
                componentsRefs.ProfitTextPerSec.text = ProfitPerSec.ToStringMinimal("0.##", false, 3) + "/sec";
            }
            else
            {
                if (componentsRefs.ProfitTextSeperator.activeSelf)
                {
                    componentsRefs.ProfitTextSeperator.SetActive(false);
                }
                componentsRefs.ProfitTextPerSec.text = string.Empty;
            }
        }
        /// <summary>
        /// Fill is one minus the remaining part of the cycle; for example, a 10 s cycle with 4 s
        /// left gives 1 - 0.4 = 0.6.
        /// </summary>
        private void updateSliderToCollect()
        {
            if (Unlocked && isWorking)
            {
                // Cycles of 0.5 s or less keep the bar at its maximum instead of drawing a fill
                // that would restart almost every frame.
                if (currentValues.TimeToCollect > DURATION_TO_SHOW_STRIPES)
                {
                    componentsRefs.SliderToCollect.value = 1 - ((float)(nextCollectTs - DateTime.UtcNow.Ticks) / (long)(double)currentValues.TimeToCollectTicks);
                    componentsRefs.SliderToCollectShadow.value = Mathf.Min(componentsRefs.SliderToCollect.value + 0.03f, 1);
                }
                else if (componentsRefs.SliderToCollect.value != componentsRefs.SliderToCollect.maxValue)
                {
                    componentsRefs.SliderToCollect.value = componentsRefs.SliderToCollect.maxValue;
                    componentsRefs.SliderToCollectShadow.value = Mathf.Min(componentsRefs.SliderToCollect.value + 0.03f, 1);
                }

                checkStripes();
            }
            else if (componentsRefs.SliderToCollect.value != componentsRefs.SliderToCollect.minValue)
            {
                // A locked or idle business shows an empty bar; the check avoids assigning the
                // same value again.
                componentsRefs.SliderToCollect.value = componentsRefs.SliderToCollect.minValue;
                componentsRefs.SliderToCollectShadow.value = Mathf.Min(componentsRefs.SliderToCollect.value + 0.03f, 1);
            }
        }
        /// <summary>
        /// Stripes appear only for fast cycles running on autopilot, which are the same cycles that
        /// updateSliderToCollect holds at full.
        /// </summary>
        private void checkStripes()
        {
            if (Autopilot && currentValues.TimeToCollect <= DURATION_TO_SHOW_STRIPES)
            {
                if (!componentsRefs.Stripes.activeSelf)
                {
                    componentsRefs.Stripes.SetActive(true);
                }
                if (!componentsRefs.StripesAnimator.enabled)
                {
                    componentsRefs.StripesAnimator.enabled = true;
                }
            }
            else
            {
                if (componentsRefs.Stripes.activeSelf)
                {
                    componentsRefs.Stripes.SetActive(false);
                }
                if (componentsRefs.StripesAnimator.enabled)
                {
                    componentsRefs.StripesAnimator.enabled = false;
                }
            }
        }
        /// <summary>
        /// Skips the idle trigger while the excite state plays, but schedules the next attempt
        /// either way.
        /// </summary>
        private void checkIdleAnimation()
        {
            if (Time.time > idleAnimTs)
            {
                if (Unlocked && iconAnimator != null)
                {
                    if (!iconAnimator.GetCurrentAnimatorStateInfo(0).IsName("excite"))
                    {
                        iconAnimator.SetTrigger(ICON_IDLE_ANIM_HASH);
                    }
                }
                // The delay is added to the previous deadline rather than to Time.time, so the
                // schedule keeps a steady rhythm of 30 to 60 s.
                calculateNextIdleAnimation(false);
            }
        }
        private void calculateNextIdleAnimation(bool start)
        {
            if (start)
            {
                // The first delay of 1 to 30 s spreads the first idle animations of different
                // businesses over time.
                idleAnimTs += UnityEngine.Random.Range(1f, IDLE_ANIM_DURATION_MIN);
            }
            else
            {
                idleAnimTs += UnityEngine.Random.Range(IDLE_ANIM_DURATION_MIN, IDLE_ANIM_DURATION_MAX);
            }
        }
        /// <summary>
        /// Plays the bullet animation when the level tips over.
        /// </summary>
        private void playBulletAnimation()
        {
            // Swaps the level slider for the bullet for one second; restoreLevelSlider swaps them
            // back.
            componentsRefs.LevelSlider.gameObject.SetActive(false);
            componentsRefs.BulletAnim.gameObject.SetActive(true);
            componentsRefs.BulletAnim.SetTrigger(BULLET_PLAY_ANIM_HASH);
            // Invoke finds the method by its name string, so renaming restoreLevelSlider stops
            // this call without any compile error.
            Invoke("restoreLevelSlider", 1);
            shootAudio.PlayRandomAudioClip();
        }
        /// <summary>
        /// Restores level slider and deactivate bullets animation.
        /// </summary>
        private void restoreLevelSlider()
        {
            componentsRefs.LevelSlider.gameObject.SetActive(true);
            componentsRefs.BulletAnim.gameObject.SetActive(false);
        }
        /// <summary>
        /// Hours come from the truncated TotalHours with at least two digits, so 1 h 2 min 3 s
        /// shows 01:02:03 and a three-day span shows 72:00:00.
        /// </summary>
        private void updateProfitTime(TimeSpan nextProfitDuration)
        {
            if (nextProfitDuration.Ticks > 0)
            {
                componentsRefs.TimeText.text = string.Format("{0:##00.}:{1:D2}:{2:D2}", Math.Truncate(nextProfitDuration.TotalHours), nextProfitDuration.Minutes, nextProfitDuration.Seconds);
            }
            else //loop to show countdown for profit
            {
                // With no time left, the text shows the full cycle length, so a business on
                // autopilot displays a looping countdown.
                TimeSpan loopedDuration;
                // A cycle shorter than one tick shows 00:00:00.
                if (currentValues.TimeToCollectTicks < 1)
                {
                    loopedDuration = new TimeSpan(0);
                }
                else
                {
                    loopedDuration = new TimeSpan((long)currentValues.TimeToCollectTicks);
                }
                componentsRefs.TimeText.text = string.Format("{0:##00.}:{1:D2}:{2:D2}", Math.Truncate(loopedDuration.TotalHours), loopedDuration.Minutes, loopedDuration.Seconds);
            }
        }

        // @ Called when a user clicks on the LevelUp button. Business index is based on assign order.
        public void LevelsClicked()
        {
            if (ShowLevelsEvent != null)
            {
                ShowLevelsEvent(this);
            }
        }
        private void enableClickyNotification()
        {
            if (Unlocked)
            {
                componentsRefs.ClickyGOHandler.Play();
            }
        }
        private void disableClickyNotification()
        {
            if (Unlocked)
            {
                componentsRefs.ClickyGOHandler.Stop();
            }
        }
        // @ Called when a player taps the "make it rain" profit box of a business.
        public void BusinessTapped()
        {
            if (BusinessTappedEvent != null)
            {
                BusinessTappedEvent(businessSlot);
            }
        }

        /// <summary>
        /// Starts the work / income.
        /// </summary>
        public void StartWork()
        {
            // A locked business ignores the call.
            if (Unlocked)
            {
                // Calling this while a cycle runs shortens the cycle: the deadline moves back by 1
                // s, or by the whole cycle when the cycle is shorter than 1 s. For example, a 6 s
                // cycle loses 1 s, while a 0.5 s cycle finishes at once.
                if (isWorking)
                {
                    //in case if new time to collect is less then the current progress
                    if (REDUCE_COLLECT_TIME > currentValues.TimeToCollect)
                    {
                        nextCollectTs -= currentValues.TimeToCollectTicks;
                    }
                    else //reduce by levelup time in case user has already leveled up
                    {
                        nextCollectTs -= TimeSpan.TicksPerSecond * REDUCE_COLLECT_TIME;
                    }
                }
                else
                {
                    // A new cycle ends one cycle length after now; setting IsWorking also stops
                    // the clicky notification.
                    nextCollectTs = DateTime.UtcNow.Ticks + currentValues.TimeToCollectTicks;
                    IsWorking = true;
                }
                if (iconAnimator != null)
                {
                    iconAnimator.SetTrigger(ICON_EXCITE_ANIM_HASH);
                }
            }

        }
        /// <summary>
        /// Collects first, so the countdown and slider below already use the deadline that
        /// collectProfit may have moved.
        /// </summary>
        private void checkWork()
        {
            if (Unlocked && isWorking)
            {
                //NOTE- Since we removed the handler, we'll just have to collect at the end of the duration the player was offline
                collectProfit();

                // Remaining ticks, clamped at zero once the deadline has passed.
                TimeSpan nextCollectDuration = new TimeSpan(nextCollectTs - DateTime.UtcNow.Ticks > 1 ? (long)(nextCollectTs - DateTime.UtcNow.Ticks) : 0);
                updateProfitTime(nextCollectDuration);
            }
            updateSliderToCollect();
        }
        /// <summary>
        /// On autopilot, cycles = floor(ticks past the deadline / cycle) + 1, and the deadline
        /// moves forward by that many cycles. For example, a 10 s cycle 25 s overdue pays 3 cycles
        /// and moves the deadline 30 s later, which leaves 5 s of the new cycle. Without autopilot,
        /// one cycle is paid and work stops.
        /// </summary>
        private void collectProfit()
        {
            long collectedCycles = 0;
            if (DateTime.UtcNow.Ticks > nextCollectTs & isWorking)
            {
                if (Autopilot)
                {
                    double unCollectedTimeDuration = DateTime.UtcNow.Ticks - nextCollectTs;

                    collectedCycles = (long)(unCollectedTimeDuration / currentValues.TimeToCollectTicks);
                    collectedCycles += 1;
                    nextCollectTs += collectedCycles * currentValues.TimeToCollectTicks;
                }
                else
                {
                    collectedCycles = 1;
                    IsWorking = false;
                }
            }
            // Cycles are still counted and the deadline still advances when
            // GameManager.RegisterProfits is false; only the payout event is skipped.
            if (collectedCycles > 0 && GameManager.RegisterProfits)
            { //changed for collector from 3
                if (CollectedEvent != null)
                {
                    CollectedEvent(this, ((double)currentValues.Profit.Amount) * collectedCycles);
                }
            }
        }
        /// <summary>
        /// The cycle start is the deadline minus one cycle length; the result is the ticks elapsed
        /// since that start times the profit per tick. For example, 4 s into a 10 s cycle that pays
        /// 100 gives 40. Before the start it is 0, and it is not capped at one cycle's profit.
        /// </summary>
        public double IncompleteProfits()
        {
            double incompleteDuration = Math.Max(0, DateTime.UtcNow.Ticks - ((long)(nextCollectTs) - (long)currentValues.TimeToCollectTicks));
            return incompleteDuration * (double)currentValues.Profit.Amount / currentValues.TimeToCollectTicks;
        }
        /// <summary>
        /// Both lock panels are hidden here whatever the new state is; CheckBuyAvailability shows
        /// one of them again while the business stays locked.
        /// </summary>
        private void setUnlock(bool newValue)
        {
            Unlocked = newValue;
            componentsRefs.CollectorGO.SetActive(Unlocked);
            componentsRefs.CollectorLockedGO.SetActive(false);
            componentsRefs.CollectorReadyToUnlockGO.SetActive(false);

            if (!Unlocked)
            {
                // Locking clears the deadline, so a later StartWork or SetCollectTS sets a fresh
                // one.
                nextCollectTs = 0;
            }
            if (isWorking)
            {
                disableClickyNotification();
            }
            else
            {
                enableClickyNotification();
            }
        }
        /// <summary>
        /// A return of 0 means no cycle is running, and SetCollectTS ignores values that are not
        /// positive, so 0 round-trips as "idle".
        /// </summary>
        public long GetCollectTimestamp()
        {
            if (isWorking)
            {
                return (long)nextCollectTs;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Works in seconds. If the next deadline lies beyond the elapsed time, no cycle finished;
        /// a manual business completes at most one. For example, 3 s remaining, 33 s away and a 10
        /// s cycle give 30 / 10 + 1 = 4.
        /// </summary>
        public double GetCyclesCompleted(double remainingDurationToCollect, TimeSpan duration)
        {
            //duration since you left
            //remainingDurationToCollect remaing duration till next collection

            if (remainingDurationToCollect > duration.TotalSeconds)
            {
                return 0;
            }
            else if (!Autopilot) {
                return 1;
            }

            double passedDuration = duration.TotalSeconds - remainingDurationToCollect;
            double cycles = passedDuration / currentValues.TimeToCollect;
            // A negative or maximal count is replaced by 10^250, so callers always get a finite,
            // positive figure.
            if (cycles < 0 || cycles == double.MaxValue)
            {
                cycles = Math.Pow(10, 250);
            }
            //plus 1 from current cycle
            return cycles + 1;

        }
        public double GetProfitPerCycle()
        {
            return currentValues.Profit.Amount;
        }
        public float GetProfitDuration()
        {
            return currentValues.TimeToCollect;
        }

        /// <summary>
        /// Requires currentValues from SetAreaValues. The price starts at the base cost and the
        /// profit at zero until the first unlock sets the base profit.
        /// </summary>
        public void Initialise(int newBusinessSlot)
        {
            businessSlot = newBusinessSlot;
            IsWorking = false;
            ShowProfitPerSec = false;
            currentValues.Cost = new InfiniteNumber(baseValues.Cost);
            currentValues.Profit = new InfiniteNumber();
            ProfitPerSec = new InfiniteNumber();
            levelBonusAcquired = 0;
            levelBonusTime = 1;
            levelBonusCollect = 1;
            timeMultiplier_Upgrade = 1;
            timeMultiplier_Outlaw = 1;
            LevelCount = 0;
            levelCountFree = 0;
            profitUpgradeMultiplier = 1;

            // Reapplies the UI for the unlock state the handler already has, rather than changing
            // that state.
            setUnlock(Unlocked);

            // Schedules the first idle animation with the short start delay.
            calculateNextIdleAnimation(true);
        }
        public void Reset()
        {
            // Autopilot is turned off before locking, so nothing restarts work while the handler
            // drops back to level 0.
            setAutoPilot(false);
            setUnlock(false);
            IsWorking = false;
            ShowProfitPerSec = false;
            setManagerCostReduce(1);
            profitUpgradeMultiplier = 1;
            LevelCount = 0;
            timeMultiplier_Upgrade = 1;
            timeMultiplier_Outlaw = 1;
            levelBonusAcquired = 0;
            levelBonusTime = 1;
            levelBonusCollect = 1;
            levelCountFree = 0;
            // Goes through setCurrentCost, so the price is clamped and the cost texts refresh
            // right away.
            setCurrentCost(baseValues.Cost);
            currentValues.Profit.SetAmount(0);

            updateLevelsText();
            updateProfitsText();

            // Stripes are switched off directly, because a locked business no longer runs
            // updateSliderToCollect's stripe check.
            componentsRefs.StripesAnimator.enabled = false;
            componentsRefs.Stripes.SetActive(false);
        }
        /// <summary>
        /// Sets level 1 without LevelUpEvent, animation or CheckMassBonusesEvent, but still applies
        /// any bonus whose level is 1 or lower.
        /// </summary>
        public void ResetToStartingLevel()
        {
            unlockCollector();

            LevelCount = 1;

            updateLevelsText();
            checkLevelChanged(false, false, true);

        }
        /// <summary>
        /// A level of 0 goes through a full Reset; any other level raises LevelUpEvent with amount
        /// 0, because freeLevels is true.
        /// </summary>
        public void SetToLevel(int newLvl)
        {
            if (newLvl == 0)
            {
                Reset();
            }
            else
            {
                unlockCollector();

                LevelCount = newLvl;

                updateLevelsText();
                checkLevelChanged(true, false, true);
            }
        }
        //called as event when level up button is clicked
        public void UpgradeClicked()
        {
            if (CheckEnoughToSpendEvent != null)
            { //check if enough money to spend and dispatch relative event to substract the amount
                if (CheckEnoughToSpendEvent(currentValues.Cost.Amount))
                {
                    // A business becomes unlocked by its first successful purchase.
                    unlockCollector();

                    // The displayed price stays the old one until updateCostProfit triggers a
                    // recomputation in the next ManualLateUpdate.
                    LevelCount = LevelCount + levelsEarnedBySet;

                    updateLevelsText();
                    checkLevelChanged(true, true, false);
                    GameManager.Instance.colMan.beltHandler.updateBeltUI(true);
                }
            }
            else
            {
                Debug.LogError("Not assigned event");
            }
        }
        /// <summary>
        /// Removing the old cycle length from the deadline and adding the new one keeps the cycle's
        /// start fixed while its length changes. For example, a deadline 10 s after the start
        /// becomes 5 s after it when the cycle drops to 5 s.
        /// </summary>
        public void CalculateCostAndProfit()
        {
            calculateCost();
            calculateProfit();
            nextCollectTs -= currentValues.TimeToCollectTicks;
            // Base time times three factors, for example 6 s with levelBonusTime 0.5 and the
            // others 1 gives 3 s.
            currentValues.TimeToCollect = baseValues.TimeToCollect * levelBonusTime * timeMultiplier_Upgrade * timeMultiplier_Outlaw;
            nextCollectTs += currentValues.TimeToCollectTicks;

            // Run after the deadline shift, so a cycle that is now already overdue pays out at
            // once.
            checkWork();
            calculateProfitPerSec();
            updateProfitsText();
            TimeSpan nextCollectDuration = new TimeSpan(nextCollectTs - DateTime.UtcNow.Ticks > 1 ? (long)(nextCollectTs - DateTime.UtcNow.Ticks) : 0);
            updateProfitTime(nextCollectDuration);

            //**NOTE: this is to check or activate the autocollect for a level
            if (Autopilot && !isWorking)
            {
                StartWork();

            }

            updateCostProfit = false;
        }

        public void PrintProfitCalculation()
        {
        }

        private void calculateProfit()
        {
            // Product of the base profit, TotalLevels and every multiplier, truncated to a whole
            // number. For example, a base of 2, 35 levels and a levelBonusCollect of 3 with all
            // other factors 1 give 210. With zero levels the profit is 0.
            currentValues.Profit = new InfiniteNumber(Math.Truncate(((double)baseValues.Profit) * pioneerEffectiveness * TotalLevels
                * adProfitMultiplier * profitBoosterMultiplier * randomBonusMultiplier
                * profitUpgradeMultiplier * levelBonusCollect * GameManager.Instance.dailyRewardsWindowHandler.GetStreakBonusValue()
                * CardsBoostManager.manager.GetTotalBoost(BusinessesManager.GetCardTypeFromBusinessId(BusinessId + 1)))); //Active card multiplier
        }
        private void calculateProfitPerSec()
        {
            //decimal optimized for profitpersec
            int decimalPlaces = (currentValues.TimeToCollect % 1).ToString().Length - 2; //2 extra digits virtual decimal and 0 count
            long multiplier = 1;
            for (int x = 0; x < decimalPlaces; x++)
            {
                multiplier *= 10;
            }
            // Time and profit are both scaled by 10^digits, so for a 0.5 s cycle the profit is
            // divided by 5 and multiplied by 10, which doubles it per second.
            double newDecimalOfTime = (float)currentValues.TimeToCollect * (multiplier);

            double valuePerSec = (double)currentValues.Profit.Amount / newDecimalOfTime;
            valuePerSec = valuePerSec * (multiplier);
            ProfitPerSec.SetAmount(valuePerSec);
            ProfitPerSec.HandleInfinity();
        }

        /// <summary>
        /// Switching to autopilot also starts work at once through setAutoPilot.
        /// </summary>
        public void ManagerUnlocked()
        {
            setAutoPilot(true);
        }
        /// <summary>
        /// Turning autopilot off does not stop a running cycle; the next manual-path collect in
        /// collectProfit ends it.
        /// </summary>
        private void setAutoPilot(bool newValue)
        {
            if (Autopilot != newValue)
            {
                Autopilot = newValue;

                if (Autopilot)
                {
                    StartWork();
                }
            }
        }
        private void unlockCollector()
        {
            // Unlocking sets the profit to the base profit; the next recomputation replaces it
            // with the full formula.
            if (!Unlocked)
            {
                //unlock this collector
                setUnlock(true);
                currentValues.Profit = new InfiniteNumber(baseValues.Profit);
            }
        }
        /// <summary>
        /// invokeLevelUpEvent raises the events, playAnimation shows a bullet for each bonus
        /// crossed, and freeLevels reports a spend of 0 and skips the net-worth achievement.
        /// </summary>
        private void checkLevelChanged(bool invokeLevelUpEvent, bool playAnimation, bool freeLevels)
        {
            if (invokeLevelUpEvent && LevelUpEvent != null)
            {//for sound effect, xp, money boost and so on
                if (freeLevels)
                {
                    LevelUpEvent(this, TotalLevels, 0);
                }
                else
                {
                    LevelUpEvent(this, TotalLevels, currentValues.Cost.Amount);
                    //Achievement for businesses net worth
                    AchievementsManager.Instance.GetAchievement(AchievementIds.Businesses_Net_Worth).AddToProgress((double)currentValues.Cost.Amount);
                }
            }

            // The slider bounds are read before the loop applies any bonus, from TotalLevels as it
            // stands after the level change.
            int previousLvlBonusIndex = getPreviousLevelBonusIndex();
            //default prev level is level 0 but last bonus level is subtracted if last index is acquired
            int prevLevelBonusLvl = previousLvlBonusIndex == -1 ? 0 : LevelBonusesList.LevelBonuses[previousLvlBonusIndex].Level;
            //in case of all bonuses of this business are acquired, keep its current level
            int nextLvlBonusIndex = getNextLevelBonusIndex();
            // Once every bonus is reached, the upper bound becomes 1, and the slider below then
            // receives a value of 1 or more, which it clamps to its maximum.
            int nextLvl = nextLvlBonusIndex == LevelBonusesList.LevelBonuses.Length ? 1 : LevelBonusesList.LevelBonuses[nextLvlBonusIndex].Level;

            // Several bonuses can apply in one purchase; for example, buying 100 levels that cross
            // both 25 and 50 applies both, in list order.
            while (levelBonusAcquired < LevelBonusesList.LevelBonuses.Length && TotalLevels >= LevelBonusesList.LevelBonuses[levelBonusAcquired].Level)
            {
                if (LevelBonusesList.LevelBonuses[levelBonusAcquired].ReferencesBusiness == businessSlot)
                {//Bonus is for this business type
                    addLevelBonus(LevelBonusesList.LevelBonuses[levelBonusAcquired], true);

                }
                else
                {//Bonus is for another business
                    OnCrossLevelBonus(businessSlot, LevelBonusesList.LevelBonuses[levelBonusAcquired]);
                }

                if (playAnimation)
                {
                    playBulletAnimation();
                }

                levelBonusAcquired++;
            }

            if (invokeLevelUpEvent && CheckMassBonusesEvent != null)
            {
                CheckMassBonusesEvent();
            }

            // For bonuses at 25, 50 and 100 and 30 total levels, the bounds are 25 and 50, so the
            // value is (30 - 25) / (50 - 25) = 0.2.
            componentsRefs.LevelSlider.value = (float)(TotalLevels - prevLevelBonusLvl) / (nextLvl - prevLevelBonusLvl);
            //update achievements
            IAchievementData achievementData = AchievementsManager.Instance.GetAchievement((AchievementIds)((int)AchievementIds.Businesses_First + BusinessId));
            // Each business has its own achievement, found by offsetting Businesses_First by
            // BusinessId; it only ever rises.
            achievementData.SetProgressIfGreater(TotalLevels);

            //updating collector's
            updateCostProfit = true;
        }

        /// <summary>
        /// For the max and ocd sets, this call also recomputes levelsEarnedBySet and the price,
        /// because calculateCost leaves those two sets untouched.
        /// </summary>
        public bool CheckBuyAvailability(InfiniteNumber money)
        {
            bool enoughMoney;
            if (activeLevelUpSet == LevelUpSetsHandler.LevelUpSet.max)
            {
                enoughMoney = updateMaximumLevelUpSet(money.Amount);
            }
            else if (activeLevelUpSet == LevelUpSetsHandler.LevelUpSet.ocd)
            {
                enoughMoney = updateOcdLevelUpSet(money.Amount);
            }
            else
            {
                enoughMoney = money.Amount >= currentValues.Cost.Amount;
            }

            // The button and both glows follow affordability in the same state.
            componentsRefs.LevelUpBtn.interactable = enoughMoney;

            if (enoughMoney)
            {
                componentsRefs.LevelUpBtnGlow.SetActive(true);
                componentsRefs.LevelUpBtnUpperGlow.SetActive(true);
            }
            else
            {
                componentsRefs.LevelUpBtnGlow.SetActive(false);
                componentsRefs.LevelUpBtnUpperGlow.SetActive(false);
            }

            // While locked, the handler shows either the plain locked panel or the ready-to-unlock
            // panel, depending on whether the player can pay.
            if (!Unlocked)
            {
                componentsRefs.CollectorLockedGO.SetActive(!enoughMoney);
                componentsRefs.CollectorReadyToUnlockGO.SetActive(enoughMoney);
            }

            return enoughMoney;
        }

        /// <summary>
        /// Names only the two lock panels; BusinessId also selects the card type and the
        /// achievement.
        /// </summary>
        public void SetBusiness(int newBusinessId, string nameStr)
        {
            BusinessId = newBusinessId;
            componentsRefs.LockedName.text = nameStr;
            componentsRefs.ToUnlockName.text = nameStr;
        }
        private void setCurrentCost(ObscuredDouble newCost)
        {
            // A negative or infinite price becomes double.MaxValue and logs an error.
            if ((double)newCost < 0 || double.IsInfinity((double)newCost))
            {
                Debug.LogError("Incorrect number: " + newCost);
                newCost = double.MaxValue;
            }
            // Any price below 1 is raised to 1, so a purchase is never free.
            if ((double)newCost < 1)
            {
                newCost = (ObscuredDouble)1;
            }

            currentValues.Cost = new InfiniteNumber(newCost);
            updateCostText();
        }

        /// <summary>
        /// The price of one level at index lvl is base / discount * CostMultiplier^lvl *
        /// managerCostReduce * areaCostMultiplier, truncated. With a base of 4, a multiplier of
        /// 1.07 and the other factors 1, level 0 costs 4 and level 10 costs 7, from 7.87.
        /// </summary>
        private double getCostForLevel(int lvl , double cardsDiscount)
        {
            double newCost = Math.Truncate(((double)baseValues.Cost / cardsDiscount * (Math.Pow((double)baseValues.CostMultiplier, lvl) * managerCostReduce) * (long)areaCostMultiplier)); //POW2
            // Reset cost to "infinity" if it overflows. This is to prevent business costs going below 0 and causing weird stuff.
            newCost = Math.Min(Double.MaxValue, newCost);

            return newCost;
        }

        /// <summary>
        /// Adds up the single-level prices from LevelCount upward. For example, a base of 4, a
        /// multiplier of 2, LevelCount 3 and 2 levels give 32 + 64 = 96.
        /// </summary>
        private double getCostForLevelsUps(int levelsAmount)
        {
            int targetLevelCount = LevelCount + levelsAmount;
            double resultCost = 0;
            // The card discount is read once for the whole sum.
            double cardsDiscount = CardsBoostManager.manager.GetDiscount(BusinessesManager.GetCardTypeFromBusinessId(BusinessId + 1));
            for (int i = LevelCount; i < targetLevelCount; i++)
            {
                resultCost += getCostForLevel(i, cardsDiscount);

                // The sum stops at the first invalid partial result and reports double.MaxValue.
                if (resultCost < 0 || double.IsInfinity(resultCost))
                {
                    Debug.LogError("Incorrect number: " + resultCost);
                    resultCost = double.MaxValue;
                    break; //break loop to not consume much
                }
            }
            return resultCost;
        }
        
        /// <summary>
        /// For max and ocd, the price is set instead by CheckBuyAvailability, which needs the
        /// player's money.
        /// </summary>
        private void calculateCost()
        {
            if (activeLevelUpSet != LevelUpSetsHandler.LevelUpSet.max && activeLevelUpSet != LevelUpSetsHandler.LevelUpSet.ocd)
            {
                getLevelsBySelectedSet();
                setCurrentCost(getCostForLevelsUps(levelsEarnedBySet));
            }
        }

        /// <summary>
        /// Only writes levelsEarnedBySet for the fixed sets of 1, 10 and 100; other sets leave it
        /// unchanged.
        /// </summary>
        private void getLevelsBySelectedSet()
        {    
            switch (activeLevelUpSet)
            {
                case LevelUpSetsHandler.LevelUpSet.one:
                    levelsEarnedBySet = 1;
                    break;
                case LevelUpSetsHandler.LevelUpSet.ten:
                    levelsEarnedBySet = 10;
                    break;
                case LevelUpSetsHandler.LevelUpSet.hundred:
                    levelsEarnedBySet = 100;
                    break;
                case LevelUpSetsHandler.LevelUpSet.max:
                case LevelUpSetsHandler.LevelUpSet.ocd:
                    //No computation needed
                    break;
                default:
                    Debug.LogError("Uknown level up set: " + activeLevelUpSet);
                    break;
            }
        }
        /// <summary>
        /// Sets the level up set, only level up cards of 1/10/100
        /// </summary>
        /// <param name="newSet">New set.</param>
        public static void SetLevelUpSet(LevelUpSetsHandler.LevelUpSet newSet)
        {
            // Does not raise any handler's updateCostProfit flag, so the new set affects prices at
            // the next recomputation or CheckBuyAvailability call.
            activeLevelUpSet = newSet;
        }
        //Called from checkbuyavailability
        private bool updateMaximumLevelUpSet(double moneyAmount)
        {
            // Adds level prices one by one while the money covers the running total. With 100
            // money and prices of 40, 50 and 60, totals 40 and 90 fit and 150 does not, so 2
            // levels cost 90.
            bool enoughMoney = false;
            double cardsDiscount = CardsBoostManager.manager.GetDiscount(BusinessesManager.GetCardTypeFromBusinessId(BusinessId + 1));
            double cost = getCostForLevel(LevelCount, cardsDiscount);
            double affordableCost = cost;
            levelsEarnedBySet = 1;
            int count = 1;
            while (moneyAmount >= cost)
            {
                enoughMoney = true;
                affordableCost = cost;
                levelsEarnedBySet++;
                cost += getCostForLevel(LevelCount + count, cardsDiscount);
                count++;
            }

            // The loop counts one level past the last affordable one; this removes it. If not even
            // one level is affordable, it stays 1 and shows that level's price, and the method
            // returns false.
            if (levelsEarnedBySet > 1)
            {
                levelsEarnedBySet--;
            }

            setCurrentCost(affordableCost);
            updateLevelsText();

            return enoughMoney;
        }
        private bool updateOcdLevelUpSet(double moneyAmount)
        {          
            bool enoughMoney = false;

            CollectorLevelBonus lvlBonus = GetNextLevelBonus();//get the next bonus that unlocks min at level 100

            double targetCost;
            if (lvlBonus == null)
            {// has all the unlocks
                // With every bonus reached, the price of one level is shown, but the button stays
                // disabled.
                double cardsDiscount = CardsBoostManager.manager.GetDiscount(BusinessesManager.GetCardTypeFromBusinessId(BusinessId + 1));
                targetCost = getCostForLevel(LevelCount, cardsDiscount);
                levelsEarnedBySet = 1;
                setCurrentCost(targetCost);
                updateLevelsText();
                enoughMoney = false;
            }
            else
            {
                // Buys exactly up to the next bonus level, so 30 total levels with a next bonus at
                // 50 buy 20 levels; pricing still starts at LevelCount.
                levelsEarnedBySet = lvlBonus.Level - TotalLevels;
                targetCost = getCostForLevelsUps(levelsEarnedBySet);//cost of upgrade
                setCurrentCost(targetCost);
                updateLevelsText();
                enoughMoney = moneyAmount >= targetCost;
            }

            return enoughMoney;
        }

        /// <summary>
        /// Gathers the data for a bonus progress display: the current level, the next bonus, and
        /// the levels of the previous and next bonus.
        /// </summary>
        public BusinessLevelBonusInfo GetBusinessLevelBonusInfo()
        {
            BusinessLevelBonusInfo levelBonusInfo = new BusinessLevelBonusInfo();
            levelBonusInfo.curLvl = TotalLevels;
            levelBonusInfo.LevelBonus = GetNextLevelBonus();

            int index = getPreviousLevelBonusIndex();
            if (index == -1)
            {
                levelBonusInfo.prevLvl = 0;
            }
            else
            {
                levelBonusInfo.prevLvl = LevelBonusesList.LevelBonuses[index].Level;
            }

            index = getNextLevelBonusIndex();
            // With every bonus reached, the next level shown is the last bonus level.
            if (index == LevelBonusesList.LevelBonuses.Length)
            {
                levelBonusInfo.nextLvl = LevelBonusesList.LevelBonuses[LevelBonusesList.LevelBonuses.Length - 1].Level;
            }
            else
            {
                levelBonusInfo.nextLvl = LevelBonusesList.LevelBonuses[index].Level;
            }

            return levelBonusInfo;
        }

        /**
		 * Used to set levelbonus slider and applies bonus if it was unlocked</b>
         * Usually: previous index is prev prev bonus and next is the actual next index
         * But if only one bonus is acquired prev index is the higher value and hence level of last bonus has to be taken from the end
		 */
        private int getNextLevelBonusIndex()
        {
            //get index which is remainng bonus which is not acquired
            int index = LevelBonusesList.LevelBonuses.Length > 0 ? LevelBonusesList.LevelBonuses.Length - 1 : LevelBonusesList.LevelBonuses.Length;//the last index of element
            // Reads the last entry, so the bonus list must hold at least one bonus. For bonuses at
            // 25, 50 and 100, 10 levels give index 0, 25 or 30 levels give 1, and 100 or more give
            // 3, which is the Length.
            if (TotalLevels >= LevelBonusesList.LevelBonuses[LevelBonusesList.LevelBonuses.Length - 1].Level)
            { //last bonus level or higher
                index = LevelBonusesList.LevelBonuses.Length; //return size length in case user has completed all bonus
            }
            else
            {
                for (int i = 0; i < LevelBonusesList.LevelBonuses.Length; i++)
                {
                    if (TotalLevels == LevelBonusesList.LevelBonuses[i].Level)
                    {//level is equal
                        if ((i + 1) < LevelBonusesList.LevelBonuses.Length)
                        {
                            index = i + 1;
                        }
                        else
                        {
                            index = LevelBonusesList.LevelBonuses.Length;
                        }
                        break;
                    }
                    else if (TotalLevels < LevelBonusesList.LevelBonuses[i].Level)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }
        private int getPreviousLevelBonusIndex()
        {
            // Gives the last bonus with a level at or below TotalLevels, but -1 below the first
            // bonus and from the last bonus level up. For 25, 50 and 100, 10 levels give -1, 30
            // give 0, 50 give 1, and 100 or 150 give -1.
            int index = -1;
            for (int i = 0; i < LevelBonusesList.LevelBonuses.Length; i++)
            {
                if (TotalLevels == LevelBonusesList.LevelBonuses[i].Level)
                {//level is equal
                    if ((i + 1) >= LevelBonusesList.LevelBonuses.Length)
                    { //last bonus acquired
                        index = -1;
                    }
                    else
                    {
                        index = i; //max acquired level
                    }
                    break;
                }
                else if (TotalLevels < LevelBonusesList.LevelBonuses[i].Level)
                {
                    if (i > 0)
                    {
                        index = i - 1; //max acquired level
                    }
                    else
                    {
                        index = -1; //first index
                    }
                    break;
                }
            }
            //if a bonus of level 100 is acquired and level is less than level 200, the prev index would be index 1
            //but previous bonus acquried is from index 0
            //if a bonus of level 0 is not acquired and level is less than level 100, the prev index would be index -1
            //but since no previous bonus is acquired, it should be zero
            //hence it should have been index 0 but since its not acquired the always previous index is 0
            return index;
        }
        public int[] GetLevelBonusCount()
        {
            // The next index equals the number of bonuses already reached, so 30 levels with three
            // bonuses give {1, 3}.
            return new int[] { getNextLevelBonusIndex(), LevelBonusesList.LevelBonuses.Length };
        }
        /// <summary>
        /// Returns null once every bonus is reached; the ocd set depends on that to stop.
        /// </summary>
        public CollectorLevelBonus GetNextLevelBonus()
        {
            //get index which is remainng bonus which is not acquired
            int index = getNextLevelBonusIndex();
            //return array within index, do not return any bonus in case all bonuses are unlocked
            if (index != LevelBonusesList.LevelBonuses.Length)
            {
                return LevelBonusesList.LevelBonuses[index];

            }
            else
            { // No bonus available is
                return null;
            }

        }
        //called from levelup method of collector
        private void addLevelBonus(CollectorLevelBonus earnLvlBonus, bool dispatchEvent)
        {
            // Bonuses compound; for example, two Time_Reduce bonuses of 0.5 give a factor of 0.25.
            // The new values take effect only at the next recomputation.
            switch (earnLvlBonus.BonusType)
            {
                case CollectorLevelBonus.BonusTypeCategory.Collect_Increase:
                    levelBonusCollect = levelBonusCollect * earnLvlBonus.Multiplier;
                    break;
                case CollectorLevelBonus.BonusTypeCategory.Time_Reduce:
                    levelBonusTime = levelBonusTime * earnLvlBonus.Multiplier;
                    break;
                default:
                    Debug.LogWarning("Unknown bonus type: " + earnLvlBonus.BonusType);
                    break;
            }

            if (dispatchEvent && LevelBonusEarnedEvent != null)
            {
                LevelBonusEarnedEvent(businessSlot, earnLvlBonus);
            }

        }
        //use it for adding player data bonus list in case user is offline and come back to the app, also below by the cards
        public void AddLevelBonusAndUpdate(CollectorLevelBonus earnLvlBonus, bool dispatchEvent)
        {
            // Does not advance levelBonusAcquired, so the level-driven loop in checkLevelChanged
            // can still apply the bonus at its own index.
            addLevelBonus(earnLvlBonus, dispatchEvent);
            updateCostProfit = true;
        }

        //all the things that needs to reset after changining the main area/zone
        public void SetAreaValues(CollectorBaseValues newBaseValues, CollectorLevelBonuses newUnlocks, GameObject newIcon, int newArea)
        {
            // Cost, profit and timer keep their values until the next recomputation, because this
            // raises no flag.
            baseValues = newBaseValues;


            // currentValues is created only on the first call; later areas reuse the same object.
            if (currentValues == null)
            {
                currentValues = new CollectorValues();
            }

            LevelBonusesList = newUnlocks;

            //reset the icon in case change area
            foreach (Transform child in componentsRefs.IconBg)
            {
                // Removes every old icon before placing the new one under the same holder.
                Destroy(child.gameObject);
            }

            GameObject icon = Instantiate(newIcon);

            // The animator comes from the new icon's root object, not from its children as in
            // Awake.
            iconAnimator = icon.GetComponent<Animator>();
            icon.transform.SetParent(componentsRefs.IconBg);
            icon.transform.localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            //level values and text level collect

            updateProfitTime(new TimeSpan(0));
            componentsRefs.SliderHandler.ChangeEra(newArea);
        }
        //to be called when new era/area
        private void setManagerCostReduce(float newValue)
        {
            // Raises the update flag, so prices change at the next ManualLateUpdate.
            managerCostReduce = newValue;
            updateCostProfit = true;

        }
        public void AccountantUnlocked()
        {
            // Scales this handler's time factor by 10, so the cycle-time product grows tenfold,
            // and shrinks level prices by a factor of 10,000.
            ShowProfitPerSec = true;
            timeMultiplier_Outlaw = timeMultiplier_Outlaw * 10f;
            setManagerCostReduce(managerCostReduce * 0.0001f);
        }
        public void DiscountUnlocked()
        {
            ShowProfitPerSec = true;
            // Same pattern with a time factor of 33 and a price factor of 10^-9; the factors
            // compound with any earlier unlock.
            timeMultiplier_Outlaw = timeMultiplier_Outlaw * 33f;
            setManagerCostReduce(managerCostReduce * 0.000000001f);
        }
        //upgrade
        public void UpgradeIncreaseProfitMultiplier(float increaseAmount)
        {
            // Compounds, so two upgrades of 3 give a factor of 9.
            profitUpgradeMultiplier *= increaseAmount;
            updateCostProfit = true;
        }
        /// <summary>
        /// Sets the ad profit multiplier, it gets endabled in control center
        /// </summary>
        /// <param name="newMultiplier">New multiplier.</param>
        public static void SetAdProfitMultiplier(int newMultiplier)
        {
            adProfitMultiplier = newMultiplier;
        }
        /// <summary>
        /// Sets the profit booster multiplier, it gets endabled in control center, 
        /// disabled but needs to keep this method for further iterations
        /// </summary>
        /// <param name="newMultiplier">New multiplier.</param>
        public static void SetProfitBoosterMultiplier(int newMultiplier)
        {
            profitBoosterMultiplier = newMultiplier;
        }
        /// <summary>
        /// Sets the random bonus multiplier, these would come accross randomly after 30 mins to two hours of playing.
        /// </summary>
        /// <param name="newMultiplier">New multiplier.</param>
        public static void SetRandomBonusMultiplier(int newMultiplier)
        {
            randomBonusMultiplier = newMultiplier;
        }
        /// <summary>
        /// Sets the pioneer effectiveness.
        /// </summary>
        /// <param name="newMultiplier">New multiplier.</param>
        public static void SetPioneerEffectiveness(ObscuredDouble newMultiplier)
        {
            pioneerEffectiveness = newMultiplier;
        }
        /// <summary>
        /// Sets the area cost multiplier for 02, 03 legacy areas.
        /// </summary>
        /// <param name="newMultiplier">New multiplier.</param>
        public static void SetAreaCostMultiplier(ObscuredLong newMultiplier)
        {
            areaCostMultiplier = newMultiplier;
        }

        public void UpgradeReduceTimeMultiplier(float value)
        {
            // Compounds into the cycle-time product; for example, 0.5 halves the cycle at the next
            // recomputation.
            timeMultiplier_Upgrade = timeMultiplier_Upgrade * value;
            updateCostProfit = true;
        }
        public void SetCollectTS(long newCollectTicksTs)
        {
            // Restores a saved deadline; values that are not positive leave the handler as it is.
            if (newCollectTicksTs > 0)
            {
                nextCollectTs = newCollectTicksTs;
                if (nextCollectTs > DateTime.UtcNow.Ticks)
                {
                    // A deadline still in the future keeps the same cycle running.
                    IsWorking = true;
                }
                else if (Autopilot)
                { //backcount time for autocollect machine only

                    // On autopilot, a past deadline is realigned to the cycle grid. For example, a
                    // 10 s cycle that ended 27 s ago leaves a remainder of 7 s, so the next
                    // deadline is 3 s from now. No profit is paid here.
                    double remainingTimeTicks = DateTime.UtcNow.Ticks - nextCollectTs;
                    double moduloTime = remainingTimeTicks % currentValues.TimeToCollectTicks;
                    nextCollectTs = DateTime.UtcNow.Ticks + (currentValues.TimeToCollectTicks - moduloTime);

                    IsWorking = true;

                }
                else
                {
                    // A manual business whose deadline has passed comes back idle with no running
                    // cycle.
                    nextCollectTs = 0;
                    IsWorking = false;
                }
            }
        }
        //adding free upgrades after new areas
        public void UpgradeFreeUpgrades(int addFreeUpgrades)
        {
            // Free levels raise TotalLevels, profit and bonus progress, but not the price.
            levelCountFree = levelCountFree + addFreeUpgrades;
            updateLevelsText();
            // Raises LevelUpEvent with amount 0 and plays a bullet animation for each bonus
            // crossed.
            checkLevelChanged(true, true, true);
            updateCostProfit = true;
        }

        public int CompareTo(BusinessHandler other)
        {
            // Compares only the current prices as InfiniteNumber values.
            return currentValues.Cost.CompareTo(other.currentValues.Cost);
        }

    }
}
