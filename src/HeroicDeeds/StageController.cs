using UnityEngine;

namespace HeroicDeeds
{
	/// <summary>
	/// Handles whether a stage is completed or not.
	/// </summary>
	public class StageController : MonoBehaviour
    {
        #region Member Variables

        /// <summary>
        /// Reference to the fill image of the stage to show that it is completed.
        /// </summary>
        [Tooltip("Reference to the fill image of the stage to show that it is completed.")]
        [SerializeField]
        private GameObject starCompleted;

        /// <summary>
        /// Star shown for an incomplete stage when the stage is not a trophy; the pairs below
        /// follow the same pattern.
        /// </summary>
        [SerializeField]
        private GameObject starIncomplete;

        [SerializeField]
        private GameObject trophyCompleted;

        [SerializeField]
        private GameObject trophyIncomplete;

        /// <summary>
        /// Whether this is a trophy star or not.
        /// </summary>
        private bool isTrophy = false;

		#endregion Member Variables

		#region Update and Setups

		/// <summary>
        /// Setups whether this stage is a trophy or not.
        /// </summary>
        /// <param name="newIsTrophy">New value for being a trophy or not.</param>
		public void SetAsTrophy(bool newIsTrophy)
        {
            isTrophy = newIsTrophy;
        }

        /// <summary>
        /// Updates the UI with the new value for the stage.
        /// </summary>
        /// <param name="isComplete">If set to <c>true</c> is complete.</param>
        public void SetComplete(bool isComplete)
        {
            // Exactly one of the four objects is active for any combination of isTrophy and
            // isComplete.
            starCompleted.SetActive(isComplete && !isTrophy);
            starIncomplete.SetActive(!isComplete && !isTrophy);
            trophyCompleted.SetActive(isComplete && isTrophy);
            trophyIncomplete.SetActive(!isComplete && isTrophy);
        }

		#endregion Update and Setups
	}
}
