/*
 * Drives one purchasable outlaw poster in the store. It holds a cost set from outside, a cost
 * type, a role and an index into the active businesses, and renders them as cost and description
 * text. A poster click only raises OnBuyRequest so a listener can check funds. The purchase itself
 * is signalled through OnBought when BuyManager is called. CheckAvailability compares an amount
 * with Cost and switches the button, buy marker and icon tint when availability changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Outlaws
{
	public class OutlawHandler : MonoBehaviour
	{
		public CostType TypeOfCost {
			get { return typeOfCost; }
		}

		/// <summary>
		/// Zero until SetCost runs, and SetCost does not refresh the text, so UpdateText must run
		/// again after changing it.
		/// </summary>
		public double Cost { get; private set; }

		public int ReferencedMiner {
			get { return referencedMiner; }
		}

		public ManagerRole Role {
			get { return role; }
		}

		public delegate void BoughtAction (OutlawHandler managerRef);

		public event BoughtAction OnBought;
		/// <summary>
		/// Raised by poster clicks; it buys nothing, so a listener has to call BuyManager for
		/// OnBought to fire.
		/// </summary>
		public event BoughtAction OnBuyRequest;

		[SerializeField]
		ComponentsReferences componentsRefs;

		[SerializeField]
		CostType typeOfCost;

		[SerializeField]
		int referencedMiner;

		[SerializeField]
		NameList collectorNames;

		[SerializeField]
		private ManagerRole role;

		[System.Serializable]
		struct ComponentsReferences
		{
			public Image IconImg;
			public GameObject BuyGo;
			public Text CostText;
			public Text NameText;
			public Text DescriptionText;
			public Button posterBtn;
		}

		public enum ManagerRole
		{
			Manager,			//Increases automatically the collection of cash of a city.
			Accountant,
			Discount,
			EZ_Upgrader,		//Gives the player the power to upgrade cities by pressing the upgrade city button
			Quick_Buy,
		}

		private void Awake()
		{
			componentsRefs.posterBtn.onClick.AddListener (() => { buyRequest(); });
		}

		void Start()
		{
			UpdateText ();
		}

		public void UpdateText()
		{
			InfiniteNumber cost = new InfiniteNumber(Cost);
			string costStr;
			switch (typeOfCost)
			{
			  case CostType.Cash:
				costStr = "$ " + cost.ToStringMinimal();
				break;
			  case CostType.Investors:
                    // Below 1000 the formatter gets its extra arguments; at 1000 or above the
                    // default call is used.
                    if(cost.Amount < 1000)
                    {
                        costStr = cost.ToStringMinimal(string.Empty, true) + "\nPioneers";
                    }
                    else
                    {
                        costStr = cost.ToStringMinimal() + "\nPioneers";
                    }
				break;
			  // An unlisted cost type still shows a bare number and is logged as an exception
			  // without being thrown.
			  default:
				costStr = cost.ToStringMinimal();
				Debug.LogException (new System.Exception ("Unused cost type: " + typeOfCost));
				break;
			}

			componentsRefs.CostText.text = costStr;

			switch (role)
			{
			case ManagerRole.Manager:
				// The name lookup goes through two indexes: with referencedMiner 2 and
				// ActiveBusinessIds[2] = 5, Names[5] is shown.
				componentsRefs.DescriptionText.text = "Runs " + collectorNames.Names [GameProgressStatics.ActiveBusinessIds[referencedMiner]];
				break;
			case ManagerRole.Accountant:
				componentsRefs.DescriptionText.text = collectorNames.Names[GameProgressStatics.ActiveBusinessIds[referencedMiner]] + "\nCash/Sec, 99.99% Cheaper\n& Time increase x10";
				break;
			case ManagerRole.Discount:
				//Increased amount, quicker collection time
				componentsRefs.DescriptionText.text =  collectorNames.Names[GameProgressStatics.ActiveBusinessIds[referencedMiner]] + "\n99.9999999% Cheaper\n& Time increase x33";
				break;
			case ManagerRole.EZ_Upgrader:
                    componentsRefs.DescriptionText.text = "Unlocks the Wild Upgrader!";
                    break;
			case ManagerRole.Quick_Buy:
				componentsRefs.DescriptionText.text = "Unlocks the Quick Buy Upgrades Button";
				break;
			default:
				Debug.LogError ("Uknown role: " + role);
				break;
			}
		}
		/// <summary>
		/// Takes given sprite and sets it as icon sprite.
		/// </summary>
		/// <param name="newIcon">Reference to new sprite.</param>
		public void SetIcon (Sprite newIcon)
		{
			componentsRefs.IconImg.sprite = newIcon;
		}

		/// <summary>
		/// Sets given new name.
		/// </summary>
		/// <param name="newName">New name of the manager.</param>
		public void SetName (string newName)
		{
			componentsRefs.NameText.text = newName;
		}

		public void ResetAvailability ()
		{
			// Forces the locked look regardless of the current state. Because changeAvailability
			// acts only on a state change, the next CheckAvailability with enough funds unlocks
			// the poster again.
			componentsRefs.posterBtn.interactable = false;
			componentsRefs.BuyGo.SetActive (false);
			componentsRefs.IconImg.color = Color.black;
		}

		void changeAvailability (bool isAvailable)
		{
			if (componentsRefs.posterBtn.interactable != isAvailable)
			{
				componentsRefs.posterBtn.interactable = isAvailable;

				if (isAvailable)
				{
					componentsRefs.BuyGo.SetActive (true);
					componentsRefs.IconImg.color = Color.white;
				} else
				{
					componentsRefs.BuyGo.SetActive (false);
					componentsRefs.IconImg.color = Color.black;
				}

			}
		}

		void buyClicked()
		{
			dispatchBuyEvent ();
		}

		void buyRequest ()
		{
			if (OnBuyRequest != null)
			{
				OnBuyRequest (this);
			}
		}

		public void BuyManager ()
		{
			dispatchBuyEvent ();
		}

		/// <summary>
		/// Stores nothing; it only rereads ActiveBusinessIds by refreshing the text.
		/// </summary>
		public void SetActiveBusinessIds () {
			UpdateText ();
		}

		void dispatchBuyEvent ()
		{
			if (OnBought != null)
			{
				OnBought (this);
			}
		}

		public void SetCost (double newCost)
		{
			Cost = newCost;
		}

		public bool CheckAvailability (InfiniteNumber amount)
		{
			// The test is >=, so an amount exactly equal to Cost counts as available.
			bool isAvailable = amount.Amount >= Cost;
			changeAvailability (isAvailable);
			return isAvailable;
		}
	}
}
