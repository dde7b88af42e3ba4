/*
 * Drives a profile panel where the player sees their own family id, enters or removes a parent id,
 * and shares an invite link. On each enable, OnEnable reads the stored id and parent id from
 * ObscuredPrefs and switches the widgets between three states: no id yet, id without a parent, and
 * id with a parent. The class never writes those keys itself. It validates input or charges gold,
 * then raises PlayerSetParent, PlayerCancelParent or PlayerCheckEvent for subscribers, who can
 * call RecheckInfo to redraw. Invite links carry the displayed id under the "parent" key and are
 * built through DeepLinksHandler.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.PopUp;
using WildWestSaga.ScriptManagers;

namespace WildWestSaga.Profile
{
    public class ParentController : MonoBehaviour
    {
        /// <summary>
        /// Of these keys, only UID_KEY and UID_PARENT_KEY are read from ObscuredPrefs here, and
        /// INVITE_PARENT_KEY names the invite link parameter.
        /// </summary>
        public const string UID_KEY = "uid";
        public const string BELRITIA_ID_KEY = "belritiaId";
        public const string FB_ID_KEY = "facebookId";
        public const string UID_PARENT_KEY = "parent_uid";
        public const string INVITE_PARENT_KEY = "parent";
        public const string USERNAME = "username";

        [SerializeField]
        [Tooltip("Text showing the unique id of the player.")]
        private Text label;

        [SerializeField]
        [Tooltip("Player's parent id to give to other players.")]
        private Text uniqueIdTxt;

        [SerializeField]
        [Tooltip("Player's parent id to give to other players. Used as selectable for platforms that support mouse cursor.")]
        private InputField uniqueIdInputTxt;

        [SerializeField]
        [Tooltip("Input for parent id or label if already provided.")]
        private InputField input;

        [SerializeField]
        [Tooltip("Button game object to submit a parent. Hides when a parent already exists.")]
        private GameObject submitParentBtn;

        [SerializeField]
        [Tooltip("Button game object to cancel a parent. Hides when a parent doesn't exists.")]
        private GameObject cancelParentBtn;

        [SerializeField]
        [Tooltip("Reference to the label showing that the parent has already been submitted.")]
        private Text messageTxt;

        [SerializeField]
        [Tooltip("Button for copying to clipboard. Will be hidden when on platform with mouse cursor.")]
        private GameObject copyToClipboardGO;
        [SerializeField]
        [Tooltip("Button to invite other people to the game by sharing their uid. Button will be only visible in android and ios.")]
        private GameObject inviteGO;

        [SerializeField]
        private Text familySizeText;

        [SerializeField] private GameObject linkGo;
        [SerializeField] private Text linkLabel;

        [SerializeField] private CheckIcon copiedToClipboard; 
        [SerializeField] private CheckIcon checkIcon;

        /// <summary>
        /// Set true only when OnEnable finds no stored id. Update then raises PlayerCheckEvent at
        /// most once per enable, on the first frame the network is reachable.
        /// </summary>
        private bool checkInternetAccessibility;
        [SerializeField]
        private int eraseParentCost = 200;

        public delegate void Action();
        public event Action PlayerCheckEvent;

        public delegate void ActionParent(string newParentUid);
        public event ActionParent PlayerSetParent;

        public delegate void ActionParentCancel();
        public event ActionParentCancel PlayerCancelParent;

        /// <summary>
        /// Sets default visibility only. OnEnable runs right after and resets the invite and copy
        /// buttons according to whether an id is stored.
        /// </summary>
        private void Awake()
        {
            checkInternetAccessibility = false;
            uniqueIdTxt.gameObject.SetActive(true);
            uniqueIdInputTxt.gameObject.SetActive(false);
            copyToClipboardGO.SetActive(true);
            inviteGO.SetActive(true);
        }

        private void OnEnable()
        {
            // Every widget state below depends on this single check.
            bool hasId = ObscuredPrefs.HasKey(UID_KEY);

            inviteGO.SetActive(hasId);
            copyToClipboardGO.SetActive(hasId);

            if (hasId)
            {
                checkInternetAccessibility = false;
                string uid = ObscuredPrefs.GetString(UID_KEY);
                int familySize = GameManager.Instance.progressData.familySize;
                label.text = "Your Unique Family ID is:";
                // The Text and the InputField both get the id. Awake leaves the InputField hidden,
                // so the Text is what the player sees.
                uniqueIdTxt.text = uniqueIdInputTxt.text = uid;
                // Shows the first 25 characters of the invite link, built now that the id is set.
                string link = DeepLinksHandler.Instance.CreateAndDisplayLongLink(getInviteParams()).AbsoluteUri;
                linkLabel.text = link.Substring(0, Mathf.Min(25, link.Length)) + "...";
                familySizeText.text = (familySize).ToString();
                // With a parent, the input stays hidden but still holds the stored parent id, and
                // only the cancel button is offered.
                if (ObscuredPrefs.HasKey(UID_PARENT_KEY))
                {
                    input.text = ObscuredPrefs.GetString(UID_PARENT_KEY);
                    input.gameObject.SetActive(false);
                    submitParentBtn.SetActive(false);
                    messageTxt.gameObject.SetActive(false);
                    cancelParentBtn.SetActive(true);
                }
                else
                {
                    input.gameObject.SetActive(true);
                    input.interactable = true;
                    input.text = string.Empty;
                    submitParentBtn.SetActive(true);
                    cancelParentBtn.SetActive(false);
                    messageTxt.gameObject.SetActive(false);
                }
            }
            else
            {
                label.text = "No unique Family ID received yet";
                uniqueIdTxt.text = uniqueIdInputTxt.text = string.Empty;
                input.gameObject.SetActive(true);
                // Without an own id, the input is visible but locked, so no parent can be entered
                // until the id arrives.
                input.interactable = false;
                submitParentBtn.SetActive(false);
                cancelParentBtn.SetActive(false);
                messageTxt.gameObject.SetActive(true);
                messageTxt.text = "Connect to the internet to receive your unique Family ID";
                checkInternetAccessibility = true;
            }
        }

        private void OnDisable()
        {
            copiedToClipboard.OnParentDisable();
            checkIcon.OnParentDisable();
        }

        private void Update()
        {
            // The flag is cleared even with no subscribers, so the check is not retried until
            // OnEnable runs again.
            if (checkInternetAccessibility && Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (PlayerCheckEvent != null)
                {
                    PlayerCheckEvent();
                }
                checkInternetAccessibility = false;
            }
        }

        public bool HasParent()
        {
            return ObscuredPrefs.HasKey(UID_PARENT_KEY);
        }

        /// <summary>
        /// Grants 100 gold on every call where a parent key exists. The popup's OK button only
        /// closes it.
        /// </summary>
        internal void ShowParentConfirmation()
        {
            if (ObscuredPrefs.HasKey(UID_PARENT_KEY))
            {
                PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, "You now have a happy family and 100 gold coins! Wish someone could paint this moment.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("OK!");
                GameManager.Instance.GetShopManager().GrantFreeGold(100);
            }
        }

        void closePopUp()
        {
            PopUpManager.Instance.ClosePopUp();
        }

        void closeCostPopUp()
        {
            PopUpManager.Instance.CloseCostPopUp();
        }

        /// <summary>
        /// Re-runs the OnEnable logic to redraw the panel after subscribers change the stored keys,
        /// without toggling the object.
        /// </summary>
        public void RecheckInfo()
        {
            OnEnable();
        }

        public void SetParent()
        {
            // Upper-cases the typed id, so "ab12" is submitted as "AB12".
            string newParent = input.text.ToUpper();
            SetParent(newParent);
        }

        public void SetParent(string newParentUid)
        {
            // Checks run in order: empty input, then the player's own id, then the event. If
            // nothing subscribes to PlayerSetParent, a valid id produces no visible reaction.
            if (newParentUid.Length < 1)
            {
                PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, "Hold your horses", "Please make sure that the family ID you entered is correct.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("OK!");
            }
            else if (newParentUid == uniqueIdTxt.text)
            {
                PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, "Hold your horses", "You can not be a family on your own. Give your Family ID to your friends and earn 5 gold per family member each time they GO West!");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("OK!");
            }
            else if (PlayerSetParent != null)
            {
                PlayerSetParent(newParentUid);
            }
        }

        public void ShowCancelParentPopUp()
        {
            // Confirming only calls CancelParent, which checks the gold balance itself. Cancelling
            // closes the cost popup.
            PopUpManager.Instance.ShowCostBuyPopUp(() => { CancelParent(); }, () => { closeCostPopUp(); }, "Remove Parent", "Are you sure you want to remove your parent for " + eraseParentCost + " gold coins?", eraseParentCost);
        }

        public void CancelParent()
        {
            // The gold balance is cast to int for the comparison. With 150 gold and a cost of 200,
            // the shortage popup shows and nothing is deducted. With exactly 200, the cost is not
            // greater, so the balance drops to 0.
            ShopManager sm = (ShopManager)GameManager.Instance.managers[GameManager.Instance.shopIndex];
            if (eraseParentCost > (int)sm.CurrentGold)
            {
                PopUpManager.Instance.ShowPopUp(() => { closePopUp(); }, "Not enough gold!", "You do not have enough gold to perform this action!");
                return;
            }
            else
            {
                // Gold is deducted before PlayerCancelParent is raised, and the cost popup is
                // closed first.
                sm.UseUpGold(eraseParentCost);
                PopUpManager.Instance.CloseCostPopUp();
                if (PlayerCancelParent != null)
                {
                    PlayerCancelParent();
                }
            }
        }

        public void CopyInviteToClipboard()
        {
            // Tries a short link first. If that task is cancelled or faulted, it falls back to the
            // long link built from the same parameters, and either result is copied to the
            // clipboard.
            DeepLinksHandler.Instance.CreateAndDisplayShortLinkAsync(getInviteParams()).ContinueWith(task =>
            {
                string result;
                if (task.IsCanceled || task.IsFaulted)
                {
                    Debug.LogWarning("Short link could not be created. Creating long link");
                    result = DeepLinksHandler.Instance.CreateAndDisplayLongLink(getInviteParams()).AbsoluteUri;
                }
                else
                    result = task.Result.Url.ToString();

                UniPasteBoard.SetClipBoardString(result);
            });
        }

        public void ShareParentId()
        {
            // Uses the same short-then-long fallback as CopyInviteToClipboard, but logs whether
            // the failure was a fault or a cancellation before opening the native share sheet with
            // the link.
            DeepLinksHandler.Instance.CreateAndDisplayShortLinkAsync(getInviteParams()).ContinueWith(task =>
            {
                string result;
                if (task.IsCanceled || task.IsFaulted)
                {
                    if (task.IsFaulted) {
                        Debug.LogWarning("GetShortLinkAsync encountered an error: " + task.Exception);
                    }
                    else {
                        Debug.LogWarning("GetShortLinkAsync was canceled.");
                    }
                   
                    result = DeepLinksHandler.Instance.CreateAndDisplayLongLink(getInviteParams()).AbsoluteUri;
                }
                else
                    result = task.Result.Url.ToString();
                
                NativeShare.Share(result, "Play Wild West Saga for FREE!", true, "text/html", "Share Via");
            });
        }

        /// <summary>
        /// Holds the single parent entry, whose value is the displayed own id. It is empty when no
        /// id is stored, but the invite and copy buttons are hidden in that case.
        /// </summary>
        private Dictionary<string, string> getInviteParams()
        {
            var result = new Dictionary<string, string>(1);
            result.Add(INVITE_PARENT_KEY, uniqueIdTxt.text);
            return result;
        }
    }
}
