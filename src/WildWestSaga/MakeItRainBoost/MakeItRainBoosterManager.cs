/*
 * Links the booster handlers to their shop items and runs the purchase flow. ShowBuyBoosterPopUp
 * stores the item, gets its description and temporary profit from GameManager, and opens a confirm
 * pop-up whose confirm calls BuyBoost. BuyBoost compares the item's gold price with the shop's
 * gold and offers the shop on a shortfall. Otherwise it raises ItemBoughtEvent.
 * RegisterShopManager must be called before BuyBoost can read the gold.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.IAP;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.MakeItRainBoost
{
    public class MakeItRainBoosterManager : MonoBehaviour
    {   
        public delegate void ActionItem(ShopItemData item, int cost);
        public event ActionItem ItemBoughtEvent;
        private ShopManager shop;

        [Tooltip("Reference to the shop window to open it in case player doesn't have enough gold and is instructed to buy.")]
        [SerializeField] private WindowHandlerBase shopWindow;

        private ShopItemData buyItem;
        
        public ShopItemData[] makeItRainBoosters;
        public MakeItRainBoosterHandler[] makeItRainBoosterHandlers;
        
        public void RegisterShopManager(ShopManager newShop)
        {
            shop = newShop;
        }

        public void InitHandlers()
        {
            // Handler i is paired with booster i, so makeItRainBoosters needs at least as many
            // entries as there are handlers.
            for (int i = 0; i < makeItRainBoosterHandlers.Length; i++)
            {
                makeItRainBoosterHandlers[i].manager = this;
                makeItRainBoosterHandlers[i].shopItemData = makeItRainBoosters[i];
                
                makeItRainBoosterHandlers[i].UpdateUI();
            }
        }

        public void UpdateHandlersProfitUI()
        {
            for (int i = 0; i < makeItRainBoosterHandlers.Length; i++)
            {
                makeItRainBoosterHandlers[i].UpdateProfitUI();
            }
        }
        
        private void closeWindowOpenShop()
        {
            // The pop-up is closed before the shop window is shown.
            PopUpManager.Instance.ClosePopUp();
            openShop();
        }

        private void openShop()
        {
            shopWindow.Show();
        }
        
        public void ShowBuyBoosterPopUp(ShopItemData shopItem)
        {
            // buyItem is kept for BuyBoost. Opening another pop-up replaces it.
            buyItem = shopItem;
            string desc = GameManager.Instance.GetBoosterBuyDescription(buyItem); 
            GameManager.Instance.SetMakeItRainProfitTemp(buyItem); 
            PopUpManager.Instance.ShowImageBuyPopUp(buyItem, BuyBoost, buyItem.title, desc, true);
        }

        public void BuyBoost()
        {
            PopUpManager.Instance.CloseImgBuyPopUp();
            
            // Both sides are compared as ints, so a price equal to the current gold passes.
            if ((int) buyItem.gold > (int) shop.CurrentGold)
            {
                PopUpManager.Instance.ShowPopUp(() => { closeWindowOpenShop(); }, "Not enough gold!",
                    "You do not have enough gold. Would you like to visit the shop instead?");
                return;
            }

            // The actual purchase is left to the event subscribers.
            if(ItemBoughtEvent != null)
                ItemBoughtEvent(buyItem, buyItem.gold);
        }
    }
}
