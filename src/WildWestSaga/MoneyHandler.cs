/*
 * Keeps the player's cash and several running profit totals, and charges or credits them in answer
 * to manager events that Awake subscribes to. Collecting adds to cash and every profit total.
 * Levelling a business, buying a cash upgrade or buying a cash-priced outlaw takes cash, while
 * investor upgrades and investor-priced outlaws sacrifice pioneers instead. Update redraws the
 * cash label every frame, and any total that reaches infinity is held at double.MaxValue, either
 * directly or through HandleInfinity.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Businesses;
using System;
using WildWestSaga.CashMachine;
using WildWestSaga.Outlaws;
using WildWestSaga.Pioneers;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.ItemTypes;
using UnityEngine;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga
{
	public class MoneyHandler : MonoBehaviour
	{
		[SerializeField] private CashMachine.CashMachine cashMashine = null;
		[SerializeField] private BusinessesManager collectorsManager = null;
		[SerializeField] private UpgradesManager upgradesManager = null;
		[SerializeField] private OutlawsManager managersManager = null;
		[SerializeField] private PioneersManager investorsManager = null;
		[SerializeField] private ShopManager shopManager = null;

		/// <summary>
		/// While this is false, HasEnoughCash answers true and removeCash takes nothing, but
		/// pioneer costs are still sacrificed.
		/// </summary>
		[Tooltip("In case some purchases are free and don't require cash to be spent this should be set to false. It should be manually again reverted.")]
		public bool CanSpend = true;

		public PioneersManager InvestorsManager
		{
			get
			{
				return investorsManager;
			}
		}

		public InfiniteNumber SessionProfits { get; private set; }
		public InfiniteNumber Cash { get; private set; }
		public ObscuredDouble CityProfits { get; private set; }
		public ObscuredDouble AreaProfits { get; private set; }
		public ObscuredDouble PioneersLimitedAreaProfits { get; private set; }
		public InfiniteNumber LifetimeProfits { get; private set; }

		private void Awake()
		{
			SessionProfits = new InfiniteNumber();
			LifetimeProfits = new InfiniteNumber();
			CityProfits = 0;
			AreaProfits = 0;

			Cash = new InfiniteNumber();

			// The serialized managers are used here, so they must be assigned in the Inspector
			// before this object wakes.
			collectorsManager.LevelUpPreEvent += onCollectorsLeveledUp;
			collectorsManager.CollectedEvent += onCollectorsCollected;
			upgradesManager.CashUpgradeBoughtEvent += onCashUpgradeBought;
			upgradesManager.InvestorUpgradeBoughtEvent += onInvestorUpgradeBought;
			managersManager.BoughtOutlawEvent += onBoughtOutlaw;
		}

		private void Update()
		{
			updateCashLabel();
		}

		private void updateCashLabel()
		{
			try
			{
				cashMashine.SetAmount(Cash.ToStringMinimal("N2", false, 2));
			}
			catch(Exception e)
			{
				// A formatting failure is logged with the cash amount and app version instead of
				// stopping the per-frame label update.
				string errorMessage = "Error " + e.Message + " at version " + Application.version + " with input value " + Cash.Amount + " at stacktrace " + e.StackTrace;
				Debug.LogError(errorMessage);
			}
		}

		private void onCollectorsLeveledUp(BusinessHandler self, ObscuredDouble amount)
		{
			removeCash(amount);
		}

		private void onCollectorsCollected(BusinessHandler self, ObscuredDouble amount)
		{
			AddCash(amount);
		}

		private void onCashUpgradeBought(CashUpgrade upgradeRef)
		{
			removeCash(upgradeRef.Cost);
		}

		private void onInvestorUpgradeBought(InvestorUpgrade upgradeRef)
		{
			investorsManager.SacrificePioneers(upgradeRef.Cost);
		}

		private void onBoughtOutlaw(OutlawHandler outlawRef)
		{
			// The cost is paid first, then the role's feature is unlocked. An unknown cost type is
			// logged, but the unlock below still happens.
			switch (outlawRef.TypeOfCost)
			{
				case CostType.Cash:
					removeCash(outlawRef.Cost);
					break;
				case CostType.Investors:
					investorsManager.SacrificePioneers(outlawRef.Cost);
					break;
				default:
					Debug.LogError("Uknown cost type: " + outlawRef.TypeOfCost);
					break;
			}

			switch (outlawRef.Role)
			{
				case OutlawHandler.ManagerRole.Manager:
					collectorsManager.ManagerUnlocked(outlawRef.ReferencedMiner);
					break;
				case OutlawHandler.ManagerRole.Accountant:
					collectorsManager.AccountantUnlocked(outlawRef.ReferencedMiner);
					break;
				case OutlawHandler.ManagerRole.Discount:
					collectorsManager.DiscountUnlocked(outlawRef.ReferencedMiner);
					break;
				case OutlawHandler.ManagerRole.Quick_Buy:
					upgradesManager.UnlockQuickBuyButtons();
					break;
				// EZ_Upgrader needs no unlock here.
				case OutlawHandler.ManagerRole.EZ_Upgrader:
					break;
				default:
					Debug.LogError("Uknown role: " + outlawRef.Role);
					break;
			}
		}

		/// <summary>
		/// With withGold true the current cash is kept. CityProfits is zeroed either way, and the
		/// area and lifetime totals are left as they are.
		/// </summary>
		public void Reset(bool withGold)
		{
			if (!withGold)
			{
				Cash = new InfiniteNumber();
			}

			CityProfits = 0;
		}

		public bool HasEnoughCash(ObscuredDouble amount)
		{
			if (CanSpend)
			{
				return Cash.Amount >= amount;
			}
			else
			{
				return true;
			}
		}

		public void SetCash(ObscuredDouble newAmount)
		{
			Cash.SetAmount(newAmount);

			Cash.HandleInfinity();
		}

		public void AddCash(ObscuredDouble addAmount)
		{
			Cash.AddAmount(addAmount);
			SessionProfits.AddAmount(addAmount);
			// The ObscuredDouble totals are clamped by hand below; the InfiniteNumber totals call
			// HandleInfinity.
			CityProfits += addAmount;
			AreaProfits += addAmount;
			LifetimeProfits.AddAmount(addAmount);
			PioneersLimitedAreaProfits += addAmount;

			if (double.IsInfinity(PioneersLimitedAreaProfits))
			{
				PioneersLimitedAreaProfits = double.MaxValue;
			}

			Cash.HandleInfinity();
			SessionProfits.HandleInfinity();

			if (double.IsInfinity(CityProfits))
			{
				CityProfits = double.MaxValue;
			}

			if (double.IsInfinity(AreaProfits))
			{
				AreaProfits = double.MaxValue;
			}

			LifetimeProfits.HandleInfinity();
		}

		private void removeCash(ObscuredDouble removeAmount)
		{
			if (CanSpend){
				// The fractional part is dropped before removing: a cost of 12.7 takes 12.
				Cash.RemoveAmount(Math.Truncate(removeAmount));
				CursorHandler.Instance.SpawnBuyParticle();
			}
		}

		public void SetCityProfits(ObscuredDouble newAmount)
		{
			CityProfits = newAmount;

			if (double.IsInfinity(CityProfits))
			{
				CityProfits = double.MaxValue;
			}
		}

		public void SetAreaProfits(ObscuredDouble newAmount)
		{
			AreaProfits = newAmount;

			if (double.IsInfinity(AreaProfits))
			{
				AreaProfits = double.MaxValue;
			}
		}

		public void SetPioneersLimitedAreaProfits(ObscuredDouble newAmount)
		{
			PioneersLimitedAreaProfits = newAmount;

			if (double.IsInfinity(PioneersLimitedAreaProfits))
			{
				PioneersLimitedAreaProfits = double.MaxValue;
			}
		}

		public void SetLifeTimeEarnings(double newAmount)
		{
			LifetimeProfits.SetAmount(newAmount);
			LifetimeProfits.HandleInfinity();
		}

		public void ResetAreaProfits()
		{
			// Clears both area totals; CityProfits and the lifetime total are untouched.
			AreaProfits = 0;

			PioneersLimitedAreaProfits = 0;
		}

		/// <summary>
		/// The cast reads the shop's obscured gold as a plain int.
		/// </summary>
		public int GetGoldAvailable()
		{
			return (int)shopManager.CurrentGold;
		}
	}
}
