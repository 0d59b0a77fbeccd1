/*
 * Exercises the lobby's settings, how-to-play pages, banners and sound through typed lines. Each
 * test starts the program with Harness.Start, signs in as a guest, then drives it with Harness.Do,
 * which runs one Command line and advances a single 0.05 s frame. The checks read live Unity
 * components found by hierarchy path, or the text dump that Harness.Screen returns.
 * Harness.Start(keepData: true) restarts with the same data folder, device id and server, and
 * ProcessState puts static fields back, so anything that survives a restart must come from
 * PlayerPrefs or the server.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Settings, how to play, lobby banners, sound; from the start, with the typed lines.
public class LobbyJobTests
{
    [Fact]
    public void SettingsAreKeptInPlayerPrefsAndReadBackAfterARestart()
    {
        Harness.Start();
        Harness.LoginAsGuest("Setter");
        Harness.Do("StateManager.OpenSetting");
        // The tab checks below find the chosen tab panel at child index 2 of Panel_Main; they test
        // its sibling position, not whether it is active.
        Transform main = SettingUIManager.instance.transform.Find("Panel_Setting/Panel_Box/Panel_Center/Panel_Main");
        Harness.Do("SettingUIManager.OnButtonOption3");
        Assert.Equal("Panel_Option3", main.GetChild(2).name); // the chosen tab is drawn on top
        Harness.Do("SettingUIManager.OnButtonOption1");
        Assert.Equal("Panel_Option1", main.GetChild(2).name);
        // Entries starting with "On" become SettingUIManager calls, and the rest become "toggle
        // <path>" lines. The order matters: each Toggle_Off is switched before the handler that
        // reads it runs, OnButtonOption2 opens the second tab before its top and bottom toggles
        // are touched, and OnButtonClose comes last.
        foreach (string line in new[] { "Panel_BGM/Panel_Box/Toggle_Off", "OnToggleBGM", "Panel_SE/Panel_Box/Toggle_Off", "OnToggleSE",
                                        "Panel_Vibration/Panel_Box/Toggle_Off", "OnToggleVib", "OnButtonOption2",
                                        "Panel_Top/Panel_Box/Toggle_Off", "OnToggleTileGuide", "Panel_Bottom/Panel_Box/Toggle_Type3", "OnToggleCameraType", "OnButtonClose" })
            Harness.Do(line.StartsWith("On") ? "SettingUIManager." + line : "toggle " + line);
        Assert.False(StateManager.instance.CanvasSetting.enabled);
        Assert.False(BGMManager.instance.GetComponent<AudioSource>().isPlaying);
        // GetInt's default of -1 would show up for any key never written, so the expected 0, 0, 0,
        // 0, 3 proves every value was stored: the three switches and the tile guide off, and
        // camera type 3.
        Assert.Equal(new[] { 0, 0, 0, 0, 3 }, new[] { "BGM", "SE", "Vib", "TileGuide", "CameraType" }.Select(k => PlayerPrefs.GetInt(k, -1)));

        Harness.Start(keepData: true); // SettingData starts again with its defaults, as in a new process
        Harness.LoginAsGuest("Setter");
        // An empty Played list shows that BGM=0 was read back from PlayerPrefs before any music
        // could start.
        Assert.Empty(BGMManager.instance.GetComponent<AudioSource>().Played); // the music stays off
        Harness.Do("StateManager.OpenSetting");
        // The BGM, SE and vibration toggles are on tab 1 and the top and bottom ones on tab 2, so
        // both dumps are joined before all five are checked.
        string tab1 = Harness.Screen();
        Harness.Do("SettingUIManager.OnButtonOption2");
        string both = tab1 + Harness.Screen();
        foreach (string off in new[] { "Panel_BGM/Panel_Box/Toggle_Off", "Panel_SE/Panel_Box/Toggle_Off", "Panel_Vibration/Panel_Box/Toggle_Off",
                                       "Panel_Top/Panel_Box/Toggle_Off", "Panel_Bottom/Panel_Box/Toggle_Type3" })
            Assert.Contains(off + " [x]", both);
        // In the dump, "[x]" marks a checked toggle; no checked Toggle_On proves the groups were
        // set from the stored values rather than from the defaults.
        Assert.DoesNotContain("Toggle_On [x]", both);
        Assert.Equal(3, SettingData.CameraType);
    }

    [Fact]
    public void HowToPlayPagesForwardAndBackAndCloses()
    {
        Harness.Start();
        Harness.LoginAsGuest("Reader");
        Harness.Do("StateManager.OpenHowToPlay");
        Assert.True(StateManager.instance.CanvasHowToPlay.enabled);
        Transform main = HowToPlayUIManager.instance.transform.Find("Panel_HowToPlay/Layout_HowtoPlay/Panel_Main");
        Button prev = main.Find("Button_Left").GetComponent<Button>(), next = main.Find("Button_Right").GetComponent<Button>();
        // The four page buttons under Panel_PageButton, one for each page index from 0 to 3.
        Button[] pages = Enumerable.Range(0, 4).Select(i => main.Find("Panel_PageButton").GetChild(i).GetComponent<Button>()).ToArray();
        ScrollRect scroll = main.Find("Panel_Page").GetComponent<ScrollRect>();
        // Checks the whole page state for an index from 0 to 3; the scroll position is page / 3,
        // so page 2 expects about 0.667, compared to three decimals.
        Action<int> shows = page =>
        {
            for (int i = 0; i < 4; i++) Assert.Equal(i != page, pages[i].interactable); // the page's own button marks it
            Assert.Equal(page > 0, prev.interactable);
            Assert.Equal(page < 3, next.interactable);
            Assert.Equal(page / 3f, scroll.horizontalNormalizedPosition, 3);
        };

        shows(0);
        // Prev on the first page leaves it there.
        Harness.Do("HowToPlayUIManager.OnClickPrev");
        shows(0);
        Harness.Do("HowToPlayUIManager.OnClickNext");
        shows(1);
        // Three more Nexts from page 1 go to 2, then 3, then stay at 3, so the pager stops at the
        // last page.
        Harness.Do("HowToPlayUIManager.OnClickNext");
        Harness.Do("HowToPlayUIManager.OnClickNext");
        Harness.Do("HowToPlayUIManager.OnClickNext");
        shows(3);
        Harness.Do("HowToPlayUIManager.OnClickPrev");
        shows(2);
        // 0.2 is 0.133 from page 1's position of 0.333 and 0.2 from page 0's position of 0, so
        // releasing the drag snaps to page 1.
        scroll.horizontalNormalizedPosition = 0.2f; // a swipe let go nearest the second page
        main.Find("Panel_Page").GetComponent<DragSnapper>().OnEndDrag(new PointerEventData());
        shows(1);
        // Page number 9 is past the last index, 3, and the pager is expected to settle on page 3.
        Harness.Do("HowToPlayUIManager.OnClickPageNum 9");
        shows(3);
        Harness.Do("StateManager.CloseHowToPlay");
        Assert.False(StateManager.instance.CanvasHowToPlay.enabled);
        Harness.Do("StateManager.OpenHowToPlay"); // opens again on the first page
        shows(0);
        // Only logged errors whose message mentions AndroidJava are allowed.
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void LobbyBannersShowTheServersItemsPageByThemselvesAndOpenTheirLinks()
    {
        Harness.Start();
        Harness.LoginAsGuest("Banners");
        Harness.Do("StateManager.SetLobbyState");  // the lobby chosen again keeps its buttons, and the banners page on
        string web = Environment.GetEnvironmentVariable("GAME_WEB_BASE");
        // Waiting for the second banner's picture means both banner pages have been built from the
        // server's list.
        Harness.Until(() => Harness.Screen().Contains("Image_Banner: picture " + web + "/banner2_en.png"), 10, "the banners' pictures");
        string screen = Harness.Screen();
        Assert.Contains("[MainUI/CanvasLowerButtons]", screen);
        Assert.Contains("Contents/Banner_Page(Clone)/Image_Banner: picture " + web + "/banner1_en.png", screen);
        Assert.Contains("Contents/Banner_Page(Clone)/Image_Banner: picture " + web + "/banner2_en.png", screen);

        ScrollRect scroll = BannerUIManager.instance.transform.Find("Panel_Main/Panel_Page").GetComponent<ScrollRect>();
        float first = scroll.horizontalNormalizedPosition;
        // A wait just over five seconds covers one automatic turn; starting the clock at the first
        // turn lets the next interval be measured whole.
        Harness.Until(() => scroll.horizontalNormalizedPosition != first, 5.2f, "the next banner");
        float turned = UnityEngine.Time.time;
        Harness.Until(() => scroll.horizontalNormalizedPosition == first, 5.2f, "the banner after the last: the first");
        // Coming back to the first position after one more turn shows the pages wrap, about every
        // five seconds of game time; the 0.05 s frames account for the range of 4.9 to 5.2 s.
        Assert.InRange(UnityEngine.Time.time - turned, 4.9f, 5.2f);

        // Rounding the position gives the page index; the banner at index page opens event page +
        // 1, so page 0 opens /event1.
        int page = Mathf.RoundToInt(scroll.horizontalNormalizedPosition);
        Harness.Do("BannerItem[" + page + "].OnClickBanner");
        Assert.Contains("Application.OpenURL " + web + "/event" + (page + 1), UnityEngine.Debug.Logs);
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));

        GameScene.Build(); // the scene loaded again, the scripts' static state kept: the new panel fetches its banners
        Harness.Until(() => Harness.Screen().Contains("Contents/Banner_Page(Clone)/Image_Banner: picture " + web + "/banner2_en.png"), 10, "the reloaded scene's banners");
    }

    [Fact]
    public void MusicAndEffectsPlayTheEventsClipsAndStaySilentWhenTurnedOff()
    {
        Harness.Start();
        Harness.LoginAsGuest("Listener");
        AudioSource music = BGMManager.instance.GetComponent<AudioSource>(), effects = GameSoundManager.instance.GetComponent<AudioSource>();
        // True once the dealer has handed the turn to the local player.
        Func<bool> myTurn = () => GameDealer.instance.PlayerUser.GetState() == GamePlayer.E_STATE.TURN;
        Assert.True(music.isPlaying);
        Assert.Equal("MenuBGM", music.clip.name);

        Harness.Do("MainUIManager.SingleGameStart SINGLE_CHALLENGE");
        Harness.Until(myTurn, 60, "the player's turn");
        Assert.Equal("GameBGM", music.clip.name);
        Assert.Contains("Sound/ingame/턴알림", effects.Played); // E_SOUND.SND_MY_TURN
        Harness.Do("GameUIManager.OnClickExit");
        Harness.Do("MessageBoxManager.OnClickYes");
        // m_bGameView turns false once the exit is confirmed and the view is back in the lobby.
        Harness.Until(() => !StateManager.instance.m_bGameView, 5, "the lobby");
        Assert.Equal("MenuBGM", music.clip.name);

        Harness.Do("StateManager.OpenSetting");
        foreach (string line in new[] { "toggle Panel_BGM/Panel_Box/Toggle_Off", "SettingUIManager.OnToggleBGM",
                                        "toggle Panel_SE/Panel_Box/Toggle_Off", "SettingUIManager.OnToggleSE", "SettingUIManager.OnButtonClose" })
            Harness.Do(line);
        Assert.False(music.isPlaying);
        // Snapshot of every clip started on either source so far; the second game must add none.
        int played = music.Played.Count + effects.Played.Count;
        Harness.Do("MainUIManager.SingleGameStart SINGLE_CHALLENGE");
        // The g_GameType check requires the new game to have begun as well as the turn, so the
        // count below covers a game that is running.
        Harness.Until(() => GD.g_GameType != E_GAME_TYPE.NO_PLAY && myTurn(), 60, "the player's turn");
        Assert.False(music.isPlaying);
        // No new entries on either source show that sounds switched off are never started, not
        // merely turned down.
        Assert.Equal(played, music.Played.Count + effects.Played.Count);
    }
}
