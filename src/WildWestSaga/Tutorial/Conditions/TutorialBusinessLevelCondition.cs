/*
 * Tutorial condition met once the business at a configured index reaches a configured level, read
 * from the shared static levels array.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Tutorial/TutorialBusinessLevelCondition")]
    public class TutorialBusinessLevelCondition : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// Index of the referenced businesses
        /// </summary>
        [Tooltip("Index of the referenced businesses")]
        [SerializeField] private int businessesIndex;

        /// <summary>
        /// Level requirement of referenced businesses
        /// </summary>
        [Tooltip("Level requirement of referenced businesses")]
        [SerializeField] private int businessesLvls;

        public override bool IsMet()
        {
            // UpdateBusinessLevels must have run first, and an index outside the array throws;
            // e.g. levels {5, 12}, index 1, requirement 10 is met.
            return businessLevels[businessesIndex] >= businessesLvls;
        }
    }

}
