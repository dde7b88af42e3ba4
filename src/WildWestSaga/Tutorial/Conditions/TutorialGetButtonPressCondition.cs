/*
 * Tutorial condition met once a button supplied at run time has been clicked. Init finds a
 * GameObject by name, under Canvas or in the whole scene depending on inCanvas. It keeps that
 * object's component named scriptName as an ITutorialGetLookAtObject. Each StartListening asks
 * that component for the current object, exposes it as GoBtnToLookAt and, if not already
 * listening, adds a click handler to its Button. StopListening removes the handler from whichever
 * button was fetched last.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using WildWestSaga.WindowHandlers;
    using UnityEngine;
    using UnityEngine.UI;
    using Belritia.Utils;

    [CreateAssetMenu(menuName = "Tutorial/TutorialGetButtonPressCondition")]
    public class TutorialGetButtonPressCondition : TutorialCondition, ITutorialCondition
    {
        public GameObject GoBtnToLookAt { get; private set; }

        /// <summary>
        /// Reference of the script component that has the button to look at.
        /// </summary>
        [SerializeField] private string gameObjectName;
        [SerializeField] private string scriptName;
        [SerializeField] private bool inCanvas;
        
        private ITutorialGetLookAtObject lookAtObjectScript;
        private Button btnToLookAt;
        private bool isPressed;
        private bool isListeningBtn;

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

            lookAtObjectScript = gameObjLookAt.GetComponent(scriptName) as ITutorialGetLookAtObject;

            isPressed = false;
            isListeningBtn = false;
        }

        public override bool IsMet()
        {
            return isPressed;
        }

        /// <summary>
        /// Init must run first, because this uses the lookAtObjectScript it sets.
        /// </summary>
        public override void StartListening()
        {
            GoBtnToLookAt = lookAtObjectScript.GetObjectToLookAt();

            btnToLookAt = GoBtnToLookAt.GetComponent<Button>();

            if (!isListeningBtn)
            {
                isListeningBtn = true;

                btnToLookAt.onClick.AddListener(onButtonPressed);
            }
        }

        public override void StopListening()
        {
            if (isListeningBtn)
            {
                isListeningBtn = false;

                btnToLookAt.onClick.RemoveListener(onButtonPressed);
            }
        }

        private void onButtonPressed()
        {
            // Stays true until the next Init; StopListening does not clear it.
            isPressed = true;
        }
    }
}
