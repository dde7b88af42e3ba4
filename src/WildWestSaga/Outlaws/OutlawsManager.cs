using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.ScriptManagers;
using WildWestSaga.Tutorial.Conditions;

namespace WildWestSaga.Outlaws
{
	/// <summary>
	/// Owns every character poster. Indexes in managers, managersCosts, ListBought and canBeBought
	/// refer to the same character.
	/// </summary>
	public class OutlawsManager : WildWestSaga.ScriptManagers.ManagerNotificationBase
	{
		[SerializeField]
		OutlawHandler[] managers;

		/// <summary>
		/// //Determines if the manager for the given index has been bought
		/// </summary>
		public bool[] ListBought { get; private set; }

		/// <summary>
		/// The cost of the manager with the given index
		/// </summary>
		[Tooltip ("Costs of the outlaws.")]
		[SerializeField]
		DoubleList managersCosts;

		/// <summary>
		/// //Determines if the manager with the given index should be updated. May not be visible right away if not in range.
		/// </summary>
		bool[] canBeBought;

		/// <summary>
		/// Icons for the managers.
		/// </summary>
		[Tooltip ("Icons for the managers")]
		[SerializeField]
		SpritesArray[] managersIcons;

		/// <summary>
		/// //The managers names. We have several name sets, one for each city
		/// </summary>
		[Tooltip ("Names of the managers.")]
		[SerializeField]
		NameList[] managersNames;

		/// <summary>
		/// //The window that shows the managers window
		/// </summary>
		[Tooltip ("Reference to the window.")]
		[SerializeField]
		WildWestSaga.WindowHandlers.WindowHandlerBase window;

		/// <summary>
		/// Shows how many pioneers the player has.
		/// </summary>
		[Tooltip ("Shows how many pioneers the player has.")]
		[SerializeField]
		Text pioneersTxt;

		/// <summary>
		/// Reference to the horizontal grid with all the managers, so they can be resetted.
		/// </summary>
		[Tooltip ("Reference to the grid ")]
		[SerializeField]
		RectTransform gridT;

		/// <summary>
		/// Count of first-tier posters at indexes 0–9. Index 10 is not set in
		/// UpdateManagersForArea.
		/// </summary>
		const int JS_MANAGERS = 10;

		//Actions and action declarations

		/// <summary>
		/// Called when a manager has been bought.
		/// </summary>
		public event ActionOutlawBought BoughtOutlawEvent;
		public delegate void ActionOutlawBought(OutlawHandler boughtOutlaw);
		public delegate void ActionCost (InfiniteNumber cost);
		public delegate void ActionMinerCost (int minerIndex, InfiniteNumber cost);

		public event ActionCost BoughtEZUpgraderEvent;

		public OutlawHandler[] Managers 
		{
			get
			{
				return managers; 
			}
		}

		/// <summary>
		/// Called when any manager has been bought, to give signal that save should be done.
		/// </summary>
		public event System.Action BoughtEvent;


		private void Awake ()
		{
			canBeBought = new bool [managers.Length];

			for (int i = 0; i < canBeBought.Length; i++)
			{
				canBeBought [i] = false;
			}

			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				// managersCosts must hold at least as many numbers as there are managers.
				managers [i].SetCost (managersCosts.Numbers [i]);
				managers [i].OnBuyRequest += onManagerBuyRequest;
				managers [i].OnBought += onManagerBought;

			}

			ListBought = new bool[managers.Length];

			window.ShowWindowEvent += onShowWindow;

			// Shares the live ListBought array with the tutorial, so later writes are seen there
			// too.
			TutorialCondition.UpdateManagersBought (ListBought);
		}

		private void Start ()
		{
			
			UpdateManagersForArea ();
		}

		void Update ()
		{
			//Update pioneers text
			pioneersTxt.text = ManagerBase.moneyHandler.InvestorsManager.GetPioneersAvailable().ToStringMinimal();

			updateManagersBtn ();

		}

		void onManagerBuyRequest (OutlawHandler managerRef)
		{
			switch (managerRef.TypeOfCost)
			{
			  case CostType.Cash:
				// The cash branch buys immediately, while the pioneer branch buys only once the
				// spend check calls back.
				if (ManagerBase.moneyHandler.HasEnoughCash (managerRef.Cost))
				{
					managerRef.BuyManager ();
				}
				break;
			  case CostType.Investors:
				if (ManagerBase.moneyHandler.InvestorsManager.HasEnoughPioneers (managerRef.Cost))
				{
					ManagerBase.moneyHandler.InvestorsManager.CheckSafetyToSpendInvestors (managerRef.Cost, () => { SetManagerBought (managerRef); });
				}
				break;
			  default:
				Debug.LogException (new System.Exception ("Uknown manager role: " + managerRef.Role));
				break;
			}
		}

		void onManagerBought (OutlawHandler outlawRef)
		{
			// Finds the index by reference, so a poster not in the managers array is not marked as
			// bought, but it is still hidden and its events still fire.
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				if (managers [i] == outlawRef)
				{
					ListBought [i] = true;
					break;
				}
			}

			if (BoughtOutlawEvent != null) BoughtOutlawEvent.Invoke (outlawRef);

			// Hides the bought poster. ResetAllManagers is what shows it again.
			outlawRef.gameObject.SetActive (false);
			if (BoughtEvent != null) {
				BoughtEvent (); //Signal the change
			}

