using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WildWestSaga.Network;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga
{
    /// <summary>
    /// The player's score is the lifetime profits. It is shown in the profile statistics and sent
    /// to the server rankings, which answer with the player's rank.
    /// </summary>
    public class ScoreHandler : MonoBehaviour
    {
        [Tooltip("Profile whose statistics show the score.")]
        [SerializeField] private ProfileManager profileManager;

        private ScoreRequests scoreRequests;

        /// <summary>
        /// The last score sent, so an unchanged score is not sent again.
        /// </summary>
        private double submittedScore = -1;

        private int currentRank;

        /// <summary>
        /// The player's place in the score ranking. It is kept in the progress data, so the last
        /// known rank survives a restart.
        /// </summary>
        public int CurrentRank
        {
            get { return currentRank; }
            set
            {
                currentRank = value;
                GameManager.Instance.progressData.userRank = value;
            }
        }

        /// <summary>
        /// Scores are sent only after this, once the progress is loaded.
        /// </summary>
        public void Initialise(ScoreRequests newScoreRequests)
        {
            scoreRequests = newScoreRequests;

            ShowNewScore();
        }

        /// <summary>
        /// Shows the current score and sends it when it changed since the last time.
        /// </summary>
        public void ShowNewScore()
        {
            ObscuredDouble score = GameManager.Instance.GetMoneyHandler().LifetimeProfits.Amount;

            profileManager.UpdateScore(score);

            if (scoreRequests != null && score != submittedScore)
            {
                submittedScore = score;

                scoreRequests.SubmitScore(onScoreSubmitted, score);
            }
        }

        /// <summary>
        /// A reply may carry the player's new "rank".
        /// </summary>
        private void onScoreSubmitted(JObject response)
        {
            if (response["rank"] != null)
            {
                CurrentRank = response["rank"].ToObject<int>();
            }
        }
    }
}
