/*
 * Handles social login through Soomla Profile for Facebook and Google. It copies the signed-in
 * user's provider, ID, avatar link and email into GD's static fields, then calls LoginManager to
 * start the game. Start subscribes to the profile events before it initializes Soomla, so login
 * results arrive through onLoginFinished. FBLogin reuses an existing Facebook session by reading
 * the stored profile; otherwise it asks Soomla to log in and waits for the event. GoogleLogin also
 * polls every frame until Google reports a login. Logout chooses the provider from
 * GD.g_eLoginType, and the app quits once logout finishes.
 */
using System;
using System.Collections;
using Soomla.Profile;
using Soomla;
using UnityEngine;

public class FaceBookManager : MonoBehaviour
{

    /// <summary>
    /// Cached singleton. The getter searches the scene only while this field is null or destroyed,
    /// because Unity objects test false in both cases.
    /// </summary>
    static FaceBookManager m_instance;

    public static FaceBookManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(FaceBookManager)) as FaceBookManager;
            }
            return m_instance;
        }
    }
    bool m_bInitComplete;
    // Use this for initialization

    void Start()
    {
        // Handlers are attached before SoomlaProfile.Initialize, so events raised once
        // initialization runs reach them.
        ProfileEvents.OnLoginFinished += onLoginFinished;
        ProfileEvents.OnLogoutFinished += onLogoutFinished;
        ProfileEvents.OnSoomlaProfileInitialized += onSoomlaProfileInitialized;
        ProfileEvents.OnLoginStarted += onLoginStarted;
        ProfileEvents.OnLoginFailed += onLoginFailed;

        SoomlaProfile.Initialize();

    }

    public void onLoginStarted(Provider provider, String payload)
    {
    }

    public void onLoginFailed(Provider provider, String message, String payload)
    {
    }

    public void onSoomlaProfileInitialized()
    {
    }


    void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in?" + FB.IsLoggedIn);
        m_bInitComplete = true;
    }

    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void FBLogin()
    {
        if (IsLoggedIn())
        {
            // If the stored provider matches neither branch, GD.g_eLoginType keeps its previous
            // value while the ID, avatar and email are still overwritten.
            UserProfile users = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK);
            if (users.Provider.Equals(Provider.FACEBOOK))
            {
                GD.g_eLoginType = E_LOGIN_TYPE.FACEBOOK;
            }
            else if (users.Provider.Equals(Provider.GOOGLE))
            {
                GD.g_eLoginType = E_LOGIN_TYPE.GOOGLE;
            }
            GD.g_LoginID = users.ProfileId;
            GD.g_PhotoUrl = users.AvatarLink;
            GD.g_LoginEmail = users.Email;
            Debug.Log("FaceBook Login Sussece id:" + GD.g_LoginID + "  PhotoURL:" + GD.g_PhotoUrl + " Email:" + GD.g_LoginEmail);

            // An existing session starts the game immediately. A fresh login starts it later from
            // onLoginFinished.
            LoginManager.instance.GameStartWithSoomla();
        }
        else
        {

            // The empty string is the payload argument. onLoginFinished receives the payload and
            // only logs it.
            SoomlaProfile.Login(Provider.FACEBOOK, string.Empty, new BadgeReward("loggedIn", "Logged In!"));
        }
    }

    public void GoogleLogin()
    {
        SoomlaProfile.Login(Provider.GOOGLE, string.Empty, new BadgeReward("loggedIn", "Logged In!"));
        // The coroutine polls once per frame through yield return null and stays alive until
        // Google reports a login. It only fills GD; the game start comes from onLoginFinished.
        StartCoroutine(CheckGoogleLogin());
    }

    IEnumerator CheckGoogleLogin()
    {
        while (!SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
        {
            yield return null;
        }
        UserProfile users = SoomlaProfile.GetStoredUserProfile(Provider.GOOGLE);
        GD.g_eLoginType = E_LOGIN_TYPE.GOOGLE;
        GD.g_LoginID = users.ProfileId;
        GD.g_PhotoUrl = users.AvatarLink;
        GD.g_LoginEmail = users.Email;
        Debug.Log("FaceBook Login Sussece id:" + GD.g_LoginID + "  PhotoURL:" + GD.g_PhotoUrl + " Email:" + GD.g_LoginEmail);

    }
    bool IsLoggedIn()
    {
        return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK);
    }

    /// <summary>
    /// Both providers and both login calls end here. The profile is copied into GD before the game
    /// starts, so that code can read the login fields.
    /// </summary>
    public void onLoginFinished(UserProfile userProfileJson, String payload)
    {
        if (userProfileJson.Provider.Equals(Provider.FACEBOOK))
        {
            GD.g_eLoginType = E_LOGIN_TYPE.FACEBOOK;
        }
        else if (userProfileJson.Provider.Equals(Provider.GOOGLE))
        {
            GD.g_eLoginType = E_LOGIN_TYPE.GOOGLE;
        }
        GD.g_LoginID = userProfileJson.ProfileId;
        GD.g_PhotoUrl = userProfileJson.AvatarLink;
        GD.g_LoginEmail = userProfileJson.Email;
        Debug.Log("SNS Login Sussece id:" + GD.g_LoginID + "  PhotoURL:" + GD.g_PhotoUrl + " Email:" + GD.g_LoginEmail + " payload:" + payload);

        LoginManager.instance.GameStartWithSoomla();

    }

    /// <summary>
    /// Relies on g_eLoginType having been set by a login path. With no provider recorded, the app
    /// quits at once; otherwise onLogoutFinished quits after the provider's logout.
    /// </summary>
    internal void Logout()
    {
        if (GD.g_eLoginType == E_LOGIN_TYPE.FACEBOOK)
        {
            SoomlaProfile.Logout(Provider.FACEBOOK);
        }
        else if (GD.g_eLoginType == E_LOGIN_TYPE.GOOGLE)
        {
            SoomlaProfile.Logout(Provider.GOOGLE);
        }
        else
        {
            Application.Quit();
        }
    }

    public void onLogoutFinished(Provider provider)
    {
        Application.Quit();
    }
}
