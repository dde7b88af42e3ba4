/*
 * Drives one booster entry's UI. MakeItRainBoosterManager.InitHandlers sets manager and
 * shopItemData before calling UpdateUI. AdditionalValue serves as the displayed duration and as
 * the argument for the profit lookup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.MakeItRainBoost
{
    public class MakeItRainBoosterHandler : MonoBehaviour
    {
        public MakeItRainBoosterManager manager;
        public IAP.ShopItemData shopItemData;
        
        [SerializeField] private Text durationText;
        [SerializeField] private Text profitText;

        public void BuyBooster()
        {
            manager.ShowBuyBoosterPopUp(shopItemData);
        }

        public void UpdateDurationUI()
        {
            // The cast drops the fraction, so 2.9 is shown as 2.
            int duration = (int)shopItemData.AdditionalValue;
            durationText.text = duration.ToString();
        }

        public void UpdateUI()
        {
            UpdateDurationUI();
            UpdateProfitUI();
        }

        public void UpdateProfitUI()
        {
            // Profit is left untouched until a manager is assigned, but the duration text has no
            // such check.
            if (manager == null) 
                return;

            InfiniteNumber value = new InfiniteNumber((ObscuredDouble) GameManager.Instance.GetMakeItRainProfit((int)shopItemData.AdditionalValue));
            // "n2" shows the leading group with two decimals and its suffix. For example,
            // 1,234,567 shows as "1.23 m".
            profitText.text = value.ToStringMinimal("n2", false);
        }
    }
}
