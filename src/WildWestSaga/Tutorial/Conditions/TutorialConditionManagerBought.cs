namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    /// <summary>
    /// managerIndex must fit managersBought, which UpdateManagersBought must have set.
    /// </summary>
    [CreateAssetMenu(menuName = "Tutorial/TutorialConditionManagerBought")]
    public class TutorialConditionManagerBought : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// An index of manager to look at
        /// </summary>
        [SerializeField] private int managerIndex;

        public override bool IsMet()
        {
            return managersBought[managerIndex];
        }
    }
}
