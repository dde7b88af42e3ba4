/*
 * Runs a timed profit multiplier that cycles through an active run, a cooldown and a ready state,
 * all timed from UTC ticks stored in a ProfitBoosterData. Update calls UpdateCountdown every
 * frame. UpdateCountdown draws the time left on the text and slider, and it moves to the next
 * state when a span reaches zero: a finished run goes to cooldown (or straight to ready if
 * bought), and a finished cooldown sets the ready flag. ButtonPressed starts a free run when
 * ready; otherwise its clicks lengthen a free run or shorten the cooldown. While a run is active,
 * ad handlers shift the start timestamp by the time spent in an ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga
{
	public class ProfitBoosterHandler : MonoBehaviour
	{
		public delegate void Action();
		public event Action BoosterChangedEvent;

		static readonly int	BONUS_ACTIVE_PARAM	= Animator.StringToHash("bonus_active");
		static readonly int	IS_CLOSED_PARAM	= Animator.StringToHash("isClosed");
		static readonly int POKE_PARAM = Animator.StringToHash("poke");

		ProfitBoosterData data;

		[SerializeField]
		int	cooldownMinutesDuration;
		/// <summary>
		/// Cooldown length in ticks, set in Awake and added to the last surge timestamp to find
		/// when the cooldown ends.
		/// </summary>
		long cooldownMinutesDurationTicks;

		[SerializeField]
		int	boosterDurationInSeconds;
		[SerializeField]
		int	boosterMultiplier;
		[SerializeField]
		int secondsEarnedWithClick;

		bool isBoosterActive;
		bool isBoosterReady;
		bool isWatchingAd;
		long adStartTs;

		[SerializeField]
		Text countdownText;
		[SerializeField]
		Slider countdownSlider;
		[SerializeField]
		Image sliderFill;
		[SerializeField]
		Color32 boughtFillClr;
		[SerializeField]
		Color32 freeFillCrl;

		Animator pianoAnimator;

		#region Properties

		public ProfitBoosterData Data
		{
			get
			{
				if (data == null)
				{
					data = new ProfitBoosterData();
				}
				return data;
			}
			// Restores state from saved data and marks the booster active only if the saved run
			// still has time left. It uses pianoAnimator, so it must run after Awake.
			// BoosterChangedEvent fires even when value is null.
			set
			{
				if (value != null)
				{
					data = value;

					TimeSpan countDownSpan = (new TimeSpan(data.LastProfitSurgeTs + data.BoosterDurationInTicks - DateTime.UtcNow.Ticks));

					//Clicks reduce countdown
					if (data.ClicksToSpeedCooldown > 0)
					{
						// Each saved click adds one second, then the total is capped in whole
						// seconds. For example, 5 s left plus 40 clicks gives 45 s, which is cut
						// to 30 s if the run length is 30.
						countDownSpan += new TimeSpan(0, 0, 0, data.ClicksToSpeedCooldown);
						countDownSpan = new TimeSpan(0,
						                             0,
						                             0,
						                             Math.Min((int)countDownSpan.TotalSeconds, boosterDurationInSeconds));
					}

					if (countDownSpan.Ticks > 0)
					{
						isBoosterActive = true;
					}
					else
					{
						isBoosterActive = false;
					}

					checkPianoFillColor();

					pianoAnimator.SetBool(BONUS_ACTIVE_PARAM, isBoosterActive);
					pianoAnimator.SetBool(IS_CLOSED_PARAM, !isBoosterActive);
				}


				if (BoosterChangedEvent != null)
				{
					BoosterChangedEvent();
				}
			}
		}

		public int BoosterMultiplier
		{
			get
			{
				// Returns 1 when no run is active, so the value can be applied as a multiplier in
				// every state.
				return isBoosterActive ? boosterMultiplier : 1;
			}
		}

		public bool IsBoosterActive
		{
			get
			{
				return isBoosterActive;
			}
		}

		public bool IsBoosterReady
		{
			get
			{
				return isBoosterReady;
			}
		}
		#endregion

		void Awake()
		{
			data = new ProfitBoosterData();

			// Backdates the last surge by a full cooldown, so the cooldown has already passed and
			// the first UpdateCountdown marks the booster ready.
			data.LastProfitSurgeTs = (DateTime.UtcNow - new TimeSpan(0, cooldownMinutesDuration, 0)).Ticks;
			data.ClicksToSpeedCooldown = 0;

			isWatchingAd = false;
			isBoosterActive = false;

			cooldownMinutesDurationTicks = new TimeSpan(0, cooldownMinutesDuration, 0).Ticks;

			pianoAnimator = GetComponent<Animator>();
		}


		void Update()
		{
			UpdateCountdown();
		}

		#region Ads events
		void onAdWatchError()
		{
			if (isWatchingAd)
			{
				calculateAdDuration();
			}
		}

		void onAdWatched()
		{
			if (isWatchingAd)
			{
				calculateAdDuration();
			}
		}

		/// <summary>
		/// Moves the run's start forward by the time the ad was on screen, so a 30 s ad makes the
		/// run end 30 s later. Both the watched and the error handlers call this, and only while
		/// isWatchingAd is set.
		/// </summary>
		void calculateAdDuration()
		{
			var adEndTs = DateTime.UtcNow.Ticks;
			var adSpentTime = adEndTs - adStartTs;

			//Recalculate time to include time in the ad
			data.LastProfitSurgeTs += adSpentTime;

			isWatchingAd = false;
		}

		void onShowingAd()
		{
			isWatchingAd = true;

			adStartTs = DateTime.UtcNow.Ticks;
		}
		#endregion

		void checkPianoFillColor()
		{
			if (isBoosterActive)
			{
				sliderFill.color = data.IsBought ? boughtFillClr : freeFillCrl;
			}
			else
			{
				sliderFill.color = freeFillCrl;
			}
		}

		public void UpdateCountdown()
		{
			if (isBoosterActive)
			{
				TimeSpan countDownSpan = (new TimeSpan(data.LastProfitSurgeTs + data.BoosterDurationInTicks - DateTime.UtcNow.Ticks));


				if (data.ClicksToSpeedCooldown > 0)
				{
					// Each click adds one second, capped at the configured run length in
					// milliseconds, so clicks top a run up but never past a full free run.
					countDownSpan += new TimeSpan(0, 0, 0, data.ClicksToSpeedCooldown);
					countDownSpan = new TimeSpan(0,
					                             0,
					                             0,
					                             0,
					                             Mathf.Min((int)countDownSpan.TotalMilliseconds, boosterDurationInSeconds * 1000));
				}

				if (countDownSpan.Ticks > 0)
				{
					if (data.IsBought)
					{
						// Hours come from TotalHours rather than the 0 to 23 Hours field, so
						// bought runs longer than a day still show correctly. A free run with 30.9
						// s left shows 30s.
						countdownText.text = string.Format("{0}:{1:00}:{2:00}", Math.Truncate(countDownSpan.TotalHours), countDownSpan.Minutes, countDownSpan.Seconds);
					}
					else
					{
						countdownText.text = Math.Truncate(countDownSpan.TotalSeconds) + "s";
					}
					countdownSlider.value = (float)countDownSpan.Ticks / data.BoosterDurationInTicks;
				}
				else
				{
					// countDownSpan is zero or negative here, so this timestamp is when the run
					// actually ran out, not the current frame, and the cooldown counts from that
					// moment.
					// While an ad shows, deactivation is refused and the run stays active.
					if (deactivateBooster(DateTime.UtcNow.Ticks + countDownSpan.Ticks) && data.IsBought)
					{
						// A bought run that ends skips the cooldown and goes straight to ready.
						MakeBoosterReady();
					}
				}
			}
			else
			{
				TimeSpan countDownSpan = (new TimeSpan(data.LastProfitSurgeTs + cooldownMinutesDurationTicks - DateTime.UtcNow.Ticks));
				//Clicks reduce countdown
				countDownSpan -= new TimeSpan(0, 0, data.ClicksToSpeedCooldown);

				if (countDownSpan.Ticks > 0)
				{
					countdownText.text = string.Format("{0:00}:{1:00}:{2:00}", countDownSpan.Hours, countDownSpan.Minutes, countDownSpan.Seconds);
					// Fraction of the cooldown already passed: with a 60 minute cooldown and 15
					// minutes left, the slider shows 0.75.
					countdownSlider.value = (float)((this.cooldownMinutesDuration - countDownSpan.TotalMinutes) / this.cooldownMinutesDuration);

					if (isBoosterReady)
					{
						isBoosterReady = false;
						pianoAnimator.SetBool(IS_CLOSED_PARAM, !isBoosterReady);
					}
				}
				else
				{
					// Text and slider are written once on reaching ready, not every frame.
					if (countdownSlider.value != 1f)
					{
						countdownSlider.value = 1f;
						countdownText.text = "READY!";
					}

					if (!isBoosterReady)
					{
						isBoosterReady = true;
						pianoAnimator.SetBool(IS_CLOSED_PARAM, !isBoosterReady);
					}
				}
			}
		}

		/// <summary>
		/// Ends a free active run with a timestamp backdated by one cooldown, so the next update
		/// finds the booster ready. A bought active run keeps going. With no active run, the
		/// cooldown is skipped.
		/// </summary>
		public void ResetProfitBooster()
		{
			if (isBoosterActive)
			{
				if (!data.IsBought)
				{
					deactivateBooster((DateTime.UtcNow - new TimeSpan(0, cooldownMinutesDuration, 0)).Ticks);
				}
			}
			else
			{
				MakeBoosterReady();
			}
		}

		/// <summary>
		/// Only clears the active flag and backdates the timestamp; isBoosterReady and the
		/// animator's closed state change on the next UpdateCountdown.
		/// </summary>
		public void MakeBoosterReady()
		{
			isBoosterActive = false;
			this.data.LastProfitSurgeTs = (DateTime.UtcNow - new TimeSpan(0, cooldownMinutesDuration, 0)).Ticks;

			checkPianoFillColor();
		}

		/// <summary>
		/// Taps during a bought run do nothing. Taps during a free run extend it, and taps during
		/// cooldown shorten it and play the poke animation.
		/// </summary>
		public void ButtonPressed()
		{
			if (isBoosterActive)
			{
				if (!data.IsBought)
				{
					speedCooldown();
				}
			}
			else if (isBoosterReady)
			{
				ActivateBooster(boosterDurationInSeconds, false);
			}
			else
			{
				speedCooldown();
				pianoAnimator.SetTrigger(POKE_PARAM);
			}
		}

		/// <summary>
		/// Counts a click only while the run time left plus the clicks so far stays under
		/// boosterDurationInSeconds; each counted click also advances two achievements.
		/// </summary>
		void speedCooldown()
		{
			TimeSpan countDownSpan = (new TimeSpan(data.LastProfitSurgeTs + data.BoosterDurationInTicks - DateTime.UtcNow.Ticks));
			countDownSpan += new TimeSpan(0, 0, data.ClicksToSpeedCooldown);

			if (countDownSpan.TotalSeconds < boosterDurationInSeconds)
			{
				data.ClicksToSpeedCooldown++;

				Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Tap_Achievements).IncrementByOne();
				Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Piano_Player).IncrementByOne();
			}
		}

		/// <summary>
		/// Starts the cooldown from deactivatedTs, clears clicks and run length, and drops the ad
		/// handlers. Returns false and changes nothing while an ad is showing.
		/// </summary>
		bool deactivateBooster(long deactivatedTs)
		{
			if (!isWatchingAd)
			{
				isBoosterActive = false;
				isBoosterReady = false;
				data.ClicksToSpeedCooldown = 0;
				data.BoosterDurationInTicks = 0;
				checkPianoFillColor();

				pianoAnimator.SetBool(BONUS_ACTIVE_PARAM, isBoosterActive);
				pianoAnimator.SetBool(IS_CLOSED_PARAM, !isBoosterReady);

				data.LastProfitSurgeTs = deactivatedTs;

				removeAdListeners();

				if (BoosterChangedEvent != null)
				{
					BoosterChangedEvent();
				}

				return true;
			}
			return false;
		}

		#region Ads Events
		void addAdListeners()
		{
			// Removing first keeps repeated calls from subscribing the same handlers twice.
			removeAdListeners();

			AdsFramework.AdsFrameworkManagerAdapter.Instance.ShowingAd += onShowingAd;
			AdsFramework.AdsFrameworkManagerAdapter.Instance.AdWatchedEvent += onAdWatched;
			AdsFramework.AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent += onAdWatchError;
		}

		void removeAdListeners()
		{
			AdsFramework.AdsFrameworkManagerAdapter.Instance.ShowingAd -= onShowingAd;
			AdsFramework.AdsFrameworkManagerAdapter.Instance.AdWatchedEvent -= onAdWatched;
			AdsFramework.AdsFrameworkManagerAdapter.Instance.AdWatchErrorEvent -= onAdWatchError;
		}
		#endregion

		/// <summary>
		/// The stored length is secondsDuration plus one second, so 30 becomes 31 s. Activating the
		/// same kind while active adds that length without moving the start time; a different kind,
		/// or no active run, restarts from now. Clicks reset in both cases.
		/// </summary>
		public void ActivateBooster(int secondsDuration, bool isBought)
		{
			if (!isBoosterActive)
			{
				addAdListeners();
			}

			data.ClicksToSpeedCooldown = 0;

			if (isBoosterActive && data.IsBought == isBought)
			{
				data.BoosterDurationInTicks += new TimeSpan(0, 0, secondsDuration + 1).Ticks;
			}
			else
			{
				isBoosterActive = true;
				data.BoosterDurationInTicks = new TimeSpan(0, 0, secondsDuration + 1).Ticks;
				data.IsBought = isBought;
				checkPianoFillColor();

				pianoAnimator.SetBool(IS_CLOSED_PARAM, false);
				pianoAnimator.SetBool(BONUS_ACTIVE_PARAM, isBoosterActive);


				data.LastProfitSurgeTs = DateTime.UtcNow.Ticks;
			}

			// Achievement progress grows by the requested seconds, not by the stored length.
			Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Piano_Player).AddToProgress(secondsDuration);

			if (BoosterChangedEvent != null)
			{
				BoosterChangedEvent();
			}
		}
	}
}
