/*
 * Covers the start-up path: the loaders, guest, Facebook and Google sign-in, the first-login
 * profile form, the lobby views, Escape handling and the version gate. Box returns the message box
 * text only while its canvas shows, so waits on Box().Contains pass only for a visible message.
 * Several tests end by waiting for Engine.QuitRequested, the flag that also stops Harness.Until
 * early.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Start, log in, lobby, views, version gate.
public class LoginJobTests
{
    /// <summary>The message box's text while it shows.</summary>
    static string Box()
    {
        Transform box = MessageBoxManager.instance.transform;
        // The text is returned only while the parent canvas is enabled; otherwise an empty string
        // is returned, so the text a hidden box still holds from earlier never satisfies a wait.
        return box.parent.GetComponent<Canvas>().enabled ? box.Find("Text_Message").GetComponent<UnityEngine.UI.Text>().text : "";
    }
    static Canvas LoginCanvas() { return LoginManager.instance.GetComponent<Canvas>(); }
    /// <summary>
    /// The logout button on the third settings tab; the tests expect it shown after a Facebook or
    /// Google sign-in and hidden for a guest.
    /// </summary>
    const string LogoutButton = "Panel_Setting/Panel_Box/Panel_Center/Panel_Main/Panel_Option3/Panel_Button/Button_Logout";

    [Fact]
    public void GuestLoginReachesTheLobbyWithTheServersNumbers()
    {
        Harness.Start();
        Harness.LoginAsGuest("Kim");                 // the first login fills the profile form
        // The restart keeps the device id and the server, so the second login finds a known member
        // with nSex set. LoginAsGuest then skips the form, and "unused" is never typed.
        Harness.Start(keepData: true);               // the same device again: the server knows it
        Harness.LoginAsGuest("unused");
        string screen = Harness.Screen();
        Assert.Contains("Text_NickName: Kim", screen);
        // The expected numbers are the LoginInfo fields filled from the server's reply, so the
        // panels are checked against what the server sent.
        Assert.Contains("Panel_Money = " + LoginInfo.GameMoney, screen);
        Assert.Contains("Panel_Dia = " + LoginInfo.nCash, screen);
        Assert.Contains("Panel_Level = " + LoginInfo.nLevel, screen);
        Assert.True(LoginInfo.GameMoney > 0 && LoginInfo.nLevel > 0);
        Assert.DoesNotContain("[Login]", screen);
        // A returning member never sees the join form.
        Assert.False(JoinManager.instance.transform.parent.GetComponent<Canvas>().enabled);
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void GuestPressBeforeTheServerInfoEndsInTheNetworkErrorAndQuits()
    {
        Harness.Start();
        Harness.Do("LoginManager.OnClickGuest"); // before the loaders' pages arrive: no connection is made
        // Up to 12 seconds of game time for the splash to give up waiting for the server info.
        Harness.Until(() => Box().Contains("Network error."), 12, "the splash's time-out");
        Assert.False(SocketManager.m_LoginOk);
        Assert.True(LoginCanvas().enabled);
        Harness.Do("MessageBoxManager.OnClickOK");
        // Pressing OK on the network error ends the program.
        Harness.Until(() => Engine.QuitRequested, 2, "the quit");
    }

    [Fact]
    public void FirstLoginProfileRefusesAnEmptyNicknameThenReachesTheLobby()
    {
        Harness.Start();
        // The first half of LoginAsGuest, done by hand so the empty form can be tested before
        // anything is typed.
        Harness.Until(() => ServerInfoLoader.m_bInited && StageInfoLoader.m_bInited && AIInfoLoader.m_bInited, 10, "the loaders");
        Harness.Do("LoginManager.OnClickGuest");
        Harness.Until(() => SocketManager.m_LoginOk, 10, "the login reply");
        Assert.Equal(0, LoginInfo.nSex);
        Canvas form = JoinManager.instance.transform.parent.GetComponent<Canvas>();
        Assert.True(form.enabled);

        Harness.Do("JoinManager.OnClickOk"); // nothing typed
        Harness.Until(() => Box().Contains("Please enter a nickname."), 2, "the nickname message");
        Harness.Do("MessageBoxManager.OnClickOK");
        // Running a second of game time gives a request time to be sent; a loading-circle count of
        // 0 means none is in flight.
        Engine.Run(1f);
        Assert.Equal(0, LoadingCircleManager.instance.count); // no member update was sent
        Assert.Equal(0, LoginInfo.nSex);
        Assert.True(form.enabled);

        // Toggle_M is chosen here, and nSex is expected to read 1 below.
        Harness.Do("toggle Join/Panel_Input/ToggleGroup/Toggle_M");
        Harness.Do("text JoinManager/Panel_Input/InputField/Text Mina");
        Harness.Do("JoinManager.OnClickOk");
        Harness.Until(() => LoginInfo.nSex != 0 && !LoginCanvas().enabled, 10, "the member update and the lobby");
        Assert.Equal(1, LoginInfo.nSex);
        Assert.False(form.enabled);
        Assert.Contains("Text_NickName: Mina", Harness.Screen());
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void FacebookAndGoogleSignInReachTheServerWithTheProfileAndLogOutQuits()
    {
        // The profile picture URL for the sign-ins is set here and must reach GD.g_PhotoUrl;
        // finally clears the variable so the guest login below runs without it.
        Environment.SetEnvironmentVariable("GAME_PROFILE_AVATAR", "http://127.0.0.1/ann.png");
        try
        {
            foreach (E_LOGIN_TYPE type in new[] { E_LOGIN_TYPE.FACEBOOK, E_LOGIN_TYPE.GOOGLE })
            {
                Harness.Start();
                // The enum's number is appended to the nickname, so each sign-in type gets its own
                // name to find on screen.
                Harness.LoginAsGuest("Ann" + (int)type, type == E_LOGIN_TYPE.FACEBOOK ? "LoginManager.OnClickFacebook" : "LoginManager.OnClickGooglePlus");
                Assert.Equal(type, GD.g_eLoginType);
                // The login type's byte value must come back from the server.
                Assert.Equal((byte)type, LoginInfo.nIDType);  // the server's echo of the sign-in's login type
                Assert.Equal("http://127.0.0.1/ann.png", GD.g_PhotoUrl);
                Assert.Contains("Text_NickName: Ann" + (int)type, Harness.Screen());

                Harness.Do("StateManager.OpenSetting");
                Assert.True(SettingUIManager.instance.transform.Find(LogoutButton).gameObject.activeSelf);
                Harness.Do("SettingUIManager.OnButtonLogOut");
                Harness.Until(() => Box().Contains("Log out?"), 2, "the logout question");
                Harness.Do("MessageBoxManager.OnClickYes");
                // Confirming logout ends the program, so the next pass starts anew.
                Harness.Until(() => Engine.QuitRequested, 2, "the quit");
            }
        }
        finally { Environment.SetEnvironmentVariable("GAME_PROFILE_AVATAR", null); }

        Harness.Start();
        Harness.LoginAsGuest("Guest");
        Harness.Do("StateManager.OpenSetting");
        // After a guest sign-in the logout button stays hidden.
        Assert.False(SettingUIManager.instance.transform.Find(LogoutButton).gameObject.activeSelf);
    }

    [Fact]
    public void ViewsOpenWithTheirRequestsAndEscapeComesBackThenAsksToQuit()
    {
        Harness.Start();
        Harness.LoginAsGuest("Lee");
        StateManager state = StateManager.instance;
        // Each view is paired with a check that its request was answered: a record line, or at
        // least one room, store or character item built.
        var views = new (string button, E_VIEW_STATE view, Func<bool> answered)[]
        {
            ("SetSingleGameState", E_VIEW_STATE.SINGLE_GAME, () => Harness.Screen().Contains("Text_Record: 0 games")),
            ("SetMultiGameState", E_VIEW_STATE.MULTI_GAME, () => UnityEngine.Object.FindObjectsOfType<RoomItem>().Length > 0),
            ("SetShopState", E_VIEW_STATE.SHOP, () => UnityEngine.Object.FindObjectsOfType<StoreItem>().Length > 0),
            ("SetCharacterState", E_VIEW_STATE.CHARACTER, () => UnityEngine.Object.FindObjectsOfType<CharacterItem>().Length > 0),
        };
        foreach (var v in views)
        {
            Harness.Do("StateManager." + v.button);
            Harness.Until(v.answered, 10, v.button + "'s reply");
            // The canvas array is indexed by the E_VIEW_STATE value, and canvas[0] is the lobby,
            // which must be hidden while the view shows.
            Assert.True(state.canvas[(int)v.view].enabled);
            Assert.False(state.canvas[0].enabled);
            Harness.Do(v.view == E_VIEW_STATE.SHOP ? "StateManager.SetLobbyState" : "key Escape"); // the top bar's back button, or Escape
            Harness.Until(() => state.ViewState == E_VIEW_STATE.LOBBY, 1, "the lobby again");
            Assert.True(state.canvas[0].enabled && state.CanvasLowerButtons.enabled);
            Assert.False(state.canvas[(int)v.view].enabled);
        }

        Harness.Do("key Escape");
        Harness.Until(() => Box().Contains("Quit the game?"), 2, "the quit question");
        // Answering No keeps the program running, as the one-second run and the check below
        // confirm.
        Harness.Do("MessageBoxManager.OnClickNo");
        Engine.Run(1f);
        Assert.False(Engine.QuitRequested);
        Harness.Do("key Escape");
        Harness.Until(() => Box().Contains("Quit the game?"), 2, "the quit question again");
        Harness.Do("MessageBoxManager.OnClickYes");
        Harness.Until(() => Engine.QuitRequested, 2, "the quit");
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void ServerVersionAboveTheAppsAsksForTheUpdateAndQuits()
    {
        Harness.Start();
        UnityEngine.Object.FindObjectOfType<AndroidManager>().SetVersion("1.2.0");  // the phone's app is 1.2.0, the server asks 2.0.0
        // The server's version is raised after Start so the loaders' version check meets the
        // higher number; finally puts back 100.
        Harness.Server.Version = 200;
        try
        {
            Harness.Until(() => Box().Contains("The version does not match. Please update."), 10, "the update message");
            Harness.Do("MessageBoxManager.OnClickOK");
            Harness.Until(() => Engine.QuitRequested, 2, "the quit");
            // Pressing OK on the update message opens a market: URL, logged by
            // Application.OpenURL.
            Assert.Contains(Debug.Logs, l => l.Contains("Application.OpenURL market:"));
        }
        finally { Harness.Server.Version = 100; }
    }
}
