/*
 * Fills a button with a cash-paid upgrade's name, description, dollar cost and icon, and on click
 * raises BoughtEvent with that upgrade for an owner to handle. CheckAvailability enables or hides
 * the button by comparing a money amount to the cost, and CompareTo orders handlers by cost.
 * SetUpgrade must run before clicks, availability checks or sorting, since they all read
 * UpgradeRef.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WildWestSaga.Businesses;
using WildWestSaga.Upgrades.ItemTypes;

namespace WildWestSaga.Upgrades.UpgradesHandler
{
  public class CashUpgradeHandler : BaseUpgradeHandler, IComparable<CashUpgradeHandler>
  {
    
    /// <summary>
    /// Business names, indexed through GameProgressStatics.ActiveBusinessIds for upgrades that
    /// affect one business.
    /// </summary>
    [SerializeField]
    protected NameList collectorNames;

    public CashUpgrade UpgradeRef {get; private set;}

    /// <summary>
    /// Delegate to be invoked after the buy button has been pressed (if
    /// the button can be pressed, do not add checks here)
    /// </summary>
    /// <param name="self">this instance's CashUpgrade reference</param>
    public delegate void Action(CashUpgrade self);

    /// <summary>
    /// Occurs on buy clicked after the buy button has been pressed (if
    /// the button can be pressed, do not add checks here)
    /// </summary>
    public event Action BoughtEvent;
    
    /// <summary>
    /// Cost of the current upgrade; UpgradeRef must be set first.
    /// </summary>
    public ObscuredDouble Cost { get { return this.UpgradeRef.Cost; } }

    private void Awake()
    {
      // Each click raises BoughtEvent; no affordability check is done here.
      this.componentsRefs.UpgradeBtn.onClick.AddListener(() => this.onBuyClicked());
    }

    private void updateInfo(Sprite newSprite)
    {
      this.componentsRefs.NameText.text = this.UpgradeRef.Name;
      this.componentsRefs.DescriptionText.text = this.getDescription();
      // Cost is wrapped in an InfiniteNumber only to format it for the label.
      InfiniteNumber cost = new InfiniteNumber(this.UpgradeRef.Cost);
      this.componentsRefs.CostText.text =
          "$ " + cost.ToStringMinimal("n2", false, 3);
      this.componentsRefs.IconImg.sprite = newSprite;
    }

    protected void onBuyClicked()
    {
      if(this.BoughtEvent != null)
      {
        this.BoughtEvent.Invoke(this.UpgradeRef);
      }
      else{
        Debug.Log("No registered event");
      }
    }

    /// <summary>
    /// Stores the upgrade and its list index, then rewrites every label and the icon.
    /// </summary>
    public void SetUpgrade(CashUpgrade newUpgrade, Sprite newIcon, int index)
    {
      this.UpgradeRef = newUpgrade;
      this.upgradeIndex = index;
      this.updateInfo(newIcon);
    }

    /// <summary>
    /// Text depends on UType, and for the first three types also on IsMassUpgrade: mass upgrades
    /// name all businesses, others look up the business name through Index and ActiveBusinessIds.
    /// </summary>
    private string getDescription()
    {
      switch(this.UpgradeRef.UType)
      {
        case UpgradeType.Profit_Increase:
          if(this.UpgradeRef.IsMassUpgrade){
            return "All profits x" + this.UpgradeRef.Value;
          }else{
            return this.collectorNames.Names[(int)GameProgressStatics.ActiveBusinessIds[
                this.UpgradeRef.Index]] + " profit x" + this.UpgradeRef.Value;
          }
        case UpgradeType.Levels_Increase:
          if(this.UpgradeRef.IsMassUpgrade){
            return "Adds " + this.UpgradeRef.Value +
                " extra levels to all businesses";
          }else{
            return "Adds " + this.UpgradeRef.Value + " extra levels to " +
                this.collectorNames.Names[(int)GameProgressStatics.ActiveBusinessIds[
                    this.UpgradeRef.Index]];
          }
        case UpgradeType.Time_Reduce:
          if(this.UpgradeRef.IsMassUpgrade){
            return "Increases profit speed " + this.UpgradeRef.Value +
                " for all businesses";
          }else{
            return "Increases profit speed " + this.UpgradeRef.Value +
                " for business " + this.collectorNames.Names[
                    (int)GameProgressStatics.ActiveBusinessIds[
                        this.UpgradeRef.Index]];
          }
        case UpgradeType.Investor_Effectiveness:
          return "Increases Pioneer effectiveness by " +
              this.UpgradeRef.Value + "%";
        default:
          // Any other type gets an empty description.
          return string.Empty;
      }
    }

    public GameObject GetBuyGO()
    {
      return this.componentsRefs.UpgradeBtn.gameObject;
    }

    /// <summary>
    /// Affordable when the amount is at least the cost, so an amount equal to the cost counts; the
    /// button animation follows the result.
    /// </summary>
    public bool CheckAvailability(ObscuredDouble amount)
    {
      this.IsAvailable = amount >= this.UpgradeRef.Cost;
      this.changeBuyAvailability();
      return this.IsAvailable;
    }

    #region IComparable
    /// <summary>
    /// Sorts handlers by ascending upgrade cost; other must be non-null with its upgrade set.
    /// </summary>
    public int CompareTo(CashUpgradeHandler other)
    {
      // smallest to biggest
      var thisCost = this.UpgradeRef.Cost;
      var otherCost = other.UpgradeRef.Cost;
      if(thisCost < otherCost){
        return -1;
      }else if(thisCost > otherCost){
        return 1;
      }else{
        return 0;
      }
    }
    #endregion
  }
}
