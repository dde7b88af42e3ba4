/*
 * Runs the cash-upgrade tab for the current upgrade type and area. ListBought keeps one bought
 * flag per upgrade in that list. RefreshUpgrades fills the button slots with the first unbought
 * upgrades in list order and hides the rest. UpdateButtons takes the cash amount and sets slot
 * affordability, the attention flag and the quick-buy total. Purchases come from button events, an
 * index or BuyAllAvailable; each marks ListBought, raises UpgradedBoughtEvent and redraws.
 * Initialise must run before the rest, since it sizes the arrays and subscribes the buttons.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Tutorial;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.Upgrades.UpgradesHandler;

namespace WildWestSaga.Upgrades.TypesManager
{
    [System.Serializable]
    public class CashUpgradesTabManager : BaseUpgradesTabManager, IUpgradesTabManager,INeedAttention, ITutorialGetLookAtObject
    {
        /// <summary>
        /// Signature of UpgradedBoughtEvent; listeners receive the upgrade that was just bought.
        /// </summary>
        public delegate void Action(CashUpgrade upgradeRef);

        /// <summary>
        /// Slot count caps how many unbought upgrades are shown at once.
        /// </summary>
        [SerializeField] private CashUpgradeHandler[] upgradeBtns;
        [SerializeField] CashUpgradeTypes upgradesList;

        /// <summary>
        /// Each slot's affordability from the last update, so attention is raised only when a slot
        /// turns affordable, not on every check.
        /// </summary>
        private bool[] canBeBought;

        [SerializeField] private Button quickBuyGo;
        [SerializeField] private QuickBuyHandler quickBuy;

        public event Action UpgradedBoughtEvent;

        ObscuredDouble lastBudget;

        private void OnEnable()
        {
            //in case it was left on when this was disabled last.
            DeactivateAttention();
        }

        /// <summary>
        /// Sizes ListBought to the current list's upgrade count and canBeBought to the slot count,
        /// then routes every button's BoughtEvent to OnUpgradeBuyClicked.
        /// </summary>
        public override void Initialise()
        {
            ListBought = new bool[upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length];
            canBeBought = new bool[upgradeBtns.Length];

            for (int i = 0; i < canBeBought.Length; ++i)
                canBeBought[i] = false;

            for (int i = 0; i < upgradeBtns.Length; ++i)
                upgradeBtns[i].BoughtEvent += OnUpgradeBuyClicked;
        }

        /// <summary>
        /// Same sizing as Initialise without subscribing, and clears the attention flag; buttons
        /// are not redrawn here.
        /// </summary>
        public override void ResetUI()
        {
            ListBought = new bool[upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length];
            canBeBought = new bool[upgradeBtns.Length];
            for (int i = 0; i < canBeBought.Length; ++i)
                canBeBought[i] = false;
            needsAttention = false;
        }
        /// <summary>
        /// Resizes ListBought for the current type and area, then Reset clears every flag and
        /// redraws from the first upgrade.
        /// </summary>
        public override void UpdateUpgrades()
        {


            ListBought = new bool[upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length];
            Reset();

        }
        /// <summary>
        /// Clearing comes first so RefreshUpgrades shows the list from its start.
        /// </summary>
        public override void Reset()
        {
            ResetBoughtList();
            RefreshUpgrades();
        }

        public override void BuyUpgrade(int index)
        {
            OnUpgradeBuyClicked(index);
        }

        public override void UnlockQuickBuyButtons()
        {
            quickBuy.Interactable(true);
        }

        /// <summary>
        /// Returns whether the first shown upgrade is affordable with the current cash.
        /// </summary>
        public override bool UpdateButtons(MoneyHandler moneyHandler)
        {
            return updateButtonsWithCash(moneyHandler.Cash.Amount);
        }

        /// <summary>
        /// showingIndexFrom becomes the list index of the first unbought upgrade, or 0 if all are
        /// bought; e.g. flags T,T,F,F,F with 3 slots gives display 2,3,4 and showingIndexFrom 2.
        /// </summary>
        public override void RefreshUpgrades()
        {
            List<int> display = getUpgradesIndexesToShow(upgradeBtns.Length);


            if (display.Count > 0)
                this.showingIndexFrom = display[0];
            else
                showingIndexFrom = 0;

            int i = 0;
            CashUpgrade[] list = upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades;
            for (; i < display.Count; ++i)
            {
                CashUpgrade upgrade = list[display[i]];
                upgradeBtns[i].gameObject.SetActive(true);
                upgradeBtns[i].SetUpgrade(upgrade, GetSprite(upgrade), display[i]);
            }
            // Slots left over once the unbought upgrades run out are hidden.
            for (; i < upgradeBtns.Length; ++i)
                upgradeBtns[i].gameObject.SetActive(false);
        }
        /// <summary>
        /// The last sprite is for Investor_Effectiveness and the second-to-last for mass upgrades;
        /// others index icons by the business id that ActiveBusinessIds gives for upgrade.Index.
        /// </summary>
        public Sprite GetSprite(CashUpgrade upgrade)
        {
            if(upgrade.UType==UpgradeType.Investor_Effectiveness)
            {
                return icons.Sprites[icons.Sprites.Length - 1];
            }

            return upgrade.IsMassUpgrade ? icons.Sprites[icons.Sprites.Length - 2] : icons.Sprites[GameProgressStatics.ActiveBusinessIds[upgrade.Index]];
        }
        /// <summary>
        /// Bounded by the current list length, so ListBought must already be sized for this type
        /// and area.
        /// </summary>
        public override void ResetBoughtList()
        {
            quickBuy.Interactable(false);
            for (int i = 0; i < upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length; ++i)
                ListBought[i] = false;
        }

        /// <summary>
        /// Only replaces the slot array; canBeBought keeps its size and the new buttons are not
        /// subscribed here.
        /// </summary>
        public void RefreshUpgradeList(CashUpgradeHandler[] newUpgrades)
        {
            upgradeBtns = newUpgrades;
        }

        /// <summary>
        /// Nonzero entries mean bought, e.g. 1,0,1 marks upgrades 0 and 2; entries past ListBought
        /// are ignored, and each bought one raises UpgradedBoughtEvent so listeners reapply its
        /// effect.
        /// </summary>
        public override void SetBoughtUpgrades(int[] newBought)
        {
            quickBuy.Interactable(false);
            for (int i = 0; i < newBought.Length; ++i)
            {
                if (i < this.ListBought.Length)
                {
                    ListBought[i] = newBought[i] == 0 ? false : true;
                    if (ListBought[i] && UpgradedBoughtEvent != null) UpgradedBoughtEvent(upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades[i]);
                }
            }
            RefreshUpgrades();
        }
        // Called by Event
        public void OnUpgradeBuyClicked(CashUpgrade upgrade)
        {
            // Finds the upgrade's list index with == and buys the first match; with no match
            // nothing is marked, though the tab still redraws.
            if (HasEnoughCash(upgrade.Cost))
            {
                for (int i = 0; i < upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length; ++i)
                {
                    if (upgrade == upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades[i])
                    {
                        buyUpgradeFast(upgrade, i);
                        break;
                    }
                }
                RefreshUpgrades();
            }
        }
        /// <summary>
        /// index is a list index, not a slot number, and is used without a range check.
        /// </summary>
        public void OnUpgradeBuyClicked(int index)
        {
            CashUpgrade upgrade =
                upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades[index];

            if (HasEnoughCash(upgrade.Cost))
            {
                buyUpgradeFast(upgrade, index);

                RefreshUpgrades();
            }
        }

        /// <summary>
        /// Spends no cash and checks no budget; callers do that before calling.
        /// </summary>
        private void buyUpgradeFast(CashUpgrade upgrade, int index)
        {
            ListBought[index] = true;

            if (UpgradedBoughtEvent != null) UpgradedBoughtEvent(upgrade);
        }

        /// <summary>
        /// Attention is set only when a slot becomes affordable, and cleared when nothing or not
        /// the first slot is affordable.
        /// </summary>
        private bool updateButtonsWithCash(ObscuredDouble budget)
        {
            lastBudget = budget;
            InfiniteNumber costSum = new InfiniteNumber();
            bool nextToBuyCanBeBought = false;
            bool thereIsSomethingToBeBought = false;
            bool summing = true;
            for (int i = 0; i < upgradeBtns.Length; ++i)
            {
                // Skips slots past the end of the list, hidden slots (their index is stale) and
                // slots whose upgrade is already owned; ownership is checked by the button's own
                // UpgradeIndex.
                if (showingIndexFrom + i < this.ListBought.Length && upgradeBtns[i].gameObject.activeSelf && !ListBought[upgradeBtns[i].UpgradeIndex])
                {
                    bool isAffordable = upgradeBtns[i].CheckAvailability(budget);
                    // Slot 0 holds the first unbought upgrade, so only it decides the return
                    // value.
                    if (i == 0) nextToBuyCanBeBought = isAffordable;

                    if (isAffordable)
                        thereIsSomethingToBeBought = true;
                    if (canBeBought[i] != isAffordable)
                    {
                        canBeBought[i] = isAffordable;
                        if (canBeBought[i])
                            needsAttention = true;
                    }


                    // Adds slot costs in order up to the first that doesn't fit, as BuyAllAvailable
                    // buys, e.g. budget 100 with costs 60, 50, 30 sums 60.
                    if (summing && quickBuy.btn.interactable && (costSum.Amount + upgradeBtns[i].Cost <= budget))
                        costSum.AddAmount(upgradeBtns[i].Cost);
                    else
                        summing = false;
                }
            }

            if (!thereIsSomethingToBeBought)
                needsAttention = false;

            // The quick-buy total is summed only while its button is interactable, otherwise it
            // gets 0.
            quickBuy.UpdateCost(costSum, nextToBuyCanBeBought);

            if (!nextToBuyCanBeBought)
                needsAttention = false;

            return nextToBuyCanBeBought;
        }

        /// <summary>
        /// Walks unbought upgrades in list order, counting at most as many as there are slots.
        /// </summary>
        public void BuyAllAvailable(double budget)
        {

            double totalCost = 0;

            CashUpgrade[] upgs = upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades;
            for (int i = 0, shown = 0; i < ListBought.Length && shown < upgradeBtns.Length; ++i)
            {
                if (!ListBought[i])
                {
                    ++shown;
                    // Stops at the first unbought upgrade that doesn't fit what's left, e.g.
                    // budget 100 with costs 60, 50, 30 buys only the first, and after as many as
                    // the buttons show, which the quick-buy total counts.
                    if (upgs[i].Cost <= budget - totalCost)
                    {
                        buyUpgradeFast(upgs[i], i);
                        totalCost += upgs[i].Cost;
                    }
                    else
                        break;
                }
            }
            // Redraws once after all purchases instead of after each one.
            RefreshUpgrades();
        }

        /// <summary>
        /// First unbought upgrade in list order, or null once all are bought.
        /// </summary>
        public CashUpgrade GetNextUpgradeToBuy()
        {
            for (int i = 0; i < upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length; ++i)
            {
                if (!ListBought[i])
                    return upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades[i];
            }
            return null;
        }

        /// <summary>
        /// Collects list indexes of unbought upgrades in order and stops once amount are found.
        /// </summary>
        private List<int> getUpgradesIndexesToShow(int amount)
        {
            List<int> result = new List<int>(amount);
            for (int i = 0; i < upgradesList.Types[GameProgressStatics.UpgradeTypeIndex].Areas[GameProgressStatics.CurrentArea].Upgrades.Length; ++i)
            {
                if (!ListBought[i])
                {
                    result.Add(i);
                    if (result.Count == amount)
                        break;
                }
            }
            return result;
        }

        public override bool RequiresAttention()
        {
            return needsAttention;
        }

        /// <summary>
        /// Gives the tutorial the buy object of the first available slot, or null if none is.
        /// </summary>
        public GameObject GetObjectToLookAt()
        {
            for (int i = 0; i < upgradeBtns.Length; ++i)
            {
                if (upgradeBtns[i].IsAvailable)
                    return upgradeBtns[i].GetBuyGO();
            }
            return null;
        }

    }

}
