/*
 * Keeps the account login state for the whole game in one persistent instance. The account id is
 * stored in ObscuredPrefs under a fixed key, so being logged in just means that key exists. Login
 * and Register send credentials through a PlayerRequests object, taken from GameManager when none
 * is set yet. When a response carries belritiaId, they save that id and report success; otherwise
 * an error field becomes the message. Logout deletes the key, and ForgotPassword reports failure
 * only when the response has an error.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using WildWestSaga;
using WildWestSaga.Network;

public class BelritiaUserController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject, so Instance
    /// keeps pointing at the first one.
    /// </summary>
    public static BelritiaUserController Instance;

    private PlayerRequests playerRequests;
    public string userID
    {
        get
        {
            // Reads the key only when it exists, so a logged-out user gets an empty string rather
            // than a missing-key lookup.
            if (this.userIsLoggedIn)
                return ObscuredPrefs.GetString(BELRITIA_ID_KEY);

            return string.Empty;
        }
    }

    /// <summary>
    /// Logged-in status is only the presence of the key; the stored value is never checked.
    /// </summary>
    public bool userIsLoggedIn
    {
        get
        {
            return ObscuredPrefs.HasKey(BELRITIA_ID_KEY);
        }
    }

    public string BELRITIA_ID_KEY
    {
        get
        {
            return "belritiaId";
        }
    }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    public void Login(Action<bool, string> onComplete, bool callShowNoInternetPopUp, ObscuredString username, ObscuredString password)
    {
        // Requests are fetched lazily from GameManager; if neither was set, playerRequests stays null
        // and the call below throws.
        if (playerRequests == null && GameManager.Instance != null)
            SetPlayerRequests(GameManager.Instance.netReqs.RequestsPlayer);

        string message = string.Empty;
        playerRequests.BelritiaLogin((response) =>
        {
            bool success = false;
            // Checked before error, so a response carrying both a belritiaId and an error counts
            // as success with an empty message.
            if(response["belritiaId"] != null)
            {
                ObscuredPrefs.SetString(BELRITIA_ID_KEY, response["belritiaId"].ToObject<string>());
                success = true;
            } else if(response["error"] != null)
            {
                message = response["error"].ToObject<string>();
            }

            // When the response has neither field, the callback gets false with an empty message.
            onComplete.Invoke(success, message);
        }, callShowNoInternetPopUp, username, password);
    }

    public void Logout(Action<bool> onComplete)
    {
        if(this.userIsLoggedIn)
            ObscuredPrefs.DeleteKey(BELRITIA_ID_KEY);

        // Reports true even when nobody was logged in.
        onComplete.Invoke(true);
    }

    public void Register(Action<bool, string> onComplete, ObscuredString email, ObscuredString password)
    {
        // While logged in, Register sends no request and reports false with an empty message.
        if(this.userIsLoggedIn)
        {
            onComplete.Invoke(false, string.Empty);
            return;
        }

        if (playerRequests == null && GameManager.Instance != null)
            SetPlayerRequests(GameManager.Instance.netReqs.RequestsPlayer);

        string message = string.Empty;
        playerRequests.BelritiaRegister((response) =>
        {
            bool success = false;
            if (response["belritiaId"] != null)
            {
                ObscuredPrefs.SetString(BELRITIA_ID_KEY, response["belritiaId"].ToObject<string>());
                success = true;
            }
            else if (response["error"] != null)
            {
                message = response["error"].ToObject<string>();
            }

            onComplete.Invoke(success, message);
        }, email, password);
    }

    public void ForgotPassword(Action<bool, string> onComplete, bool callShowNoInternetPopUp, ObscuredString email)
    {
        if (playerRequests == null && GameManager.Instance != null)
            SetPlayerRequests(GameManager.Instance.netReqs.RequestsPlayer);

        string message = string.Empty;
        playerRequests.BelritiaForgotPassword((response) =>
        {
            // Starts as true, so any response without an error field counts as success.
            bool success = true;
            if (response["error"] != null)
            {
                message = response["error"].ToObject<string>();
                success = false;
            }
            onComplete.Invoke(success, message);
        }, callShowNoInternetPopUp, email);
    }

    /// <summary>
    /// Once requests are set here, Login, Register and ForgotPassword skip their GameManager
    /// lookup.
    /// </summary>
    internal void SetPlayerRequests(PlayerRequests requestsPlayer)
    {
        playerRequests = requestsPlayer;
    }
}
