/*
 * Tracks a multi-stage achievement whose progress is a double that is measured against per-stage
 * goals. Each progress change (set, add, increment, fulfill) turns an infinite value into
 * Double.MaxValue and then calls checkStages. That method moves TargetStage past every goal now
 * met, logs an analytics event for each stage and sends trophy events for stages that have
 * trophies. ClaimedStage is assigned in this class only when loading, and completion and
 * trophy-earned status are judged by it rather than by TargetStage. Setup must run before any
 * progress call, because StageGoals is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using Belritia.Analytics;
using UnityEngine;
using WildWestSaga;

namespace Achievements
{
    [Serializable]
    public class AchievementDataDouble: AchievementDataBase, IAchievementData
    {
        /// <summary>
        /// Marked NonSerialized, so the goals come from Setup rather than save data; until Setup
        /// runs the array is null and every method that indexes it would throw.
        /// </summary>
        [NonSerialized] public double[] StageGoals;
        
        public double Progress;
        
        public AchievementDataDouble(AchievementIds newId) : base(newId) { }

        public void Setup(AchievementIds id, string[] titles, string[] descriptions, int[] targets, Dictionary<int, string> trophiesTypes, double[] progressPerStage)
        {
            Setup(id, titles, descriptions, targets, trophiesTypes);
            // The array is kept by reference and holds one goal per stage, in ascending order,
            // because checkStages stops at the first goal not yet met.
            StageGoals = progressPerStage;
        }

        public void LoadProgress(AchievementIds newId, int newTargetStage, int newClaimedStage, double newProgress)
        {
            Id = newId;
            TargetStage = newTargetStage;
            ClaimedStage = newClaimedStage;
            Progress = newProgress;
            
            // IsInfinity is true for both signs, so a loaded +∞ or −∞ becomes Double.MaxValue,
            // which keeps later comparisons and formatting finite.
            if (Double.IsInfinity(Progress))
            {
                Progress = Double.MaxValue;
            }
        }

        public override void LoadProgress(IAchievementData newData)
        {
            // Copies stage counters and progress from an instance of the same type but keeps this
            // Id; on a type mismatch it only logs an error and leaves the state unchanged.
            if (newData is AchievementDataDouble data)
            {
                TargetStage = data.TargetStage;
                ClaimedStage = data.ClaimedStage;
                Progress = data.Progress;

                if (Double.IsInfinity(Progress))
                {
                    Progress = Double.MaxValue;
                }
            }
            else
            {
                Debug.LogError("Achievement isn't of the same class type.");
            }
        }

        public override void SetProgress(object amount)
        {
            var amountDouble = Convert.ToDouble(amount);
            Progress = amountDouble;
            if (Double.IsInfinity(Progress))
            {
                Progress = Double.MaxValue;
            }
            checkStages();
        }

        public override void SetProgressIfGreater(object amount)
        {
            var amountDouble = Convert.ToDouble(amount);
            // A NaN amount fails this comparison, so it is ignored.
            if (Progress < amountDouble)
            {
                SetProgress(amountDouble);
            }
        }

        public override void AddToProgress(object amount)
        {
            var amountDouble = Convert.ToDouble(amount);
            Progress += amountDouble;
            if (Double.IsInfinity(Progress))
            {
                Progress = Double.MaxValue;
            }
            //looping checkStage() in case we added more than one stage progress
            checkStages();
        }

        public override void Fulfill()
        {
            // Jumping to the last goal lets checkStages unlock every remaining stage in one pass.
            Progress = StageGoals[StageGoals.Length - 1];
            if (Double.IsInfinity(Progress))
            {
                Progress = Double.MaxValue;
            }

            checkStages();
        }

        public override void IncrementByOne()
        {
            Progress += 1;
            if (Double.IsInfinity(Progress))
            {
                Progress = Double.MaxValue;
            }
            checkStages();
        }

        public override string GetDescription(int stage)
        {
            var number = new InfiniteNumber((ObscuredDouble) GetStageGoal(stage));
            
            // The goal for the given stage is shown in place of the {x} placeholder, with at most
            // two decimals.
            return Regex.Replace(descriptions[stage], "{x}", number.ToStringMinimal("0.##", false, 3));
        }

        public override void checkStages()
        {
            var updatedStages = false;
            // Example: goals {10, 50, 100}, TargetStage 0 and Progress 60 pass stages 0 and 1,
            // leaving TargetStage at 2 with two events logged; the loop stops because 60 < 100.
            while (TargetStage < StageGoals.Length && Progress >= StageGoals[TargetStage])
            {
                TargetStage++;
                updatedStages = true;
                
                FirebaseAnalyticsAdapter.Instance.LogEvent("unlock_achievement", Id.ToString(), TargetStage);
                
                // Dispatch trophy completed event for every fulfilled achievement earlier than the current one
                if (trophies.TryGetValue(TargetStage - 1, out var trophyTitle))
                {
                    dispatchTrophyEarnedEvent(Id, trophyTitle, Progress);
                }
            }

            // Sent once per call, however many stages were passed.
            if(updatedStages)
                dispatchStageReachedEvent();
        }

        public override int GetStagesReached()
        {
            return TargetStage;
        }

        public override int GetStagesCount()
        {
            return StageGoals.Length;
        }

        public override double GetStageGoal(int stage)
        {
            return StageGoals[stage];
        }

        public override bool IsCompleted()
        {
            // Counts as complete only when every stage has been claimed, not just reached.
            return ClaimedStage >= StageGoals.Length;
        }

        public override List<TrophyInfo> GetTrophiesAll()
        {
            var trophyInfo = new List<TrophyInfo>(trophies.Count);
            foreach (var trophy in trophies)
            {
                // A trophy counts as earned only when its stage index is below ClaimedStage.
                trophyInfo.Add(new TrophyInfo(Id, trophy.Key, trophy.Key < ClaimedStage, trophy.Value));
            }
            return trophyInfo;
        }

        public override List<TrophyInfo> GetTrophiesReached()
        {
            var trophyInfo = new List<TrophyInfo>(trophies.Count);
            foreach (var trophy in trophies)
            {
                if(trophy.Key < ClaimedStage)
                trophyInfo.Add(new TrophyInfo(Id, trophy.Key, true, trophy.Value));
            }
            return trophyInfo;
        }
    }
}
