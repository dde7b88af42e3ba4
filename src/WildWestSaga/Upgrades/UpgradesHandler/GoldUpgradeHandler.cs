/*
 * Shows a shop item priced in gold on an upgrade button and raises BuyClickedEvent with that item
 * when the button is clicked. Handlers order by gold price through CompareTo. SetUpgrade must run
 * before clicks or sorting, since both read upgradeRef.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.IAP;

namespace WildWestSaga.Upgrades.UpgradesHandler
{
  public class GoldUpgradeHandler : BaseUpgradeHandler, IComparable<GoldUpgradeHandler>
  {
    public delegate void Action(ShopItemData upgrade);

    public event Action BuyClickedEvent; 

    private ShopItemData upgradeRef;

    /// <summary>
    /// Gold price as an InfiniteNumber, rebuilt on each updateInfo and used only for the cost
    /// label.
    /// </summary>
    private InfiniteNumber cost;

    private void Awake()
    {
      this.componentsRefs.UpgradeBtn.onClick.AddListener(() => this.onBuyClicked());
    }

    private void updateInfo()
    {
      this.cost = new InfiniteNumber((ObscuredDouble)this.upgradeRef.gold);

      this.componentsRefs.NameText.text = this.upgradeRef.title;
      this.componentsRefs.DescriptionText.text = this.upgradeRef.description;
      // The label uses GetAmountCompare(false, 3) rather than the ToStringMinimal form used on the
      // cash and pioneer buttons.
      this.componentsRefs.CostText.text = this.cost.GetAmountCompare(false, 3).ToString();
      this.componentsRefs.IconImg.sprite = this.upgradeRef.icon;
    }

    protected void onBuyClicked()
    {
        if(this.BuyClickedEvent != null)
        {
          this.BuyClickedEvent.Invoke(this.upgradeRef);
        }
        else{
          Debug.Log("No registered event");
        }
    }

    public void SetUpgrade(ShopItemData newUpgrade)
    {
      this.upgradeRef = newUpgrade;
      this.updateInfo();
    }

    #region IComparable
    /// <summary>
    /// Orders by ascending gold price; equal prices return 0.
    /// </summary>
    public int CompareTo(GoldUpgradeHandler other)
    {
      var thisCost = this.upgradeRef.gold;

      var otherCost = other.upgradeRef.gold;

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
