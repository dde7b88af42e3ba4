/*
 * Plays one purchase sound when a cash or investor upgrade, an outlaw or an in-app purchase is
 * bought, by subscribing to those managers' events in Awake. The sound plays only if
 * MoneyHandler.CanSpend is true when the event arrives.
 */
using UnityEngine;

using WildWestSaga.IAP;
using WildWestSaga.Outlaws;
using WildWestSaga.Upgrades;
using WildWestSaga.Upgrades.ItemTypes;

namespace WildWestSaga.Audio
{
    /// <summary>
    /// The sfx controller handling the purchase sounds.
    /// </summary>
    public class PurchasesSfxController : MonoBehaviour
    {
        [Tooltip("Checks if money can be spend and if yes plays the sound.")]
        [SerializeField]
        MoneyHandler moneyHandler;

        [SerializeField]
        UpgradesManager upgradesManager;

        [SerializeField]
        OutlawsManager outlawsManager;

        [SerializeField]
        IAPManager iapManager;

        [SerializeField]
        AudioSource purchaseAudioSrc;

        void Awake()
        {
            // Subscribing in Awake requires all four manager references to be assigned in the
            // inspector.
            upgradesManager.CashUpgradeBoughtEvent += onCashUpgradeBought;
            upgradesManager.InvestorUpgradeBoughtEvent += onInvestorUpgradeBought;
            outlawsManager.BoughtOutlawEvent += onBoughtOutlaw;
            iapManager.BoughtSomething += onIapBought;
        }

        void onIapBought()
        {
            playPurchaseSfx();
        }

        void onBoughtOutlaw(OutlawHandler boughtOutlaw)
        {
            playPurchaseSfx();
        }

        void onInvestorUpgradeBought(InvestorUpgrade upgradeRef)
        {
            playPurchaseSfx();
        }

        void onCashUpgradeBought(CashUpgrade upgradeRef)
        {
            playPurchaseSfx();
        }

        /// <summary>
        /// Every purchase event ends here, so the CanSpend check covers all four sources.
        /// </summary>
        void playPurchaseSfx()
        {
            if(moneyHandler.CanSpend)
            {
                purchaseAudioSrc.Play();
            }
        }
    }
}
