using System;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using System.Collections.Generic;
using Achievements;
using CodeStage.AntiCheat.ObscuredTypes;

namespace HeroicDeeds
{
	/// <summary>
	/// Defines a specific heroic deed.
	/// </summary>
	public class HeroicDeedHandler : MonoBehaviour
	{
		#region Member Variables

		/// <summary>
		/// Reference to the icon of the achievement.
		/// </summary>
		[Tooltip("Reference to the icon of the achievement.")]
		[SerializeField]
		private Image icon = null;

		/// <summary>
		/// Reference to the bar sprite when the stage is completed.
		/// </summary>
		[SerializeField]
		private Sprite barCompleted = null;

		/// <summary>
		/// Reference to the bar sprite when the stage is still incompleted.
		/// </summary>
		[SerializeField]
		private Sprite barPartial = null;

		/// <summary>
		/// Reference to the icon of the sliderFill.
		/// </summary>
		[SerializeField]
		private Image sliderFill = null;

		/// <summary>
		/// Reference to the text of the title.
		/// </summary>
		[SerializeField]
		private Text titleTxt = null;

		/// <summary>
		/// Reference to the text of the description.
		/// </summary>
		[SerializeField]
		private Text descriptionTxt = null;

		/// <summary>
		/// Reference to the text of the stage.
		/// </summary>
		[SerializeField]
		private Text stageTxt = null;

		/// <summary>
		/// Progress bar for showing the progress of the achievements.
		/// </summary>
		[Tooltip("Progress bar for showing the progress of the achievements.")]
		[SerializeField]
		private Slider progressSlider = null;

		/// <summary>
		/// Shows the progress for the next goal.
		/// </summary>
		[Tooltip("Shows the progress for the next goal.")]
		[SerializeField]
		private Text progressTxt = null;

		/// <summary>
		/// Claim button to enable when a completed achievement is not claimed yet.
		/// </summary>
		[Tooltip("Claim button to enable when a completed achievement is not claimed yet.")]
		[SerializeField]
		private Button claimBtn = null;

		/// <summary>
		/// Reference to completed game object to show when the heroic deed is completed.
		/// </summary>
		[Tooltip("Reference to completed game object to show when the heroic deed is completed.")]
		[SerializeField]
		private GameObject completedImgGo = null;

		/// <summary>
		/// Text to show the amount of gold the player will earn when a reward is claimed.
		/// </summary>
		[Tooltip("Text to show the amount of gold the player will earn when a reward is claimed.")]
		[SerializeField]
		private Text rewardTxt = null;

        /// <summary>
        /// Reference to the prefab of the sprite to instantiate for the stage.
        /// </summary>
        [SerializeField]
        private GameObject stagePrefab = null;

        /// <summary>
        /// Reference to the RectTransform to instantiate the stage inside.
        /// </summary>
        [SerializeField]
        private RectTransform stagesParent = null;

        /// <summary>
        /// References to the image controller of the stages.
        /// </summary>
        private StageController[] stagesControllers;

		/// <summary>
		/// Returns the reference to the achievement data.
		/// </summary>
        public AchievementDataDouble AchievementRef { get; private set; }

		#endregion Member Variables

		#region Delegates and Events

		/// <summary>
		/// Delegate to when a reward is earned.
		/// </summary>
		public delegate void ActionReward(int gold);

		/// <summary>
		/// Event to notify when the reward is earned.
		/// </summary>
		public event ActionReward EarnRewardEvent;

		#endregion Delegates and Events

		#region Update and Get data

		/// <summary>
		/// Setups this instance with the achievement data.
		/// </summary>
		/// <param name="achievement">Reference to the base achievement.</param>
		public void SetUp(AchievementDataDouble achievement, Sprite achSprite)
		{
            //Update the UI
            stagesControllers = new StageController[achievement.GetStagesCount()];

            // Clears the stages from any earlier SetUp call, so calling it again does not stack
            // duplicates. Destroy takes effect at frame end, so old children linger until then.
            foreach (Transform child in stagesParent.transform)
            {
                Destroy(child.gameObject);
            }

            // A byte counter assumes there are at most 255 stages; more would wrap around and loop
            // forever.
            for (byte i = 0; i < stagesControllers.Length; ++i)
            {
                GameObject stageGo = Instantiate(stagePrefab);
                stagesControllers[i] = stageGo.GetComponent<StageController>();
                // The instance is parented after creation, so its scale and position are reset
                // afterwards to sit cleanly inside the layout.
                stageGo.transform.SetParent(stagesParent);
                stageGo.transform.localScale = Vector3.one;
                stageGo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            }

            //Setup the trophies among the stages of the achievement
            foreach (KeyValuePair<int, string> trophy in achievement.Trophies)
            {
                // Each trophy key is a stage index and must be below the stage count, or this
                // indexing throws.
                stagesControllers[trophy.Key].SetAsTrophy(true);
            }

            // UpdateData needs stagesControllers, so it must run after they are built.
            this.UpdateData(achievement);

            if (achSprite != null)
            {
                this.icon.sprite = achSprite;
                this.icon.SetNativeSize();
            }
        }

        /// <summary>
        /// Gets whether a reward needs to be claimed or not.
        /// </summary>
        /// <returns>If the player can claim a reward or it has already claimed it.</returns>
        public bool CanClaimReward()
        {
            // True while earned stages are ahead of claimed ones. Claiming one at a time moves
            // ClaimedStage up toward TargetStage.
            return AchievementRef.ClaimedStage < AchievementRef.TargetStage;
        }

