/*
 * Tutorial condition that defers to a scene component. Init finds a GameObject by name, under
 * Canvas when inCanvas is set and in the whole scene otherwise. It keeps the component whose type
 * name is scriptName as ITutorialIsAvailable. IsMet returns that component's CanActivateTutorial
 * answer on each check.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using WildWestSaga.WindowHandlers;
    using UnityEngine;
    using Belritia.Utils;

    [CreateAssetMenu(menuName = "Tutorial/TutorialCanActivate")]
    public class TutorialCanActivate : TutorialCondition, ITutorialCondition
    {
        /// <summary>
        /// Reference of the script component that has the condition to look at.
        /// </summary>
        [SerializeField] private string gameObjectName;
        [SerializeField] private string scriptName;
        [SerializeField] private bool inCanvas;

        private ITutorialIsAvailable tutorialIsAvailableScript;
        
        public override void Init()
        {
            GameObject gameObjLookAt;
            if (inCanvas)
            {
                GameObject theCanvas = GameObject.Find("Canvas");
                gameObjLookAt = theCanvas.FindObject(gameObjectName);
            }
            else
            {
                gameObjLookAt = GameObject.Find(gameObjectName);
            }

            // The as cast yields null if no component has that name or it does not implement
            // ITutorialIsAvailable.
            tutorialIsAvailableScript = gameObjLookAt.GetComponent(scriptName) as ITutorialIsAvailable;
        }

        public override bool IsMet()
        {
            return tutorialIsAvailableScript.CanActivateTutorial();
        }
    }
}
