/*
 * Fills a button with a pioneer-paid upgrade and raises BuyEvent with it on each click, leaving
 * price checks to the tab manager that subscribes. The tab manager calls SetUpgrade with the
 * upgrade, its sprite and list index, and calls CheckAvailability with the current pioneers to
 * enable or slide away the button. CompareTo orders handlers by cost. Reading UpgradeRef, Cost or
 * the description before SetUpgrade finds no upgrade stored.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Upgrades.ItemTypes;

namespace WildWestSaga.Upgrades.UpgradesHandler
{
  public class InvestorsUpgradeHandler : BaseUpgradeHandler, IComparable<InvestorsUpgradeHandler>
  {

    private InvestorUpgrade upgradeRef;

    /// <summary>
    /// Business names, indexed through GameProgressStatics.ActiveBusinessIds with the upgrade's
    /// Business value.
    /// </summary>
    [SerializeField]
    private NameList collectorNames;

    public delegate void Action(InvestorUpgrade upgrade);

    public event Action BuyEvent; 

    private void Awake()
    {
      this.componentsRefs.UpgradeBtn.onClick.AddListener(() => this.onBuyClicked());
    }
    
    public InvestorUpgrade UpgradeRef { get {return this.upgradeRef;} }
    /// <summary>
    /// Read by the tab manager for safe-to-spend checks and quick-buy totals.
    /// </summary>
    public ObscuredDouble Cost { get { return this.upgradeRef.Cost; } }

    public void UpdateInfo(Sprite newSprite)
    {
      var cost = new InfiniteNumber(this.upgradeRef.Cost);
      this.componentsRefs.NameText.text = this.upgradeRef.Name;
      this.componentsRefs.DescriptionText.text = this.getDescription();
      this.componentsRefs.CostText.text =
          cost.ToStringMinimal("n2", false, 3) + " Pioneers";
      this.componentsRefs.IconImg.sprite = newSprite;
    }

    protected void onBuyClicked()
    {
        if(this.BuyEvent != null)
        {
          this.BuyEvent.Invoke(this.upgradeRef);
        }
        else{
          Debug.Log("No registered event");
        }
    }

    /// <summary>
    /// Stores the upgrade and its list index, which the tab manager reads back through UpgradeIndex
    /// to check ListBought, then redraws the labels.
    /// </summary>
    public void SetUpgrade(InvestorUpgrade newUpgrade, Sprite newSprite, int index)
    {
      this.upgradeRef = newUpgrade;
      this.upgradeIndex = index;
      this.UpdateInfo(newSprite);
    }

    /// <summary>
    /// Returns the description text for the upgrade
    /// </summary>
    /// <returns></returns>
    private string getDescription()
    {
      // Extra shops always name one business; profit multipliers name one business or all;
      // effectiveness shows a percentage. Other types log an error and get empty text.
      switch(this.upgradeRef.IUType)
      {
        case InvestorUpgradeType.Extra_Shops:
          return "Adds " + this.upgradeRef.Value + " extra levels to " +
              this.collectorNames.Names[(int)GameProgressStatics.ActiveBusinessIds[
                  this.upgradeRef.Business]];
        case InvestorUpgradeType.Profit_Multiplier:
          if(this.upgradeRef.AffectsAllBusinesses){
            return "All profits x" + this.upgradeRef.Value;
          }else{
            return this.collectorNames.Names[(int)GameProgressStatics.ActiveBusinessIds[
                this.upgradeRef.Business]] + " profit x" + this.upgradeRef.Value;
          }
        case InvestorUpgradeType.Investor_Effectiveness:
          return "Pioneers Effectiveness +" + this.upgradeRef.Value + "%";
        default:
          Debug.LogError("Uknown investor upgrade type: " + this.upgradeRef.IUType);
          return string.Empty;
      }
    }

    /// <summary>
    /// Affordable when the budget is at least the cost; the result also drives the button animation
    /// and is returned to the caller.
    /// </summary>
    public bool CheckAvailability(InfiniteNumber budget)
    {
      this.IsAvailable = budget.Amount >= this.upgradeRef.Cost;
      this.changeBuyAvailability();
      return this.IsAvailable;
    }

    #region IComparable
    /// <summary>
    /// Sorts handlers by ascending pioneer cost; other must be non-null with an upgrade set.
    /// </summary>
    public int CompareTo(InvestorsUpgradeHandler other)
    {
      // smallest to biggest
      var thisCost = this.upgradeRef.Cost;

      var otherCost = other.upgradeRef.Cost;

      if(thisCost < otherCost){
        return -1;
      }
      else if(thisCost > otherCost){
        return 1;
      }else{
        return 0;
      }
    }
    #endregion
  }
}
