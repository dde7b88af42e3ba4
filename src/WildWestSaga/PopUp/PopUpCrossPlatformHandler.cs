using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

namespace WildWestSaga.PopUp
{
    public class PopUpCrossPlatformHandler : PopUpHandler
    {
        [SerializeField]
        GameObject belritiaOptionPanel = null;
        [SerializeField]
        GameObject belritiaLoginForm = null;
        [SerializeField]
        GameObject belritiaRegisterForm = null;
        [SerializeField]
        GameObject belritiaForgotPasswordForm = null;

        [SerializeField]
        GameObject currentWindow = null;
        [SerializeField]
        List<GameObject> previousWindows = new List<GameObject>();

        [SerializeField]
        InputField usernameLoginField = null;
        [SerializeField]
        InputField passwordLoginField = null;

        [SerializeField]
        InputField emailRegisterField = null;
        [SerializeField]
        InputField passwordRegisterField = null;

        [SerializeField]
        InputField emailForgotPasswordField = null;

        [SerializeField]
        Text socialPlatformTitle = null;
        [SerializeField]
        Text socialPlatformText = null;

        [Tooltip("Text for the google play log in button to change to Connect and Disconnect.")]
        [SerializeField]
        Transform socialPanel = null; // Container to hold the google play login screen and className touch blocker.

        [SerializeField]
        Image socialBtn = null;
        [SerializeField]
        Sprite[] googlePlayBtnStates = null; // In the same order as the alternative ones.
        [SerializeField]
        Sprite[] iOSBtnStates = null; // In the same order as the alternative ones.

        [SerializeField]
        Image belritiaBtn = null;
        [SerializeField]
        Sprite[] belritiaBtnStates = null; // In the same order as the alternative ones.

        [SerializeField]
        Image fbBtn = null;
        [SerializeField]
        Sprite[] fbBtnStates = null; // In the same order as the alternative ones.

        public void OnEnable()
        {
            UpdatePopUpInfo();
        }

        public void UpdatePopUpInfo()
        {
            ShowWindow(popUpToScaleGo);
            previousWindows.Clear();
            //close previous window's inputs
            usernameLoginField.text = "";
            passwordLoginField.text = "";

            emailRegisterField.text = "";
            passwordRegisterField.text = "";
            emailForgotPasswordField.text = "";

            updateSocialButton();
            fbBtn.sprite = fbBtnStates[0];

            UnityAction belritiaActionButtons;
            if (!BelritiaUserController.Instance.userIsLoggedIn)
            {
                ChangeYesText("");
                belritiaActionButtons = delegate ()
                {
                    ShowWindow(belritiaOptionPanel);
                };
                belritiaBtn.sprite = belritiaBtnStates[0];
            }
            else
            {
                ChangeYesText("Log out");
                belritiaActionButtons = delegate ()
                {
                    Logout();
                };
                belritiaBtn.sprite = belritiaBtnStates[1];
            }

            UnityAction FBActionButtons;
            if (FacebookController.Instance != null && Facebook.Unity.FB.IsInitialized)
            {
                if (NullOrEmpty(FacebookController.Instance.userID))
                {
                    ChangeNoText("");
                    FBActionButtons = delegate ()
                    {
                        FBlogin();
                    };
                    fbBtn.sprite = fbBtnStates[0];
                }
                else
                {
                    ChangeNoText("Log out");
                    FBActionButtons = delegate ()
                    {
                        FbLogout();
                    };
                    fbBtn.sprite = fbBtnStates[1];
                }
            }
            else
            {
                HideNoButton();
                FBActionButtons = delegate () { };
            }
            UpdatePopUpInfo(belritiaActionButtons, FBActionButtons);
            fadeHandler.RegisterCloseCallback(delegate ()
            {
                ClosePopUp();
            });
        }

        public void ClosePopUp()
        {
            Hide();
        }