        /// <summary>
        /// Gets a reference to the claim button game object.
        /// </summary>
        /// <returns>The claim button game object.</returns>
        public GameObject GetClaimButtonGo()
        {
            return claimBtn.gameObject;
        }

        /// <summary>
        /// Updates the UI with the new data and reference of the achievement.
        /// </summary>
        /// <param name="achievement">New data and reference of the achievement.</param>
        public void UpdateData(AchievementDataDouble achievement)
        {
            AchievementRef = achievement;

            titleTxt.text = achievement.GetCurrentTitle();

            // Once every stage is reached, shows count/count. Before that it shows claimed stages,
            // not reached ones.
            stageTxt.text = ((achievement.TargetStage >= achievement.GetStagesCount()) ? achievement.GetStagesCount().ToString() : achievement.ClaimedStage.ToString())
                + "/" + achievement.GetStagesCount().ToString();

            InfiniteNumber currentProgress = new InfiniteNumber(achievement.Progress);

            if (this.CanClaimReward())
            {
                this.claimBtn.interactable = true;
                this.rewardTxt.color = Color.white;
            }
            else
            {
                this.claimBtn.interactable = false;
                this.rewardTxt.color = new Color(0.73f, 0.78f, 0.8f);
            }

            // Claimable takes priority over completed. A finished achievement with unclaimed
            // stages still shows its Claim button.
            if (this.CanClaimReward())
            {
                // Shows the goal of the next unclaimed stage as fully reached (goal / goal).
                InfiniteNumber goal = new InfiniteNumber(achievement.StageGoals[achievement.ClaimedStage]);
                this.progressTxt.text = goal.ToStringMinimal("0.##", false, 3)
                    + " / " + goal.ToStringMinimal("0.##", false, 3);
                this.progressSlider.value = 1.0f;
                this.rewardTxt.text = achievement.GetCurrentGoldReward().ToString();
                this.descriptionTxt.text = achievement.GetCurrentDescription();

                if (!this.claimBtn.gameObject.activeSelf)
                {
                    this.claimBtn.gameObject.SetActive(true);
                }

                if (this.completedImgGo.activeSelf)
                {
                    this.completedImgGo.SetActive(false);
                }
            }
            else if (achievement.IsCompleted())
            {
                // Reads the last goal, which requires StageGoals to be non-empty.
                InfiniteNumber goal = new InfiniteNumber(achievement.StageGoals[achievement.StageGoals.Length - 1]);
                this.progressTxt.text = goal.ToStringMinimal("0.##", false, 3)
                    + " / " + goal.ToStringMinimal("0.##", false, 3);
                this.progressSlider.value = 1.0f;
                this.claimBtn.gameObject.SetActive(false);
                this.descriptionTxt.text = "Completed!";

                if (!this.completedImgGo.activeSelf)
                {
                    this.completedImgGo.SetActive(true);
                }
            }
            else
            {
                // ClaimedStage must be a valid goal index here. The bar fills only the span
                // between the previous goal, or 0, and the next one.
                InfiniteNumber goal = new InfiniteNumber(achievement.StageGoals[achievement.ClaimedStage]);
                InfiniteNumber lastGoal = achievement.ClaimedStage > 0
                    ? new InfiniteNumber(achievement.StageGoals[achievement.ClaimedStage - 1])
                    : new InfiniteNumber(0d);
                this.progressTxt.text = currentProgress.ToStringMinimal("0.##", false, 3)
                    + " / " + goal.ToStringMinimal("0.##", false, 3);
                // Example: previous goal 100, next goal 300, progress 200 gives
                // (200-100)/(300-100) = 0.5. Equal goals would divide by zero.
                this.progressSlider.value = (float)((currentProgress.Amount
                    - lastGoal.Amount) / (goal.Amount - lastGoal.Amount));
                this.rewardTxt.text = achievement.GetCurrentGoldReward().ToString();
                this.descriptionTxt.text = achievement.GetCurrentDescription();
            }

            // An exact float compare; it matches the 1.0f values set in the branches above.
            if (progressSlider.value == 1.0f)
            {
                sliderFill.sprite = barCompleted;
            }
            else
            {
                sliderFill.sprite = barPartial;
            }

            //Update the stages
            for (byte i = 0; i < stagesControllers.Length; ++i)
            {
                // Stages with an index below ClaimedStage are drawn as filled.
                stagesControllers[i].SetComplete(i < achievement.ClaimedStage);
            }
        }

        /// <summary>
        /// Claims the current unclaimed reward if possible.
        /// </summary>
        public void Claim()
        {
            if (CanClaimReward())
            {
                if (EarnRewardEvent != null)
                {
                    // The reward is read before Claim(), so the gold matches the stage being
                    // claimed and not the next one.
                    EarnRewardEvent(AchievementRef.GetCurrentGoldReward());
                }

                AchievementRef.Claim();
                // Refreshes the UI after claiming, which may move this deed to its next stage or
                // to completed.
                this.UpdateData(AchievementRef);
            }
            else
            {
                Debug.LogError("Could not claim achievement " + AchievementRef.Id + " for reward " + AchievementRef.ClaimedStage);
            }
        }

		#endregion Update and Get data
	}
}
