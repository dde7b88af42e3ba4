using UnityEngine;
using WildWestSaga.Profile;

namespace WildWestSaga
{
    /// <summary>
    /// Handles the information to show regarding one of the Help pop ups.
    /// </summary>
    public class HelpButtonHandler : MonoBehaviour
    {
        #region Member Variables

        /// <summary>
        /// The id of the information to show.
        /// </summary>
        [SerializeField]
        private HelpIds helpId;

        /// <summary>
        /// Reference to the controller of the help pop ups.
        /// </summary>
        [SerializeField]
        private HelpController helpCon;

        #endregion Member Variables

        /// <summary>
        /// Shows the help pop up of the type.
        /// </summary>
        public void ShowHelp()
        {
            // helpCon and helpId are assigned in the inspector; nothing here checks them.
            helpCon.ShowHelpId(helpId);
        }
    }
}