        public void ValidateLogin()
        {
            ObscuredString user = usernameLoginField.text;
            ObscuredString password = passwordLoginField.text;
            if (!NullOrEmpty(user) && !NullOrEmpty(password))
            {
                BelritiaUserController.Instance.Login(delegate (bool success, string message)
                {
                    BelritiaLoginCallback(success, message);
                }, true, user, password);
            }
            else
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "OOPS!", "Please fill in all fields.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
                return;
            }
        }
        public void ValidateRegister()
        {
            ObscuredString email = emailRegisterField.text;
            ObscuredString password = passwordRegisterField.text;
            if (!NullOrEmpty(email) && !NullOrEmpty(password))
            {
                if (emailIsValid(email))
                {
                    BelritiaUserController.Instance.Register(delegate (bool success, string message)
                    {
                        BelritiaRegisterCallback(success, message);
                    }, email, password);
                }
                else
                {
                    PopUpManager.Instance.ShowPopUp(delegate ()
                    {
                        PopUpManager.Instance.ClosePopUp();
                    }, "OOPS!", "Please enter a valid email address.");
                    PopUpManager.Instance.HideNoButton();
                    PopUpManager.Instance.ChangeYesButtonText("Ok");
                }
                return;
            }
            else
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "OOPS!", "Please fill in all fields.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
            }
        }
        public void Logout()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.Instance.saveToCloud(false);
                BelritiaUserController.Instance.Logout(delegate (bool success)
                {
                    if (success)
                    {
                        PopUpManager.Instance.ShowPopUp(delegate ()
                        {
                            PopUpManager.Instance.ClosePopUp();
                        }, "Logged out", "You have logged out of your Belritia account.");
                        PopUpManager.Instance.HideNoButton();
                        PopUpManager.Instance.ChangeYesButtonText("Ok");
                        ClosePopUp();
                        GameManager.Instance.LoadFromCloud();
                    }
                });
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void ForgotPassword()
        {
            ObscuredString email = emailForgotPasswordField.text;
            if (email == string.Empty)
            {
                return;
            }
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                BelritiaUserController.Instance.ForgotPassword(delegate (bool success, string message)
                {
                    if (success)
                    {
                        PopUpManager.Instance.ShowPopUp(delegate ()
                        {
                            PopUpManager.Instance.ClosePopUp();
                        }, "Password Reset", "Please find the link to reset your password in your email.");
                        PopUpManager.Instance.HideNoButton();
                        PopUpManager.Instance.ChangeYesButtonText("Ok");
                    }
                    else
                    {
                        PopUpManager.Instance.ShowPopUp(delegate ()
                        {
                            PopUpManager.Instance.ClosePopUp();
                        }, "There was a problem", message);
                        PopUpManager.Instance.HideNoButton();
                        PopUpManager.Instance.ChangeYesButtonText("Ok");
                    }
                    BackWindow();
                }, true, email);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        private void updateSocialButton()
        {
            Sprite[] buttonstates = googlePlayBtnStates;
#if PLATF_APPLE
                buttonstates = iOSBtnStates;
#endif
            socialPlatformTitle.text = "Google Play Account";
            if (Belritia.Social.SocialManager.Instance.IsConnected)
            {
                socialBtn.sprite = buttonstates[1];
                socialPlatformText.text = "Log out";
            }
            else
            {
                socialBtn.sprite = buttonstates[0];
                socialPlatformText.text = "Log in";
            }
        }

        public void SocialButtonClicked()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.Instance.saveToCloud(false);
                if (Belritia.Social.SocialManager.Instance.IsConnected)
                {
                    Belritia.Social.SocialManager.Instance.Disconnect();
                    updateSocialButton();
                    GameManager.Instance.LoadFromCloud();
                }
                else
                {
                    Belritia.Social.SocialManager.Instance.Connect(delegate (bool success)
                    {
                        updateSocialButton();
                        GameManager.Instance.LoadFromCloud();
                    });
                }
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public void ShowWindow(GameObject goToShow)
        {
            belritiaOptionPanel.SetActive(false);
            belritiaLoginForm.SetActive(false);
            belritiaRegisterForm.SetActive(false);
            belritiaForgotPasswordForm.SetActive(false);
            popUpToScaleGo.SetActive(false);

            goToShow.SetActive(true);
            if (currentWindow != null)
            {
                previousWindows.Add(currentWindow);
            }
            currentWindow = goToShow;
        }
        public void BackWindow()
        {
            if (previousWindows.Count == 0)
            {
                ClosePopUp();
                return;
            }

            belritiaOptionPanel.SetActive(false);
            belritiaLoginForm.SetActive(false);
            belritiaRegisterForm.SetActive(false);
            popUpToScaleGo.SetActive(false);
            belritiaForgotPasswordForm.SetActive(false);
            previousWindows[previousWindows.Count - 1].SetActive(true);
            currentWindow = previousWindows[previousWindows.Count - 1];
            previousWindows.RemoveAt(previousWindows.Count - 1);
        }

        public void BelritiaLoginCallback(bool success, string message)
        {
            if (success)
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "Account Linked", "You have successfully logged into your Belritia account.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
                ClosePopUp();
            }
            else if (message != "")
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "OOPS!", message);
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
            }
        }

        public void BelritiaRegisterCallback(bool success, string message)
        {
            if (success)
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "Account Created", "You have successfully created a Belritia account.");
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
                ClosePopUp();
            }
            else if (message != "")
            {
                PopUpManager.Instance.ShowPopUp(delegate ()
                {
                    PopUpManager.Instance.ClosePopUp();
                }, "OOPS!", message);
                PopUpManager.Instance.HideNoButton();
                PopUpManager.Instance.ChangeYesButtonText("Ok");
            }
        }

        public void FBlogin()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.Instance.saveToCloud(false);
                FacebookController.Instance.FBlogin(FBAuthCallback);
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        private void FBAuthCallback()
        {
            FacebookController.Instance.SaveTempUserId();
            PopUpManager.Instance.ShowPopUp(delegate ()
            {
                PopUpManager.Instance.ClosePopUp();
            }, "Account Linked", "You have successfully logged into your Facebook account.");
            PopUpManager.Instance.HideNoButton();
            PopUpManager.Instance.ChangeYesButtonText("Ok");
            ClosePopUp();
            GameManager.Instance.LoadFromCloud();
        }

        public void FbLogout()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.Instance.saveToCloud(false);
                FacebookController.Instance.FBlogout(delegate ()
                {
                    PopUpManager.Instance.ShowPopUp(delegate ()
                    {
                        PopUpManager.Instance.ClosePopUp();
                    }, "Logged out", "You have logged out of your Facebook account.");
                    PopUpManager.Instance.HideNoButton();
                    PopUpManager.Instance.ChangeYesButtonText("Ok");
                    ClosePopUp();
                    GameManager.Instance.LoadFromCloud();
                });
            }
            else
            {
                showNoInternetPopUp();
            }
        }

        public bool NullOrEmpty(ObscuredString str)
        {
            return str == null || str == "";
        }

        public static bool emailIsValid(string email)
        {
            string pattern = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
            if (System.Text.RegularExpressions.Regex.IsMatch(email, pattern))
            {
                if (System.Text.RegularExpressions.Regex.Replace(email, pattern, string.Empty).Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public void showNoInternetPopUp()
        {
            GameManager.Instance.netReqs.RequestsPlayer.showNoInternetPopUp();
        }
    }
}
