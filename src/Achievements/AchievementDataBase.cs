/*
 * Holds one staged achievement: per-stage titles, descriptions and gold rewards, plus how many
 * stages have been reached and how many claimed. Subclasses track the actual progress, raise
 * TargetStage and announce it through the protected dispatch helpers. Claim lets ClaimedStage
 * catch up one stage at a time. The arrays stay null after construction, so Setup must run before
 * any title, description or reward accessor is used.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

namespace Achievements {

	[System.Serializable]
	public abstract class AchievementDataBase: IAchievementData {
		public AchievementIds Id;
        protected string[] titles;
		protected string[] descriptions;
		/// <summary>
		/// Rewards are kept as ObscuredInt from the anti-cheat library; ints convert in implicitly
		/// in Setup and back out in getGoldReward.
		/// </summary>
		protected ObscuredInt[] goldRewards;
        protected Dictionary<int, string> trophies;

		public Dictionary<int, string> Trophies {
			get { return trophies; }
		}

		/// <summary>
		/// Count of stages reached, raised by subclasses; ClaimedStage counts stages already
		/// claimed and Claim never lets it pass TargetStage.
		/// </summary>
		public int TargetStage;
		public int ClaimedStage;

		public delegate void EventAction(IAchievementData self);
		public delegate void EventTrophiesAction(AchievementIds achievementId, string trophyType, double achProgress);

		public event EventAction StageReachedEvent;
		public event EventAction StageClaimedEvent;
		public event EventTrophiesAction EarnedTrophyEvent;

		public AchievementDataBase(AchievementIds newId) {
			Id = newId;
		}

        /// <summary>
        /// Arrays and the trophy dictionary are stored by reference, except the gold rewards, which
        /// are rebuilt element by element into ObscuredInt.
        /// </summary>
        public void Setup(AchievementIds newId, string[] newTitles, string[] newDescriptions, int[] newGoldRewards, Dictionary<int, string> newTrophies){
			Id = newId;
			titles = newTitles;
			descriptions = newDescriptions;
			goldRewards = new ObscuredInt[newGoldRewards.Length];
			for (byte i = 0; i < newGoldRewards.Length; i++) {
				goldRewards[i] = newGoldRewards[i];
			}
            trophies = newTrophies;
		}

		public AchievementIds GetId() {
			return Id;
		}

		public string GetTitle(int stage) {
			return titles[stage];
		}

		public virtual string GetDescription(int stage) {
			return descriptions[stage];
		}

		/// <summary>
		/// ClaimedStage doubles as the index of the next unclaimed stage; once all are claimed it
		/// clamps to the last entry, e.g. 3 titles and ClaimedStage 3 give titles[2].
		/// </summary>
		public string GetCurrentTitle() {
			if (ClaimedStage < titles.Length) {
				return GetTitle(ClaimedStage);
			} else {
				return GetTitle(titles.Length - 1);
			}
		}

		public string GetCurrentDescription() {
			if (ClaimedStage < descriptions.Length) {
				return GetDescription(ClaimedStage);
			} else {
				return GetDescription(descriptions.Length - 1);
			}
		}

		/// <summary>
		/// Index TargetStage - 1 is the most recently reached stage; with none reached it falls
		/// back to stage 0.
		/// </summary>
		public string GetPastDescription() {
			if (TargetStage == 0) {
				return GetDescription(TargetStage);
			} else {
				return GetDescription(TargetStage - 1);
			}
		}

		public string GetPastTitle() {
			if (TargetStage == 0) {
				return GetTitle(TargetStage);
			} else {
				return GetTitle(TargetStage - 1);
			}
		}

		public abstract void checkStages();

		protected int getGoldReward(int stage) {
			return goldRewards[stage];
		}

		/// <summary>
		/// Returns 0 once every rewarded stage has been claimed.
		/// </summary>
		public int GetCurrentGoldReward() {
			if (ClaimedStage < goldRewards.Length) {
				return getGoldReward(ClaimedStage);
			} else {
				return 0;
			}
		}

		public abstract void SetProgress(object amount);

		public abstract void SetProgressIfGreater(object amount);

		public abstract void AddToProgress(object amount);

		public abstract void IncrementByOne();

		public abstract void Fulfill();

		public abstract int GetStagesReached();

		public abstract int GetStagesCount();

		public int GetStagesClaimed() {
			return ClaimedStage;
		}

		/// <summary>
		/// Advances one stage per call and raises StageClaimedEvent only on success; with
		/// TargetStage 2 and ClaimedStage 0, two calls return true and a third returns false.
		/// </summary>
		public bool Claim() {
			if (ClaimedStage < TargetStage) {
				ClaimedStage++;
				dispatchStageClaimedEvent();
				return true;
			} else {
				return false;
			}
		}

		public abstract bool IsCompleted();

		/// <summary>
		/// Each call adds another subscription, so registering the same callback twice makes it
		/// fire twice.
		/// </summary>
		public void AddStageReachedCallback(System.Action<IAchievementData> callback) {
			StageReachedEvent += new EventAction(callback);
		}

		public void AddStageClaimedCallback(System.Action<IAchievementData> callback) {
			StageClaimedEvent += new EventAction(callback);
		}

		public void AddTrophyEarnedCallback(System.Action<AchievementIds, string, double> callback) {
			EarnedTrophyEvent += new EventTrophiesAction(callback);
		}

		/// <summary>
		/// The null check makes dispatching with no subscribers a no-op.
		/// </summary>
		protected void dispatchStageReachedEvent() {
			if (StageReachedEvent != null) {
				StageReachedEvent(this);
			}
		}

		protected void dispatchStageClaimedEvent() {
			if (StageClaimedEvent != null) {
				StageClaimedEvent (this);
			}
		}

		protected void dispatchTrophyEarnedEvent(AchievementIds achievementId, string achievementTrophyType, double achProgress) {
			if (EarnedTrophyEvent != null) {
				EarnedTrophyEvent(achievementId, achievementTrophyType, achProgress);
			}
		}

		public abstract double GetStageGoal(int stage);

		public abstract List<TrophyInfo> GetTrophiesAll();
		public abstract List<TrophyInfo> GetTrophiesReached();

		public abstract void LoadProgress(IAchievementData newData);

	}
}
