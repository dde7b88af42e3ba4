/*
 * Tutorial condition met when the chosen currency in the shared MoneyHandler reaches amount. Cash,
 * current pioneers or available gold is compared with >=.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Tutorial/TutorialMoneyCondition")]
    public class TutorialMoneyCondition : TutorialCondition, ITutorialCondition
    {
        public CostType Value => value;

        /// <summary>
        /// Type of money to check.
        /// </summary>
        [Tooltip("Type of money to check.")]
        [SerializeField] private CostType value;

        /// <summary>
        /// Amount of a value required for this condition.
        /// </summary>
        [Tooltip("Amount of a value rquired for this condition.")]
        [SerializeField] private double amount;
        public override bool IsMet()
        {
            // Any other CostType value logs an error and counts as not met, so the tutorial step
            // cannot pass on it.
            switch (value)
            {
                case CostType.Cash:
                    return money.Cash.Amount >= amount;
                case CostType.Investors:
                    // The pioneer amount is cast to double to compare with the double threshold.
                    return (double)money.InvestorsManager.CurrentData.CurrentPioneers.Amount >= amount;
                case CostType.Gold:
                    return money.GetGoldAvailable() >= amount;
                default:
                    Debug.LogError("Uknown type of value: " + value);
                    return false;
            }
        }
    }
}
