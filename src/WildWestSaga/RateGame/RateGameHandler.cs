/*
 * Decides when to show the rate pop-up and rewards the player once they go to rate. A counter
 * stored under "rateGame" holds how many times the pop-up has been shown, with -1 meaning done. On
 * first run it checks at once; if the stored counter is positive, it checks after 10 s; game
 * resets check again. Pressing rate marks it done, opens the store page and grants gold when the
 * app regains focus or resumes.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Pioneers;
using WildWestSaga.Businesses;
using WildWestSaga.ScriptManagers;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.RateGame
{
	public class RateGameHandler : MonoBehaviour
	{
		[SerializeField]
		private PioneersManager pionMan;
		[SerializeField]
		private BusinessesManager colman;
		[SerializeField]
		private RateGamePopUpHandler popUp;
		[SerializeField]
		private GameManager gm;
		[SerializeField]
		private ShopManager shopMan;

		private const string PREFS_NAME ="rateGame";
		private const int COMPLETED_STEP = -1;
		private const int DAYS_TO_REASK = 3;
		private const int RESET_INDEX_TO_ASK_RATE = 2;
    
		/// <summary>
		/// Times the pop-up has been shown, or COMPLETED_STEP once the player chose to rate.
		/// </summary>
		private int repeat;

		private bool showThanksOnReturn;

		private bool rewardGranted = false;
		private const int GOLD_TO_GIVE = 50;

		public bool IsCompleted
        {
			get
            {
				return repeat == COMPLETED_STEP;
            }
        }

		private void Awake()
        {
			gm.ResetEvent += new GameManager.Action(onReset);
		}

		private void Start()
		{
			popUp.RatePressedEvent += new RateGamePopUpHandler.Action(onRatePressed);
			if(ObscuredPrefs.HasKey(PREFS_NAME))
			{
				repeat = ObscuredPrefs.GetInt(PREFS_NAME);
				if(repeat > 0)
				{
					scheduleCheck(10);
				}
			}
			else
			{
				repeat = 0;
				checkPopUp();
			}
		}

		private void OnApplicationFocus(bool hasFocus)
		{
			// Focus and resume may both fire; rewardGranted keeps the gold to one grant.
			if(showThanksOnReturn && hasFocus)
			{
				grantRateReward();
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if(showThanksOnReturn && !pause)
			{
				grantRateReward();
			}
		}

		private void grantRateReward()
        {
			if (!rewardGranted)
			{
				rewardGranted = true;
				shopMan.GrantFreeGold(GOLD_TO_GIVE);
				popUp.ShowThankRatePopUp();
			}
		}
		

		private void scheduleCheck(int delay)
		{
			Invoke("checkPopUp", delay);
		}

		private void onRatePressed()
		{
			repeat = COMPLETED_STEP;
			ObscuredPrefs.SetInt(PREFS_NAME, repeat);
			Application.OpenURL("market://details?id=com.belritia.wildwestsaga");
			showThanksOnReturn = true;
		}

		private void checkPopUp()
		{
			
			if(repeat == 0) {
				// First ask comes once CityIndex passes 2; later asks come at CityIndex
				// repeat*10-1, e.g. 9 after the first showing and 19 after the second, each after
				// 30 s.
				if (pionMan.CurrentData.CityIndex > 2) {
					Invoke("showPopUp", 30);
				}
			}
			else if (repeat != COMPLETED_STEP && (pionMan.CurrentData.CityIndex == (repeat * 10) - 1))
			{
				Invoke("showPopUp", 30);
			}
		}

		private void showPopUp()
		{
			// Retries every 10 s while any window is open.
			if (WindowHandlerBase.HasOpenWindows())
            {
				Invoke("showPopUp", 10);
			}
			else
            {
				// The counter is bumped and saved before the pop-up is shown.
				repeat++;
				ObscuredPrefs.SetInt(PREFS_NAME, repeat);
				popUp.Show();
			}
		}

		private void onReset()
		{
			// Pending checks and pop-ups are cancelled before checking again.
			CancelInvoke();
			checkPopUp();
		}
	}
}
