/*
 * Represents one card pack in the shop window. On Start it takes its display name from names by
 * pack type and shows its chance table. CardsBoostWindowManager sets the price through UpdateCost.
 * AttemptToBuy, bound to the buy button, buys at once when free and asks for confirmation
 * otherwise. buyPack then raises BuyEvent with the cost and the chances.
 */
using UnityEngine;
using WildWestSaga.PopUp;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

namespace WildWestSaga.CardsBoost
{
    public class CardsBoostPackHandler : MonoBehaviour
    {
        [Tooltip("Defines the type of the pack and which cards does it provide.")]
        [SerializeField] private PackTypes packType;
        public PackTypes PackType { get { return packType;}}

        public delegate void ActionBuy(ObscuredInt cost, int[] chances);
        public event ActionBuy BuyEvent;
        [SerializeField] private CardsBoostBuyButtonHandler buyHandler;
        private CardsBoostChancesHandler chancesHandler;
        [Tooltip("Reference to the free stamp on the cards.")]
        [SerializeField] private GameObject freeStamp;
        [Tooltip("Names for each pack")]
        [SerializeField] private NameList names;
        [Tooltip("Chances for each card type.")]
        [SerializeField] private IntegerList chances;
        private ObscuredInt cost;
        private string packName;
        
        private void Awake()
        {
            chancesHandler = GetComponentInChildren<CardsBoostChancesHandler>();
        }

        private void Start()
        {
            // The PackTypes value indexes names, so the list order has to follow the enum.
            packName = names.Names[(int)packType];
            // The same array is later passed with BuyEvent, so the chances shown are the ones
            // rolled.
            chancesHandler.UpdateChances(chances.Numbers);
        }

        /// <summary>
        /// Sets the cost of the pack and updates the visuals accordingly.
        /// </summary>
        /// <param name="newCost">New cost.</param>
        public void UpdateCost(int newCost)
        {
            cost = newCost;
            buyHandler.UpdateCost(cost);
            // The free stamp shows when the cost is zero or less, matching the free label on the
            // buy button.
            freeStamp.SetActive(cost > 0 ? false : true);
        }
        /// <summary>
        /// Functions define to be referenced when button is clicked.
        /// </summary>
        public void AttemptToBuy()
        {
            // Only a cost of exactly zero skips the confirmation popup.
            if (cost == 0)
                buyPack();
            else
            {
                string body = "Do you want to buy a " + packName + " for " + cost + " Gold Coins?";
                string title = "Confirm Your Purchase!";
                PopUpManager.Instance.ShowPopUp( () => { buyPack();}, title, body);
            }
        }

        private void buyPack()
        {
            // Runs on both paths, including a free pack where no confirmation popup was opened.
            PopUpManager.Instance.ClosePopUp();
            if (BuyEvent != null)
                BuyEvent(cost, chances.Numbers);
        }
    }
}
