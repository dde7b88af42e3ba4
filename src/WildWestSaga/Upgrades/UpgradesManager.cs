/*
 * Coordinates the upgrade tab managers behind the upgrades window. Awake initialises each tab
 * manager, wires its spend checks to the shared money handler and forwards its purchase events as
 * this class's public events. Start refreshes every tab and hooks the window's show event. Every
 * frame, each tab's buttons are updated and HasUnlocked is set when any tab needs attention. Tabs
 * values and the tab manager's active tab both index upgradeTypesManagers directly, so the array
 * order must follow Cash, Investor, Gold.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;
using WildWestSaga.Tutorial;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.Upgrades.TypesManager;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Upgrades
{
    public class UpgradesManager : ManagerNotificationBase, ITutorialGetLookAtObject
    {
        [SerializeField]
        private Button cashTab;

        /// <summary>
        /// Order must match the Tabs enum and the tab manager's tab indices, since both index this
        /// array directly.
        /// </summary>
        [SerializeField]
        public BaseUpgradesTabManager[] upgradeTypesManagers;

        [Tooltip("Reference for the tab that handles the upgrades shown.")]
        [SerializeField]
        private TabManager tabManager;

        [Tooltip("Reference to the window of upgrades.")]
        [SerializeField]
        private WindowHandlerBase window;

        /// <summary>
        /// Values 0, 1 and 2 double as indices into upgradeTypesManagers.
        /// </summary>
        public enum Tabs
        {
            Cash,
            Investor,
            Gold
        }

        public delegate void CashAction(CashUpgrade upgradeRef);

        public delegate void InvestorAction(InvestorUpgrade upgradeRef);

        public event CashAction CashUpgradeBoughtEvent;

        public event InvestorAction InvestorUpgradeBoughtEvent;

        private void Awake()
        {
            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                upgradeTypesManagers[i].Initialise();

                // Tab managers ask these handlers whether a cost is affordable, so affordability
                // is judged through moneyHandler.
                upgradeTypesManagers[i].CheckEnoughToSpendEvent += onCheckEnoughToSpend;
                upgradeTypesManagers[i].CheckEnoughPioneersToSpendEvent += onCheckEnoughPioneersToSpend;

                // Only cash and investor managers get purchase hooks; any other manager gets just
                // the spend checks.
                if (upgradeTypesManagers[i] is CashUpgradesTabManager)
                {
                    (upgradeTypesManagers[i] as CashUpgradesTabManager).UpgradedBoughtEvent += onCashUpgradeBought;
                }
                else if (upgradeTypesManagers[i] is InvestorUpgradesTabManager)
                {
                    (upgradeTypesManagers[i] as InvestorUpgradesTabManager).UpgradeBuyClickedEvent += onInvestorBuy;
                    (upgradeTypesManagers[i] as InvestorUpgradesTabManager).UpgradedBoughtEvent += onInvestorUpgradeBought;
                }
            }

            this.tabManager.ActiveTabChangedEvent += onActiveTabChanged;
        }

        private void Start()
        {
            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                upgradeTypesManagers[i].RefreshUpgrades();
            }
            
            // Subscribed in Start, after every tab has been refreshed once.
            this.window.ShowWindowEvent += windowShown;
        }

        private void Update()
        {
            // Once one tab needs attention, RequiresAttention is no longer queried, but
            // UpdateButtons still runs for every tab.
            bool anyNeedsAttention = false;

            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                upgradeTypesManagers[i].UpdateButtons(moneyHandler);

                if (!anyNeedsAttention && upgradeTypesManagers[i].RequiresAttention())
                {
                    anyNeedsAttention = true;
                }
            }

            // Written every frame, so the flag clears as soon as no tab needs attention.
            this.HasUnlocked = anyNeedsAttention;
        }

        private void onInvestorBuy(InvestorUpgrade upgradeRef, int index)
        {
            // The investor purchase happens only if the investors manager invokes this callback
            // after its safety check.
            moneyHandler.InvestorsManager.CheckSafetyToSpendInvestors(upgradeRef.Cost, () =>
            {
                onConfirmInvestorUpgradeBuy(index);
            });
        }

        private void onConfirmInvestorUpgradeBuy(int investorUpgradeIndex)
        {
            // Closes the open pop-up, then buys the upgrade at the index the click reported.
            PopUpManager.Instance.ClosePopUp();
            
            GetInvestorsUpgradesManager().BuyUpgrade(investorUpgradeIndex);
        }

        private void onInvestorUpgradeBought(InvestorUpgrade upgradeRef)
        {
            if (this.InvestorUpgradeBoughtEvent != null)
            {
                this.InvestorUpgradeBoughtEvent(upgradeRef);
            }
        }

        private void onCashUpgradeBought(CashUpgrade upgradeRef)
        {
            if (this.CashUpgradeBoughtEvent != null)
            {
                this.CashUpgradeBoughtEvent(upgradeRef);
            }
        }

        private bool onCheckEnoughToSpend(ObscuredDouble amount)
        {
            return moneyHandler.HasEnoughCash(amount);
        }

        private bool onCheckEnoughPioneersToSpend(ObscuredDouble amount)
        {
            return moneyHandler.InvestorsManager.HasEnoughPioneers(amount);
        }

        /// <summary>
        /// Asks every tab to update its upgrade list; RecalculateArea does the same.
        /// </summary>
        public void ChangeUpgradesIndex()
        {
            foreach (BaseUpgradesTabManager item in upgradeTypesManagers)
            {
                item.UpdateUpgrades();
            }
        }

        private void onActiveTabChanged()
        {
            // ActiveTab must be a valid index into upgradeTypesManagers.
            upgradeTypesManagers[this.tabManager.ActiveTab].ResetGrid();
        }

        public override void RecalculateArea()
        {
            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                upgradeTypesManagers[i].UpdateUpgrades();
            }
        }

        /// <summary>
        /// A reset with gold keeps all upgrades; only a reset without gold resets each tab.
        /// </summary>
        public override void Reset(bool withGold)
        {
            if (!withGold)
            {
                for (int i = 0; i < upgradeTypesManagers.Length; i++)
                {
                    upgradeTypesManagers[i].Reset();
                }
            }
        }

        /// <summary>
        /// For example, BuyUpgrade(Tabs.Investor, 2) buys upgrade 2 on the manager at index 1.
        /// </summary>
        public void BuyUpgrade(Tabs tabIndex, int upgradeIndex)
        {
            upgradeTypesManagers[(int)tabIndex].BuyUpgrade(upgradeIndex);
        }

        public void SetBoughtUpgrades(Tabs tabIndex, int[] upgradesBought)
        {
            upgradeTypesManagers[(int)tabIndex].SetBoughtUpgrades(upgradesBought);
        }

        public void UnlockQuickBuyButtons()
        {
            foreach (BaseUpgradesTabManager item in upgradeTypesManagers)
            {
                item.UnlockQuickBuyButtons();
            }
        }

        /// <summary>
        /// The int is cast to Tabs. Gold, or any other value, logs an exception without throwing
        /// it.
        /// </summary>
        public void QuickBuy(int tab)
        {
            switch ((Tabs)tab)
            {
                case Tabs.Cash:
                    // Cash buys from the current cash amount; investor upgrades are bought through
                    // the investors manager itself.
                    GetCashUpgradesManager().BuyAllAvailable(moneyHandler.Cash.Amount);
                    break;

                case Tabs.Investor:
                    GetInvestorsUpgradesManager().BuyAllAvailable(moneyHandler.InvestorsManager);
                    break;

                default:
                    Debug.LogException(new Exception("Not registered quick buy functions for tab " + tab));
                    break;
            }
        }

        public bool[] GetListBought(Tabs index)
        {
            return this.upgradeTypesManagers[(int)index].ListBought;
        }

        /// <summary>
        /// Searches by type rather than by index, so array order doesn't matter here; throws if no
        /// such manager exists.
        /// </summary>
        public CashUpgradesTabManager GetCashUpgradesManager()
        {
            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                if (upgradeTypesManagers[i] is CashUpgradesTabManager)
                {
                    return upgradeTypesManagers[i] as CashUpgradesTabManager;
                }
            }

            throw new Exception("A CashUpgradesTabManager wasn't found and it should!");
        }

        public InvestorUpgradesTabManager GetInvestorsUpgradesManager()
        {
            for (int i = 0; i < upgradeTypesManagers.Length; i++)
            {
                if (upgradeTypesManagers[i] is InvestorUpgradesTabManager)
                {
                    return upgradeTypesManagers[i] as InvestorUpgradesTabManager;
                }
            }

            throw new Exception("A InvestorUpgradesTabManager wasn't found and it should!");
        }

        private void windowShown()
        {
            // Clears attention on the tab that was active, then asks the tab manager for tab 0 and
            // resets the grid of whichever tab is then active.
            this.upgradeTypesManagers[this.tabManager.ActiveTab].DeactivateAttention();
            this.tabManager.ChangeTab(0, true);
            this.upgradeTypesManagers[this.tabManager.ActiveTab].ResetGrid();
        }

        public GameObject GetObjectToLookAt()
        {
            // Returns the target from the first tab manager that can supply one, or null if none
            // can.
            foreach (var upgradeTypeManager in this.upgradeTypesManagers)
            {
                if (upgradeTypeManager is ITutorialGetLookAtObject)
                {
                    return (upgradeTypeManager as ITutorialGetLookAtObject).GetObjectToLookAt();
                }
            }

            return null;
        }
    }
}
