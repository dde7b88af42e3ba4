/*
 * Holds four panels for the rate flow, and each Show method activates exactly one of them. Yes
 * leads to the go-rate panel and No to the comments panel, each then raising its event. Rate only
 * raises RatePressedEvent, leaving the reaction to its listener. Each event is raised only when it
 * has a subscriber.
 */
using System;
using UnityEngine;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.RateGame
{
	public class RateGamePopUpHandler : MonoBehaviour
	{
    	public delegate void Action();
		public event Action NoPressedEvent;
		public event Action YesPressedEvent;
		public event Action RatePressedEvent;

		[SerializeField]
		private GameObject ratePopUpGo;
		[SerializeField]
		private GameObject commentsPopUpGo;
		[SerializeField]
		private GameObject goRatePopUpGo;
		[SerializeField]
		private GameObject thankRatePopUpGo;

		public void Show()
		{
			// Opens the window and always starts on the first question panel.
			GetComponent<WindowHandlerBase>().Show();
			ratePopUpGo.SetActive(true);
			commentsPopUpGo.SetActive(false);
			goRatePopUpGo.SetActive(false);
			thankRatePopUpGo.SetActive(false);
		}

		public void ShowCommentsPopUp()
		{
			ratePopUpGo.SetActive(false);
			commentsPopUpGo.SetActive(true);
			goRatePopUpGo.SetActive(false);
			thankRatePopUpGo.SetActive(false);
		}

		public void ShowGoRatePopUp()
		{
			ratePopUpGo.SetActive(false);
			commentsPopUpGo.SetActive(false);
			goRatePopUpGo.SetActive(true);
			thankRatePopUpGo.SetActive(false);
		}

		public void ShowThankRatePopUp()
		{
			ratePopUpGo.SetActive(false);
			commentsPopUpGo.SetActive(false);
			goRatePopUpGo.SetActive(false);
			thankRatePopUpGo.SetActive(true);
		}

		public void YesPressed()
		{
			ShowGoRatePopUp();
			if(YesPressedEvent != null)
            {
				YesPressedEvent();
            }
		}

		public void NoPressed()
		{
			ShowCommentsPopUp();
			if (NoPressedEvent != null)
			{
				NoPressedEvent();
			}
		}

		public void RatePressed()
		{
			if (RatePressedEvent != null)
			{
				RatePressedEvent();
			}
		}
	}
}
