/*
 * A yes/no pop-up that adds a single action: emptying its username input field.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.PopUp
{
    public class PopUpChangeUsernameHandler : PopUpHandler
    {
        [SerializeField]
        InputField usernameInputField = null;

        public void ClearUsername()
        {
            usernameInputField.text = string.Empty;
        }
    }
}
