/*
 * Holds one tutorial step's serialized data and its progress: init conditions decide when the step
 * may be active, and end conditions, plus an overlay click when the step is interactible, decide
 * when it completes. A caller runs Init once, brackets the active period with StartListening and
 * StopListening, and polls CheckIfActive and CheckIfCompleted. Show and Hide only flip IsShown.
 * Completion is kept in isStateDone until Reset or Init, and a PlayerPrefs value of 1 under the
 * step's id also counts as done.
 */
using UnityEngine;
using UnityEngine.UI;

using Belritia.Tutorial;
using WildWestSaga.PopUp;
using WildWestSaga.Tutorial.Actions;
using WildWestSaga.Tutorial.Conditions;

using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Tutorial
{
    [System.Serializable]
    public class TutorialState
    {
        [Tooltip("Sets the tutorial character position.")]
        [SerializeField]
        private CharacterPosition charPos = CharacterPosition.Right;

        public bool IsInteractible
        {
            get { return isInteractible; }
        }

        public CharacterPosition CharPos
        {
            get 
            {
                return charPos;
            }
        }

        /// <summary>
        /// Only a visibility flag: Show sets it, while Hide, SetDone and Init clear it.
        /// </summary>
        public bool IsShown { get; private set; }

        [Tooltip("Text to show as help.")]
        [SerializeField]
        private string description;
        [Tooltip("Conditions that if fullfilled the tutorial will begin.")]
        [SerializeField]
        private TutorialCondition[] initConditions;
        [Tooltip("Conditions that if fullfilled the tutorial will end. If none then a simple click will end the tutorial.")]
        [SerializeField]
        private TutorialCondition[] endConditions;
        [Tooltip("If true the tutorial requires click. False will require additional end conditions.")]
        [SerializeField]
        private bool isInteractible;
        [Tooltip("(Optional) Object to hide if this tutorial is not active or done yet.")]
        [SerializeField]
        private GameObject ObjectToHide;

        /// <summary>
        /// passedInteraction is set by SetInteractionDone and is not cleared by Reset or Init, so
        /// one recorded click stays counted.
        /// </summary>
        private bool passedInteraction, isStateDone;

        [Tooltip("If there is something to hint at.")]
        [SerializeField]
        private TutorialActionArrow actionArrow;
        public TutorialActionArrow ActionArrow
        {
            get { return actionArrow; }
        }

        public void Init()
        {
            IsShown = false;
            isStateDone = false;
            // Both condition arrays must be assigned; an empty array simply has nothing to
            // initialise.
            for (int i = 0; i < initConditions.Length; i++)
                initConditions[i].Init();
            for (int i = 0; i < endConditions.Length; i++)
                endConditions[i].Init();
        }

        public void StartListening()
        {
            foreach (TutorialCondition endCondition in endConditions)
                endCondition.StartListening();
        }
        public void StopListening()
        {
            foreach (TutorialCondition endCondition in endConditions)
                endCondition.StopListening();
        }

        public bool IsDone()
        {
            // A missing PlayerPrefs key reads as 0, so the step counts as not done unless the key
            // holds exactly 1.
            return isStateDone || PlayerPrefs.GetInt(GetId().ToString()) == 1;
        }

        public void SetInteractionDone()
        {
            passedInteraction = true;
        }
        public void SetDone()
        {
            // Once the step completes, ObjectToHide is revealed, the same as CheckIfActive does
            // while the init conditions hold.
            Hide();
            if (ObjectToHide != null)
                ObjectToHide.SetActive(true);
            isStateDone = true;
        }

        public void Reset()
        {
            isStateDone = false;
        }

        public string GetDescription()
        {
            return description;
        }

        public int GetId()
        {
            // The id is the hash of the description text, so two steps with the same text share
            // one id and editing the text changes it.
            return description.GetHashCode();
        }

        public GameObject GetGoToLookAt()
        {
            return actionArrow.GoToLookAt;
        }
        public GameObject GetGoClickTarget()
        {
            return actionArrow.GoClickTarget;
        }

        public bool CheckIfActive()
        {
            // Returns at the first unmet init condition and hides ObjectToHide; with an empty
            // array the step counts as active.
            for (int i = 0; i < initConditions.Length; i++)
                if (!initConditions[i].IsMet())
                {
                    if (ObjectToHide != null)
                        ObjectToHide.SetActive(false);
                    return false;
                }
            if (ObjectToHide != null)
                ObjectToHide.SetActive(true);
            return true;
        }

        public bool CheckIfCompleted()
        {
            // Order matters: a stored done state wins, then an interactible step waits for its
            // click before any end condition is checked. With no end conditions, an interactible
            // step completes on the click alone and a non-interactible one completes at once.
            if (IsDone())
                return true;
            if (isInteractible && !passedInteraction)
                return false;
            for (int i = 0; i < endConditions.Length; i++)
                if (!endConditions[i].IsMet())
                    return false;
            // Marks the step done, so later calls return true from IsDone without checking the
            // conditions again.
            SetDone();
            return true;
        }

        public void Hide()
        {
            IsShown = false;
        }

        private void checkForAssignmentOfActionArrow()
        {
            // Fills GoToLookAt only when it is unset, taking the button from the first end
            // condition that is a button-press condition; actionArrow must be assigned.
            if(actionArrow.GoToLookAt == null)
                for(byte i = 0;i < endConditions.Length;i++)
                    if(endConditions[i] is TutorialGetButtonPressCondition)
                    {
                        actionArrow.SetGoToLookAt((endConditions[i] as TutorialGetButtonPressCondition).GoBtnToLookAt);
                        break;
                    }    
        }

        public void Show()
        {
            // The arrow target is filled here because the manager reads it through GetGoToLookAt
            // right after calling Show.
            checkForAssignmentOfActionArrow();
            IsShown = true;
        }
    }
}
