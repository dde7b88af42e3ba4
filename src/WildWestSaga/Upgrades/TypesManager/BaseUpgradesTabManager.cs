/*
 * Base class for upgrade tab components. Subclasses supply initialisation, buying, refresh and
 * button logic, while this class holds shared fields and answers cash and pioneer checks by
 * raising events that another component must subscribe to. Attention is off by default, and the
 * quick-buy unlock does nothing unless a subclass overrides it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Upgrades.TypesManager
{
    public abstract class BaseUpgradesTabManager : MonoBehaviour, IUpgradesTabManager, INeedAttention
    {
        public delegate bool ActionPermitMoney(ObscuredDouble amount);
        /// <summary>
        /// With several subscribers on one event, only the last handler's result is returned.
        /// </summary>
        public event ActionPermitMoney CheckEnoughToSpendEvent, CheckEnoughPioneersToSpendEvent;

        /// <summary>
        /// One flag per upgrade, writable only by subclasses.
        /// </summary>
        public bool[] ListBought { get; protected set; }

        protected int showingIndexFrom;

        [SerializeField]
        protected CostType costType;

        [Tooltip("Icons for upgrade types.")]
        [SerializeField]
        protected SpritesArray icons;

        [Tooltip("Reference to a grid to reset when the tab opens up.")]
        [SerializeField]
        private RectTransform gridT;

        public abstract void Initialise();

        public abstract void ResetUI();
        public abstract void Reset();

        public abstract bool UpdateButtons(MoneyHandler moneyHandler);

        public abstract void RefreshUpgrades();
        public abstract void ResetBoughtList();

        public abstract void BuyUpgrade(int index);

        public abstract void SetBoughtUpgrades(int[] newBought);

        public abstract void UpdateUpgrades();

        public virtual void UnlockQuickBuyButtons()
        {

        }

        protected bool needsAttention = false;

        public virtual bool RequiresAttention()
        {
            return false;
        }
        public virtual void DeactivateAttention()
        {
            needsAttention = false;
        }

        public bool HasEnoughCash(ObscuredDouble amountToCheck)
        {
            // With no subscriber, it logs an error and reports not enough, so the check fails
            // rather than passing.
            if(CheckEnoughToSpendEvent != null)
                return CheckEnoughToSpendEvent(amountToCheck);
            Debug.LogError("Not assigned event");
            return false;
        }
        public bool HasEnoughPioneers(ObscuredDouble amountToCheck)
        {
            if (CheckEnoughPioneersToSpendEvent != null)
                return CheckEnoughPioneersToSpendEvent(amountToCheck);
            Debug.LogError("Not assigned event");
            return false;
        }

        public void ResetGrid()
        {
            // Scrolls the grid back to its origin; does nothing when no grid is assigned.
            if (gridT != null)
                gridT.anchoredPosition = Vector2.zero;
        }
    }
}
