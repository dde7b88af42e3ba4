/*
 * Drives the tab that sells pioneer-paid upgrades for the current upgrade type and area, all read
 * from upgradesList through GameProgressStatics indexes. ListBought holds one flag per upgrade in
 * that list, and the button slots show the first unbought upgrades in list order. A button click
 * raises UpgradeBuyClickedEvent with the upgrade's list index, and BuyUpgrade with that index
 * marks it bought and raises UpgradedBoughtEvent. UpdateButtons recomputes which shown upgrades
 * are affordable, drives the attention badge and the quick-buy total, and BuyAllAvailable buys
 * that same run in one go. ListBought must be sized by Initialise, ResetUI or UpdateUpgrades
 * before anything indexes it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using WildWestSaga.Pioneers;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.Upgrades.UpgradesHandler;

namespace WildWestSaga.Upgrades.TypesManager
{
  [Serializable]
  public class InvestorUpgradesTabManager : BaseUpgradesTabManager,
                                          IUpgradesTabManager, INeedAttention
  {
    /// <summary>
    /// Label that shows the current pioneer count, set on each UpdateButtons call.
    /// </summary>
    [FormerlySerializedAs("yayInvestorsText")]
    [SerializeField]
    private Text pioneersText;

    /// <summary>
    /// Button slots, filled left to right by RefreshUpgrades; their count caps how many upgrades
    /// are visible and how many BuyAllAvailable may buy.
    /// </summary>
    [SerializeField]
    private InvestorsUpgradeHandler[] upgradeBtns;

    /// <summary>
    /// Source of every upgrade list, indexed as Types[UpgradeTypeIndex].Areas[CurrentArea].Upgrades
    /// wherever the tab reads it.
    /// </summary>
    [SerializeField]
    private PioneerUpgradeTypes upgradesList;

    /// <summary>
    /// Last affordability result per button slot, so attention is raised only when a slot turns
    /// from unaffordable to affordable.
    /// </summary>
    private bool[] canBeBought;

    // Buying all at once section

    [Tooltip("Quick buy button reference.")]
    [SerializeField]
    private Button quickBuyGo;

    /// <summary>
    /// Quick-buy control; its interactable state also gates whether the quick-buy total is summed
    /// in updateButtonsWithInvestors.
    /// </summary>
    [SerializeField]
    private QuickBuyHandler quickBuy;

    /// <summary>
    /// Badge shown when a slot becomes affordable and hidden when none is, on enable or on reset.
    /// </summary>
    [Tooltip("Reference for the notification to show or hide.")]
    [SerializeField]
    private GameObject notificationGo;

    public InvestorUpgradesTabManager() { }

    /// <summary>
    /// Action occurs after an upgrade has been bought. A delegate with a parameter that
    /// passes the type of upgrade that has been bought.
    /// </summary>
    public event Action UpgradedBoughtEvent;

    /// <summary>
    /// This nested delegate, not System.Action, is the type of UpgradedBoughtEvent, so subscribers
    /// receive the bought InvestorUpgrade.
    /// </summary>
    public delegate void Action(InvestorUpgrade upgradeRef);


    /// <summary>
    /// Occurs when an upgrade's buy button is clicked and enough pioneers are available.
    /// Passes the upgrade and its index in the current list.
    /// </summary>
    public event ActionIndex UpgradeBuyClickedEvent;

    /// <summary>
    /// Delegate for UpgradeBuyClickedEvent; the index is the upgrade's position in the current
    /// area's upgrade list, not the button slot.
    /// </summary>
    public delegate void ActionIndex(InvestorUpgrade upgradeRef, int index);

    private void OnEnable()
    {
      // Opening the tab clears the badge, since the player is now looking at the upgrades.
      DeactivateAttention();
    }

    #region Setup

    /// <summary>
    /// Sizes ListBought to the current area's upgrade count and canBeBought to the slot count, then
    /// subscribes to every button's BuyEvent; each call adds another subscription per button.
    /// </summary>
    public override void Initialise()
    {
      this.ListBought = new bool[
          this.upgradesList
              .Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea]
              .Upgrades
              .Length];
      this.canBeBought = new bool[this.upgradeBtns.Length];
      for(int i = 0; i < this.canBeBought.Length; i++){
        this.canBeBought[i] = false;
      }
      for(int i = 0; i < this.upgradeBtns.Length; i++){
        upgradeBtns[i].BuyEvent += onUpgradeBuyClicked;
      }
    }


    /// <summary>
    /// Same sizing as Initialise without subscribing, and it also clears attention; it doesn't
    /// redraw the buttons.
    /// </summary>
    public override void ResetUI()
    {
      this.ListBought = new bool[
          this.upgradesList
              .Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea]
              .Upgrades
              .Length];
      this.canBeBought = new bool[this.upgradeBtns.Length];
      for(int i = 0; i < this.canBeBought.Length; i++){
        this.canBeBought[i] = false;
      }
      this.needsAttention = false;
      this.notificationGo.SetActive(false);
    }
    #endregion

    #region Upgrade Methods

    /// <summary>
    /// Resizes ListBought for the now-current type and area, whose list length can differ, then
    /// clears it and redraws.
    /// </summary>
    public override void UpdateUpgrades()
    {
      this.ListBought = new bool[
          this.upgradesList
              .Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea]
              .Upgrades
              .Length];
      // Reset runs after the resize because ResetBoughtList loops over the new list length.
      this.Reset();
    }

    public override void Reset()
    {
      this.ResetBoughtList();
      this.RefreshUpgrades();
    }

    /// <summary>
    /// Marks the upgrade at this list index bought, raises UpgradedBoughtEvent and redraws; the
    /// index is the one UpgradeBuyClickedEvent passed.
    /// </summary>
    public override void BuyUpgrade(int index)
    {
      this.buyPioneerUpgrade(
          this.upgradesList
              .Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea]
              .Upgrades[index],
          index);
    }

    /// <summary>
    /// Lets you do multiple purchases in a row if you want
    /// </summary>
    public override void UnlockQuickBuyButtons()
    {
      this.quickBuy.Interactable(true);
    }

    /// <summary>
    /// Updates UI with the more recent pioneer count
    /// </summary>
    /// <param name="moneyHandler"></param>
    /// <returns></returns>
    public override bool UpdateButtons(MoneyHandler moneyHandler)
    {
      // Refreshes the pioneer label, then evaluates every visible slot against the investors
      // manager.
      var pioneers = moneyHandler.InvestorsManager.GetPioneersAvailable();

      this.pioneersText.text = pioneers.ToStringMinimal("n2", false, 3);

      // True when the first shown upgrade is affordable, as for the cash tab.
      return this.updateButtonsWithInvestors(moneyHandler.InvestorsManager);
    }
    #endregion

    #region Display / Rendering
    public override void RefreshUpgrades()
    {
      // Returns up to one index per button, the earliest unbought upgrades in list order.
      var activeUpgrades = this.getUpgradesIndexesToShow(this.upgradeBtns.Length);
      if(activeUpgrades.Count > 0){
        // showingIndexFrom is the first unbought index, or 0 when every upgrade is bought;
        // updateButtonsWithInvestors uses it in its bounds check.
        this.showingIndexFrom = activeUpgrades[0];
      }else{
        this.showingIndexFrom = 0;
      }
      
      int i = 0;

      // i carries over into the next loop, so slots past the last shown upgrade get hidden.
      for(; i < activeUpgrades.Count; i++)
      {
        var upgrade = this.upgradesList
            .Types[GameProgressStatics.UpgradeTypeIndex]
            .Areas[(int)GameProgressStatics.CurrentArea]
            .Upgrades[activeUpgrades[i]];
        this.upgradeBtns[i].gameObject.SetActive(true);
        this.upgradeBtns[i].SetUpgrade(upgrade, this.GetSprite(upgrade), activeUpgrades[i]);
      }

      for(; i < this.upgradeBtns.Length; i++){
        this.upgradeBtns[i].gameObject.SetActive(false);
      }
    }
    #endregion

    /// <summary>
    /// Picks the icon: the last sprite for pioneer effectiveness, the second to last for upgrades
    /// on all businesses, else the sprite at the active business id of the upgrade's business.
    /// </summary>
    public Sprite GetSprite(InvestorUpgrade upgrade)
    {
      if(upgrade.IUType == InvestorUpgradeType.Investor_Effectiveness){
        return this.icons.Sprites[this.icons.Sprites.Length - 1];
      }else{
        return upgrade.AffectsAllBusinesses
            ? this.icons.Sprites[this.icons.Sprites.Length - 2]
            : this.icons.Sprites[(int)GameProgressStatics.ActiveBusinessIds[upgrade.Business]];
      }
    }

    /// <summary>
    /// Locks quick buy and clears every bought flag; ListBought must already be at least as long as
    /// the current list.
    /// </summary>
    public override void ResetBoughtList()
    {
      this.quickBuy.Interactable(false);
      for(int i = 0;
          i< this.upgradesList.Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea].Upgrades.Length;
          i++)
      {
        this.ListBought[i] = false;
      }
    }

    /// <summary>
    /// Only swaps the slot array; the new buttons get no BuyEvent subscription here and canBeBought
    /// keeps its old length.
    /// </summary>
    public void RefreshUpgradeList(InvestorsUpgradeHandler[] newUpgrades)
    {
      this.upgradeBtns = newUpgrades;
    }

    /// <summary>
    /// Loads saved state where any nonzero entry means bought; entries past ListBought are ignored,
    /// and each bought one raises UpgradedBoughtEvent so listeners can reapply its effect.
    /// </summary>
    public override void SetBoughtUpgrades(int[] newBought)
    {
      // Quick buy stays locked until UnlockQuickBuyButtons is called.
      this.quickBuy.Interactable(false);
      for(int i = 0; i < newBought.Length; i++){
        if(i < this.ListBought.Length){
          this.ListBought[i] = newBought[i] == 0 ? false : true;
          if(this.ListBought[i] && this.UpgradedBoughtEvent != null){
            this.UpgradedBoughtEvent.Invoke(this.upgradesList.Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea].Upgrades[i]);
          }
        }
      }
      this.RefreshUpgrades();
    }

    /// <summary>
    /// Only checks the price and looks up the list index, matching with == and stopping at the
    /// first match; it marks nothing bought and raises nothing when pioneers are short.
    /// </summary>
    private void onUpgradeBuyClicked(InvestorUpgrade upgrade)
    {
      if(this.HasEnoughPioneers(upgrade.Cost)){
        for(int i = 0; i < this.upgradesList.Types[
            GameProgressStatics.UpgradeTypeIndex].Areas[
            (int)GameProgressStatics.CurrentArea].Upgrades.Length; i++)
        {
          if(upgrade == this.upgradesList.Types[
              GameProgressStatics.UpgradeTypeIndex].Areas[(int)
              GameProgressStatics.CurrentArea].Upgrades[i])
          {
            if (this.UpgradeBuyClickedEvent != null)
            {
              this.UpgradeBuyClickedEvent.Invoke(upgrade, i);
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Marks the upgrade bought and redraws, so the next unbought upgrade moves into the freed
    /// slot.
    /// </summary>
    private void buyPioneerUpgrade(InvestorUpgrade upgrade, int index)
    {
      this.buyUpgradeFast(upgrade, index);
      this.RefreshUpgrades();
    }

    /// <summary>
    /// Finds the upgrade's list index with == before buying; if no entry matches, only the redraw
    /// happens.
    /// </summary>
    private void buyPioneerUpgrade(InvestorUpgrade upgrade)
    {
      for(int i = 0; i < this.upgradesList.Types[
          GameProgressStatics.UpgradeTypeIndex].Areas[
          (int)GameProgressStatics.CurrentArea].Upgrades.Length; i++)
      {
        if(upgrade == this.upgradesList.Types[
            GameProgressStatics.UpgradeTypeIndex].Areas[
            (int)GameProgressStatics.CurrentArea].Upgrades[i])
        {
          this.buyUpgradeFast(upgrade, i);
          break;
        }
      }
      this.RefreshUpgrades();
    }

    /// <summary>
    /// Marks the flag and raises the event without redrawing, so BuyAllAvailable can buy several
    /// before a single RefreshUpgrades.
    /// </summary>
    private void buyUpgradeFast(InvestorUpgrade upgrade, int index)
    {
      this.ListBought[index] = true;
      if(this.UpgradedBoughtEvent != null)
      {
        this.UpgradedBoughtEvent.Invoke(upgrade);
      }
    }

    #region Attentions and quick buys
    /// <summary>
    /// Returns whether slot 0, the cheapest unbought upgrade, is affordable and safe to spend on,
    /// updating each slot's button and the badge on the way.
    /// </summary>
    private bool updateButtonsWithInvestors(PioneersManager invMan)
    {
      InfiniteNumber estimateSum = new InfiniteNumber();
      bool cheapestCanBeBought = false;
      bool anyCanBeBought = false;
      bool summing = true;
      for(int i = 0; i < this.upgradeBtns.Length; i++){
        // Loops over button slots; the bounds check uses the first shown index plus the slot
        // number, and a hidden slot keeps a stale index, so it is skipped.
        if(this.showingIndexFrom + i < this.ListBought.Length && this.upgradeBtns[i].gameObject.activeSelf){
          // Bought state is read by the slot's own list index, not by the slot number.
          if(!this.ListBought[this.upgradeBtns[i].UpgradeIndex]){
            var checkRes = this.upgradeBtns[i].CheckAvailability(invMan.CurrentData.CurrentPioneers) &&
                invMan.IsSafeToSpend(this.upgradeBtns[i].Cost);
            if(i == 0){
              cheapestCanBeBought = checkRes;
            }
            if(checkRes){
              anyCanBeBought = true;
            }
            // Attention is raised only on a false-to-true change, so a slot that stays affordable
            // doesn't bring back a badge the player has cleared.
            if(this.canBeBought[i] != checkRes){
              this.canBeBought[i] = checkRes;
              if(this.canBeBought[i]){
                this.needsAttention = true;
                this.notificationGo.SetActive(true);
              }
            }
            if(summing && this.quickBuy.btn.interactable){
              // Upgrades are added in order while each fits the pioneers left and is safe to
              // spend from them, up to the first that isn't, as BuyAllAvailable buys.
              double left = (double)invMan.CurrentData.CurrentPioneers.Amount - (double)estimateSum.Amount;
              double cost = (double)this.upgradeBtns[i].Cost;
              // Example with 100 pioneers, costs 10, 30 and 80, and a spend warning of 50: 10 is
              // 10% of 100 and is added; 30 is about 33% of the 90 left and is added; 80 exceeds
              // the 60 left, so summing stops at 40.
              if(cost <= left && cost * 100 / left < invMan.InvestorsPercentageSpendWarning)
              {
                estimateSum.AddAmount(this.upgradeBtns[i].Cost);
              }
              else
              {
                summing = false;
              }
            }
          }
        }
      }
      // With no affordable slot the badge is hidden even if it was raised earlier.
      if(!anyCanBeBought){
        this.needsAttention = false;
        this.notificationGo.SetActive(false);
      }

      // The quick-buy control gets the summed cost and whether the cheapest upgrade can be bought.
      this.quickBuy.UpdateCost(estimateSum, cheapestCanBeBought);
      return cheapestCanBeBought;
    }

    public override void DeactivateAttention()
    {
      this.notificationGo.SetActive(false);
      base.DeactivateAttention();
    }

    /// <summary>
    /// Buys the upgrades in order until one can't be afforded or isn't safe to spend on, at most
    /// as many as the buttons show, which the quick-buy total counts.
    /// </summary>
    /// <param name="invMan"></param>
    public void BuyAllAvailable(PioneersManager invMan)
    {
      var list = this.upgradesList.Types[GameProgressStatics.UpgradeTypeIndex]
              .Areas[(int)GameProgressStatics.CurrentArea].Upgrades;
      
      for(int i = 0, shown = 0; i < this.ListBought.Length && shown < this.upgradeBtns.Length; i++)
      {
        if(!this.ListBought[i]){
          shown++;
          // Upgrades are taken in list order, so the first unaffordable or unsafe one ends the run
          // even if later ones are cheaper.
          if(list[i].Cost <= invMan.CurrentData.CurrentPioneers.Amount)
          {
            if(invMan.IsSafeToSpend(list[i].Cost)){
              // Only the flag and event change here; whatever spends the pioneers listens to
              // UpgradedBoughtEvent, and each check reads CurrentPioneers again.
              this.buyUpgradeFast(list[i], i);
            }else{
              break;
            }
          }else{
            break;
          }
        }
      }
      this.RefreshUpgrades();
    }
    #endregion

    /// <summary>
    /// Walks the current list in order and collects unbought indexes until amount is reached; it
    /// returns fewer when fewer remain, and none when amount is 0.
    /// </summary>
    private List<int> getUpgradesIndexesToShow(int amount)
    {
      List<int> res = new List<int>(amount);

      for(int i = 0; i < this.upgradesList
          .Types[GameProgressStatics.UpgradeTypeIndex]
          .Areas[(int)GameProgressStatics.CurrentArea].Upgrades.Length; i++)
      {
        if(!this.ListBought[i]){
          res.Add(i);

          if(res.Count == amount){
            break;
          }
        }
      }

      return res;
    }

    public override bool RequiresAttention()
    {
      return this.needsAttention;
    }
  }
}
