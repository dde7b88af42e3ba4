/*
 * Tutorial condition met once the shared reset count reaches resetsCountReached; e.g. 2 resets
 * against a target of 2 passes.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    [System.Serializable]
    [CreateAssetMenu(menuName = "Tutorial/TutorialResetsCount")]
    public class TutorialResetsCount : TutorialCondition, ITutorialCondition
    {
        [SerializeField] private int resetsCountReached;
        public override bool IsMet()
        {
            return resetsCount >= resetsCountReached;
        }
    }
}
