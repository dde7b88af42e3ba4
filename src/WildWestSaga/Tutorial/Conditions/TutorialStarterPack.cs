/*
 * Tutorial condition met once the starter pack step is above 0. Init takes the StarterPackManager
 * from the scene object named Scripts, and IsMet reads its Step on every check.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;
    using WildWestSaga.StarterPack;

    [System.Serializable]
    [CreateAssetMenu(menuName = "Tutorial/TutorialStarterPack")]
    public class TutorialStarterPack : TutorialCondition, ITutorialCondition
    {
        private StarterPackManager starterPackMan;

        public override void Init()
        {
            GameObject scriptGO = GameObject.Find("Scripts");
            starterPackMan = scriptGO.GetComponent<StarterPackManager>();
        }

        public override bool IsMet()
        {
            return starterPackMan.Step > 0;
        }
    }

}