			TutorialCondition.UpdateManagersBought (ListBought);

		}

		//to be called by the new game function, resets the managers
		public override void Reset (bool withGold) 
		{
			// A reset with gold keeps the hired characters.
			if (!withGold)
			{
				ResetAllManagers ();
			}

		}

		//change the sprites to correspond to the correct area
		public void UpdateManagersForArea ()
		{
			// Layout of the tiers: slots 0–9 take sprite and name 0 of each active business, slot
			// 11 takes entry 21, slots 21 down to 12 take set 1 in reverse order, and slots 22–31
			// take set 2. The managers array needs at least 32 entries, and slot 11 is not
			// null-checked.
			for (int i = 0; i < JS_MANAGERS; i++)
			{
				if (managers [i] == null) continue;

				managers [i].SetIcon (managersIcons [GameProgressStatics.ActiveBusinessIds[i]].Sprites [0]);
				managers [i].SetName (managersNames [GameProgressStatics.ActiveBusinessIds[i]].Names [0]);
			}

			managers [11].SetIcon (managersIcons [21].Sprites [0]);
			managers [11].SetName (managersNames [21].Names [0]);

			// Reverse fill, so slot 21 matches business 0 and slot 12 matches business 9.
			for (int i = 21, j = 0; i >= 12; i--, j++)
			{
				if (managers [i] == null) continue;

				managers [i].SetIcon (managersIcons [GameProgressStatics.ActiveBusinessIds[j]].Sprites [1]);
				managers [i].SetName (managersNames [GameProgressStatics.ActiveBusinessIds[j]].Names [1]);
			}

			for (int i = 22, j = 0; i < 32; i++, j++)
			{
				if (managers [i] == null) continue;

				managers [i].SetIcon (managersIcons [GameProgressStatics.ActiveBusinessIds[j]].Sprites [2]);
				managers [i].SetName (managersNames [GameProgressStatics.ActiveBusinessIds[j]].Names [2]);
			}
		}

		//This action resets the button in the store that represents the manager
		void ResetAllManagers ()
		{
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				managers [i].gameObject.SetActive (true);
			}

			for (int i = 0; i < ListBought.Length; i++)
			{
				ListBought [i] = false;
			}

			TutorialCondition.UpdateManagersBought (ListBought);
		}

		/// <summary>
		/// Shouldn't happen!! Only for debugging
		/// </summary>
		public void SetManagerBought(int index)
		{
			managers [index].BuyManager ();
		}

		/// <summary>
		/// A nonzero value at index i marks manager i as bought, replaying the bought event for
		/// each one. The bought array must not be longer than managers.
		/// </summary>
		public void SetManagersBought (int[] bought)
		{
			ResetAllManagers ();
			for (int i = 0; i < bought.Length; i++)
			{
				if (bought [i] != 0)
				{
					if (managers [i] == null) continue;
					managers [i].BuyManager ();
				}

			}
		}

		public void SetManagerBought(OutlawHandler managerRef)
		{
			managerRef.BuyManager ();
		}

		/// <summary>
		/// //Called on new game and when adding or removing a city. Returns the ui of the managers to default and then updates managers visibility
		/// </summary>
		public override void RecalculateArea ()
		{
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				managers [i].SetActiveBusinessIds ();
			}

			UpdateManagersForArea ();

		}

		void updateManagersBtn ()
		{
			bool thereIsManagerCash = false;
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				// Only posters not yet bought affect the notification.
				if (!ListBought [i])
				{

					bool isCanBought = false;

					switch (managers [i].TypeOfCost)
					{
					  case CostType.Cash:
						isCanBought = managers [i].CheckAvailability (ManagerBase.moneyHandler.Cash);
						break;
					  case CostType.Investors:
						isCanBought = managers [i].CheckAvailability (ManagerBase.moneyHandler.InvestorsManager.GetPioneersAvailable ());
						break;
					  default:
						Debug.LogException (new System.Exception ("Uknown manager role: " + managers [i].Role));
						break;
					}

					// Only cash-priced characters can keep the notification on. Pioneer ones being
					// affordable alone clears it below.
					if (!thereIsManagerCash && isCanBought && managers [i].TypeOfCost != CostType.Investors) thereIsManagerCash = true;


					if (canBeBought [i] != isCanBought)
					{
						canBeBought [i] = isCanBought;

						// The notification is raised only when a poster newly becomes affordable,
						// not again every frame.
						if (isCanBought) HasUnlocked = true;
					}


				}
			}

			if (!thereIsManagerCash) HasUnlocked = false;

		}

		/// <summary>
		/// Opening the window clears the notification and greys every poster, so the next Update
		/// repaints the affordable ones. It also scrolls the grid back to the start.
		/// </summary>
		void onShowWindow ()
		{
			for (int i = 0; i < managers.Length; i++)
			{
				if (managers [i] == null) continue;

				managers [i].ResetAvailability ();
			}

			HasUnlocked = false;
			gridT.anchoredPosition = Vector2.zero;

		}

		/// <summary>
		/// Replaces the array without resizing ListBought or canBeBought or rewiring events, so the
		/// new array must match the old length and the buttons must already be subscribed.
		/// </summary>
		public void RefreshManagerButtons (OutlawHandler[] newManagerButtons)
		{
			managers = newManagerButtons;
		}

		/// <summary>
		/// Returns outlaw handlers that are sorted by cost from lowest to highest.
		/// </summary>
		/// <returns>The managers by cost.</returns>
		public System.Collections.Generic.List<OutlawHandler> GetManagersByCost ()
		{
			System.Collections.Generic.List<OutlawHandler> sortedManagers = new System.Collections.Generic.List<OutlawHandler>(managers);

			// Null entries sort first. The rest are ordered by ascending Cost.
			sortedManagers.Sort((x, y) => x == null ? (y == null ? 0 : -1) : (y == null ? 1 : x.Cost.CompareTo(y.Cost)));
			return sortedManagers;
		}
	}
}
