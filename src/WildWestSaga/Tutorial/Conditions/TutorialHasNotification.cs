/*
 * Tutorial condition met when a notification component in the scene reports HasUnlocked. Init
 * finds a GameObject by name, under the Canvas object when inCanvas is set and in the whole scene
 * otherwise. It keeps the component named scriptName cast to ManagerNotificationBase. IsMet reads
 * that flag on each check, so Init must come first.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;
    using WildWestSaga.ScriptManagers;
    using Belritia.Utils;
    [System.Serializable]
    [CreateAssetMenu(menuName = "Tutorial/TutorialHasNotification")]
    public class TutorialHasNotification : TutorialCondition, ITutorialCondition
    {
        [SerializeField] private string gameObjectName;
        [SerializeField] private string scriptName;

        private ManagerNotificationBase notificationScript;

        /// <summary>
        /// If the GameObject exists in Canvas or not.
        /// </summary>
        [Tooltip("If the GameObject exists in Canvas or not.")]
        [SerializeField] private bool inCanvas;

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

            notificationScript = gameObjLookAt.GetComponent(scriptName) as ManagerNotificationBase;

        }

        public override bool IsMet()
        {
            return notificationScript.HasUnlocked;
        }
    }
}
