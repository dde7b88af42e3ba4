/*
 * Shows a quick-buy button for the next cash upgrade that CashUpgradesTabManager reports, with its
 * icon and a gain label. Every frame, updateUI dims the button and blocks clicks while cash is
 * below the cost, and hides it when no upgrade is set. While shown, the handler follows
 * UpgradedBoughtEvent and loads the next upgrade after each purchase. BuyClicked hands the current
 * upgrade back to the manager.
 */
using UnityEngine.UI;
using UnityEngine;
using WildWestSaga.Upgrades.ItemTypes;
using WildWestSaga.Upgrades.TypesManager;

namespace WildWestSaga
{
    public class EZUpgradeHandler : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Image icon;
        [SerializeField] private Text gainText;
        [SerializeField] private MoneyHandler money;
     
        [SerializeField] private CashUpgradesTabManager upgradeManagerRef;
        private CashUpgrade upgradeRef;

        private void Awake()
        {
            ShowHide(false);
        }

        private void Update()
        {
            updateUI();
        }

        private void updateUI()
        {
            if (upgradeRef != null)
            {
                // Both lines test the same condition. For example, cash 90 against cost 100 gives
                // alpha 0.8 and no clicks; at 100 or more the button is fully opaque and
                // clickable.
                canvasGroup.alpha = money.Cash.Amount >= upgradeRef.Cost ? 1.0f : 0.8f;
                canvasGroup.interactable = money.Cash.Amount >= upgradeRef.Cost ? true : false;
            }
            else ShowHide(false);
        }

        private void onUpgradeBought(CashUpgrade upgradeRef)
        {
            setUpgradeHandler(upgradeManagerRef.GetNextUpgradeToBuy());
        }

        public void ShowHide(bool newValue)
        {
            newValue = false;
            canvasGroup.gameObject.SetActive(newValue);

            if (canvasGroup.gameObject.activeSelf)
            {
                setUpgradeHandler(upgradeManagerRef.GetNextUpgradeToBuy());
                // The handler is attached only while the button is visible and removed when it
                // hides, so onUpgradeBought never refreshes a hidden button.
                upgradeManagerRef.UpgradedBoughtEvent += onUpgradeBought;           
            }
            else
            {
                upgradeManagerRef.UpgradedBoughtEvent -= onUpgradeBought;
            }
        }

        private void setUpgradeHandler(CashUpgrade newUpgradeRef)
        {
            this.upgradeRef = newUpgradeRef;
            // A null upgrade leaves the old icon and text in place, and the updateUI call that
            // follows hides the button.
            if (upgradeRef != null)
            {
                icon.sprite = upgradeManagerRef.GetSprite(upgradeRef);
                setGainText(newUpgradeRef);
            }
            updateUI();
        }

        private void setGainText(CashUpgrade newUpgradeRef)
        {
            switch (newUpgradeRef.UType)
            {
                case UpgradeType.Profit_Increase: gainText.text = "X " + newUpgradeRef.Value; break;
                case UpgradeType.Investor_Effectiveness: gainText.text = "+" + newUpgradeRef.Value + "%"; break;
                case UpgradeType.Levels_Increase: gainText.text = "+ " + newUpgradeRef.Value; break;
                // Shows the speed-up as the rounded-up reciprocal: a Value of 0.5 shows "X 2", and
                // 0.3 gives 3.33, which shows "X 4".
                case UpgradeType.Time_Reduce: gainText.text = "X " + Mathf.CeilToInt(1f / newUpgradeRef.Value); break;
                case UpgradeType.Nothing: Debug.Log("Nothing?"); break;
                default: Debug.LogError("Uknown cash upgrade type: " + newUpgradeRef.UType); break;
            }
        }

        public void BuyClicked()
        {
            upgradeManagerRef.OnUpgradeBuyClicked(upgradeRef);
        }
    }
}
