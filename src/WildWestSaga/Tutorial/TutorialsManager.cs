/*
 * Runs the tutorial each frame as a scene singleton. With no step active, it asks each collection
 * in turn to check its steps. With a step active, it shows, hides or ends that step through the
 * overlay. Setting TutorialActive swaps the end-condition listeners and runs the active-step check
 * at once. While any listed window is visible, the step is hidden and then shown again once the
 * windows close. Completed collections are exported and restored as arrays of collection ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Belritia.Tutorial;
using WildWestSaga.PopUp;
using WildWestSaga.Tutorial.Conditions;
using WildWestSaga.WindowHandlers;

using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Tutorial
{
    public class TutorialsManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; a later instance overwrites it.
        /// </summary>
        public static TutorialsManager Instance { get; private set; }

        private TutorialState tutorialActive;
        /// <summary>
        /// Index of the collection whose CheckTutorialStates last returned true; Stop resets that
        /// collection's progress.
        /// </summary>
        private int lastActiveCollection;

        [Tooltip("Used to get count of resets.")]
        [SerializeField]
        private GameManager gameMan;

        [SerializeField]
        private Vector2 RIGHT_POS, LEFT_POS;

        [Tooltip("Windows that need to be closed to check for tutorials.")]
        [SerializeField]
        private WindowHandlerBase[] windowsToClose;

        public Overlay TutOverlay;

        [SerializeField]
        private TutorialCollection[] tutorials;

        /// <summary>
        /// The setter removes the old step's end-condition listeners and adds the new step's.
        /// </summary>
        public TutorialState TutorialActive
        {
            get { return tutorialActive; }
            set
            {
                if (tutorialActive != null)
                    tutorialActive.StopListening();
                tutorialActive = value;
                if (tutorialActive != null)
                    tutorialActive.StartListening();
                // Runs at once so a new step can be shown in the same frame it is assigned; with
                // null it returns without doing anything.
                checkActiveTutorial();
            }
        }

        private void Awake()
        {
            Instance = this;
            // Hands the money handler to the static condition state before any collection
            // initialises its conditions.
            TutorialCondition.UpdateMoney(gameMan.GetMoneyHandler());
            TutOverlay.InteractionEvent += TutorialInteracted;
            for (byte i = 0; i < tutorials.Length; i++)
                tutorials[i].Initialise();
        }

        private void Update()
        {
            // Polled every frame: only the active step while one exists, otherwise every
            // collection in order.
            if (tutorialActive != null)
                checkActiveTutorial();
            else
                checkAllTutorials();
        }

        private void checkAllTutorials()
        {
            // Stops at the first collection that reports true, so earlier collections in the array
            // take precedence.
            for (byte i = 0; i < tutorials.Length; i++)
                if (tutorials[i].CheckTutorialStates())
                {
                    lastActiveCollection = i;
                    break;
                }
        }

        public int[] GetTutorialsDone()
        {
            List<int> toReturn = new List<int>();
            // Collects the ids of collections whose CheckIfDone is true; the result is an empty
            // array when none are.
            for (byte i = 0; i < tutorials.Length; i++)
                if (tutorials[i].CheckIfDone())
                    toReturn.Add((int)tutorials[i].TutorialId);

            return toReturn.ToArray();
        }

        public void SetTutorialsCompleted(int[] completed)
        {
            // Every collection is cleared first, so any id missing from completed ends up not
            // done; ids that match no collection are ignored.
            for (byte i = 0; i < tutorials.Length; i++)
                tutorials[i].SetDone(false);

            for (byte i = 0; i < completed.Length; i++)
                for (byte j = 0; j < tutorials.Length; j++)
                    if (completed[i] == (int)tutorials[j].TutorialId)
                    {
                        tutorials[j].SetDone(true);
                        break;
                    }
        }

        public void SkipTutorial()
        {
            // Passes the ids 0 through tutorials.Length, one more than the collection count; for
            // example, 3 collections give {0,1,2,3}. Ids matching no TutorialId are skipped.
            SetTutorialsCompleted(Enumerable.Range(0, tutorials.Length + 1).ToArray());
            GameManager.Instance.onUpdateGame();
        }

        private bool CheckWindowsClosed()
        {
            for (int i = 0; i < windowsToClose.Length; i++)
                if (windowsToClose[i].IsVisible)
                    return false;
            return true;
        }

        private void checkActiveTutorial()
        {
            if (tutorialActive != null)
            {
                if (CheckWindowsClosed())
                {
                    // Completion is checked first, so a finished step is dropped even while its
                    // init conditions hold; a step whose init conditions stop holding is dropped
                    // as well.
                    if (tutorialActive.CheckIfCompleted() || !tutorialActive.CheckIfActive())
                    {
                        TutOverlay.Deactivate();
                        tutorialActive.Hide();
                        // The setter stops the old step's listeners and re-enters this method with
                        // null, which returns at once.
                        TutorialActive = null;
                    }
                    else if (!tutorialActive.IsShown)
                    {
                        // IsShown keeps the overlay from being activated again every frame; the
                        // flag argument is true for any CharPos other than Right.
                        tutorialActive.Show();
                        TutOverlay.Activate(tutorialActive.GetGoToLookAt(), tutorialActive.GetGoClickTarget(), Vector2.zero
                            , tutorialActive.ActionArrow.Side, tutorialActive.GetDescription(), tutorialActive.CharPos != CharacterPosition.Right
                            , tutorialActive.IsInteractible, tutorialActive.ActionArrow.ClickAreaShape);
                    }
                }
                else if (tutorialActive != null)
                {
                    // A window is open, so the step is hidden but kept active; IsShown is now
                    // false, which lets it show again once the windows close.
                    tutorialActive.Hide();
                    TutOverlay.Deactivate();
                }
            }
        }

        public void Stop()
        {
            if (tutorialActive != null)
            {
                // Resets the last matched collection's progress so it can run again; does nothing
                // when no step is active.
                TutOverlay.Deactivate();
                tutorials[lastActiveCollection].ResetProgress();
                tutorialActive.Hide();
                TutorialActive = null;
            }
        }

        public void TutorialInteracted()
        {
            // Records the overlay click on the active step and checks it at once, so an
            // interactible step can complete without waiting for Update.
            if (tutorialActive != null)
                tutorialActive.SetInteractionDone();
            checkActiveTutorial();
        }

        public void ShowTutorialSkippedPopUp()
        {
            // Collections are marked done first, then the confirmation pop-up is replaced by an
            // informational one that has only an OK button.
            SkipTutorial();

            PopUpManager.Instance.ClosePopUp();

            PopUpManager.Instance.ShowPopUp(() => PopUpManager.Instance.ClosePopUp(), "If you wish to revisit the tutorial go to: \nHome->Help");
            PopUpManager.Instance.HideNoButton();
            PopUpManager.Instance.ChangeYesButtonText("OK!");
        }
        public void ShowTutorialSkipOptionPopUp()
        {
            // Removes the overlay immediately before asking; the No answer only closes the pop-up.
            TutOverlay.DeactivateInstantly();

            PopUpManager.Instance.ShowPopUp(() => ShowTutorialSkippedPopUp()
               , () => PopUpManager.Instance.ClosePopUp(), "Are you sure you want to skip the tutorial?");

            PopUpManager.Instance.ChangeYesButtonText("Yes");
            PopUpManager.Instance.ChangeNoButtonText("No");
        }
    }
}
