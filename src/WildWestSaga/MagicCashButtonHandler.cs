/*
 * Adds cash in doubling steps until the pioneers manager allows a reset, then grants 100,000 free
 * gold. Instance is set to the component that ran Awake last.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using WildWestSaga.Pioneers;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga
{
    public class MagicCashButtonHandler : MonoBehaviour
    {
        [Tooltip("Reference to the money handler in order to be able to give money.")]
        [SerializeField] private MoneyHandler moneyHandler;
        [Tooltip("Rereference to the pioneers manager(map) to get the target pioneers.")]
        [SerializeField] private PioneersManager pionMan;
        [Tooltip("Reference to the shop manager to add to the gold.")]
        [SerializeField] private ShopManager shopMan;

        public static MagicCashButtonHandler Instance;
        
        public void Awake()
        {
            Instance = this;
        }

        public void GrantMagicCash()
        {
            // AddCash adds the target rather than setting it. With 10 cash the target starts at
            // 11, then 22, 44, 88 and so on are added, until the refreshed pioneer state lets
            // CanReset return true.
            double _targetMoney = moneyHandler.Cash.Amount + 1;
            while (!pionMan.CanReset())
            {
                _targetMoney *= 2;
                moneyHandler.AddCash(_targetMoney);
                pionMan.UpdateClaimPioneers();
            }
            
            //Grant gold.
            shopMan.GrantFreeGold(100000);
        }
    }
}
