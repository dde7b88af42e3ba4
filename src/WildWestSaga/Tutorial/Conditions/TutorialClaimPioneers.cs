/*
 * Tutorial condition met once the claimable pioneer count, pushed in through
 * UpdateClaimablePioneers, reaches amount; Amount exposes that threshold.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Tutorial/TutorialPioneers")]
    public class TutorialClaimPioneers : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// Amount of a value required for this condition.
        /// </summary>
        [Tooltip("Amount of a value rquired for this condition.")]
        [SerializeField] private double amount;

        public double Amount => amount;

        public override bool IsMet()
        {
            return pioneersClaimable >= amount;
        }
    }

}
