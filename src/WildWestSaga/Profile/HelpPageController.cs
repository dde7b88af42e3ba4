/*
 * Holds a help page's id, set in the inspector and read by HelpController to find a page.
 */
using UnityEngine;

namespace WildWestSaga.Profile
{
    public class HelpPageController : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Id of the help content.")]
        private HelpIds helpId;
        public HelpIds HelpId
        {
            get { return helpId; }
        }
    }
}
