/*
 * Groups an ordered series of TutorialState steps under one id and tracks whether the whole series
 * is finished. Initialise prepares each step and clears the done flag. SetDone either completes or
 * resets every step, and logs analytics on completion. CheckTutorialStates finds the step that
 * should run next and hands it to TutorialsManager.
 */
using UnityEngine;

namespace WildWestSaga.Tutorial {
    public class TutorialCollection : MonoBehaviour {

        public enum TutorialsIds {
            Business1, Business2, Outlaws, BuySets, Deeds, Upgrades, Patents, Shop, Map, DailyReward, AdPatents, FreePatents, AdGirl, PianoBooster, Family, Ranks
        }

        [SerializeField]
        private TutorialsIds tutorialId;
        public TutorialsIds TutorialId {  get { return this.tutorialId; }  }

        [SerializeField]
        private TutorialState[] tutorials;

        private bool isDone;

        public void Initialise() {
            int size = tutorials.Length;

            for (int i = 0; i < size; i++) {
                tutorials[i].Init();
            }

            isDone = false;
        }

        public void SetDone(bool newIsDone) {
            isDone = newIsDone;

            if (isDone) {
                foreach(var t in tutorials) {
                    t.SetDone();
                }
                // The id is logged as its enum integer, so reordering TutorialsIds changes the
                // logged values.
                Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("user_progress_tutorial", "completed_collection", (int)this.tutorialId);
                // Only the FreePatents collection also logs the overall tutorial completion.
                if (tutorialId == TutorialsIds.FreePatents) Belritia.Analytics.FirebaseAnalyticsAdapter.Instance.LogEvent("tutorial_complete");
            }
            else {
                foreach (var t in tutorials) {
                    t.Reset();
                }
            }
        }

        /// <summary>
        /// Once true, the result is cached; otherwise only the last step is asked, and earlier
        /// steps are not checked.
        /// </summary>
        public bool CheckIfDone() {
            if (this.isDone) {
                return this.isDone;
            } else {
                this.isDone = tutorials[tutorials.Length - 1].IsDone();
                return this.isDone;
            }
        }

        /// <summary>
        /// Unlike SetDone(false), this leaves isDone as it is.
        /// </summary>
        public void ResetProgress() {
            foreach (var t in tutorials) {
                t.Reset();
            }
        }

        /// <summary>
        /// Steps already done are skipped. The first step not done decides the result: if it is not
        /// active, the result is false. If it is active but not completed, it becomes the manager's
        /// active tutorial and the result is true. If it is active and completed, the scan moves
        /// on. For example, with steps [done, active and incomplete], the second step is chosen.
        /// </summary>
        public bool CheckTutorialStates() {
            if (this.isDone == false) {
                for (int i = 0; i < tutorials.Length; i++) {
                    if (tutorials[i].IsDone() == false) {
                        if (tutorials[i].CheckIfActive()) {
                            if (tutorials[i].CheckIfCompleted() == true) {
                                continue;
                            } else {
                                TutorialsManager.Instance.TutorialActive = tutorials[i];
                                return true;
                            }
                        } else {
                            return false;
                        }
                    }
                }
            }
            return false;
        }
    }
}
