/*
 * Help button target: ShowHelp passes the inspector-set help text to the pop-up manager's help
 * pop-up.
 */
using UnityEngine;
using WildWestSaga.PopUp;

namespace WildWestSaga.WindowHandlers
{
    public class WindowHelpInfo : MonoBehaviour
    {
        [Tooltip("Helpful text to show in pop up if player clicks the help button.")]
        [SerializeField]
        private string helpfulInfoString;

        public void ShowHelp()
        {
            PopUpManager.Instance.ShowHelpPopUp(helpfulInfoString);
        }
    }
}
