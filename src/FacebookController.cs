/*
 * Handles Facebook SDK login for one persistent object. FBlogin asks for public_profile and email
 * read permissions and stores the caller's callback. AuthCallBack keeps the logged-in user's id in
 * tempUserID and then runs that callback. Only SaveTempUserId copies that id into userID and the
 * obscured "facebookId" pref, which Awake reads back on the next run. FBlogout clears both ids and
 * that pref.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
    public static FacebookController Instance;
    public string userID;
    public string tempUserID;
    public string Width = "800";
    public string Height = "600";
    public bool CenterHorizontal = true;
    public bool CenterVertical = false;
    public string Top = "10";
    public string Left = "10";

    public bool IsEnabled;
    public string uuid;

    private List<string> permissions = new List<string>();
    private System.Action tempCallback;

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys its own GameObject and
    /// returns before reading prefs.
    /// </summary>
    private void Awake()
    {
        IsEnabled = false;
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("facebookId"))
        {
            userID = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("facebookId");
        }
    }

    public void LocationReload() { }

    #region Login / Logout

    public void FBlogin(System.Action onComplete)
    {
        if (FB.IsLoggedIn)
        {
            // An existing session is logged out first, which also clears the saved id, before the
            // new login request starts.
            FBlogout(() => { });
        }

        permissions.Add("public_profile");
        permissions.Add("email");
        // Only the latest callback is kept, so a second FBlogin before the first answer arrives
        // replaces it.
        tempCallback = onComplete;
        FB.LogInWithReadPermissions(permissions, AuthCallBack);
    }

    public void FBlogout(System.Action onComplete)
    {
        FB.LogOut();
        userID = string.Empty;
        tempUserID = string.Empty;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey("facebookId");
        onComplete();
    }

    private void AuthCallBack(IResult result)
    {
        // On an error, or a result that is not logged in, the stored callback never runs.
        if (result.Error != null)
            Debug.Log(result.Error);
        else
        {
            if (FB.IsLoggedIn)
            {
                IsEnabled = true;
                Debug.Log("FB is loggd in");
                tempUserID = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
                tempCallback();
            }
            else
                Debug.Log("FB is not loggd in");
        }
    }

    public void SaveTempUserId()
    {
        userID = tempUserID;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("facebookId", userID);
    }
    #endregion
}
