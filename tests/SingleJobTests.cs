/*
 * Exercises single-player games against AI seats through Harness commands and the text dump. The
 * tests start a game through StateManager and MainUIManager, then read tiles back from lines of
 * the dump. Hand, Tap and Hint parse those lines, and PlayHints follows whichever tiles glow on
 * each move until the dealer reaches RESULT. Within runs engine frames itself, for fixed waits or
 * waits that may fail quietly, while Harness.Until is used where a timeout should fail the test.
 * The checks cover dealing, combination rules, sorting, scoring, the next stage, the 10,000-gold
 * entry rule, the scripted tutorial, the exit penalty, turn time-outs and the tile-guide setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The single-player challenge and tutorial against the AI, leaving, the turn timer and the hints,
// typed as the README's start takes them. A tile line of `show` reads "tap Piece[i] <parent path> <face> [marks] at ...".
public class SingleJobTests
{
    static GamePlayer User { get { return GameDealer.instance.PlayerUser; } }
    /// <summary>
    /// The user must act in either state: FIRST to lead, TURN to beat the table or pass.
    /// </summary>
    static bool ToMove { get { return User.m_eState == GamePlayer.E_STATE.FIRST || User.m_eState == GamePlayer.E_STATE.TURN; } }
    static bool Ended { get { return GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.RESULT; } }
    /// <summary>
    /// Checks the result canvas itself, apart from the dealer's RESULT state that Ended reads.
    /// </summary>
    static bool ResultShown { get { return ResultUIManager.instance.GetComponent<Canvas>().enabled; } }

    /// <summary>
    /// Lines for the user's hand; lines marked " played" are excluded, so only tiles still held
    /// remain, in the dump's order.
    /// </summary>
    static List<string> Hand(string screen) { return screen.Split('\n').Where(l => l.Contains("PlayerUser/m_ObjHandPai ") && !l.Contains(" played")).Select(l => l.Trim()).ToList(); }
    /// <summary>
    /// Token 1 of a tile line is "Piece[i]", so a line such as "tap Piece[4] ..." is replayed as
    /// the command "tap Piece[4]".
    /// </summary>
    static void Tap(string line) { Harness.Do("tap " + line.Split(' ')[1]); }
    /// <summary>
    /// The first material with a texture on any child renderer is taken as the tile's face; the
    /// fade-in check reads its alpha.
    /// </summary>
    static Material Face(Piece p) { return p.GetComponentsInChildren<Renderer>().SelectMany(r => r.materials).First(m => m.mainTexture != null); }
    /// <summary>
    /// E_MUNI.CLOUD with number 3 gives "cloud03", the token format the dump uses.
    /// </summary>
    static string FaceName(Pai p) { return p.m_eMuni.ToString().ToLower() + p.m_nNumber.ToString("D2"); }

    /// <summary>Runs the loop until the condition holds or the time is up; true if it holds.</summary>
    static bool Within(float seconds, Func<bool> condition)
    {
        float end = Time.time + seconds;
        // Each pass runs one 0.05 s engine frame and sleeps 1 ms, so the condition sees the game
        // move on until the Time.time deadline.
        while (!condition() && Time.time < end) { Engine.Frame(0.05f); System.Threading.Thread.Sleep(1); }
        // Checks once more, so a condition met on the last frame still returns true; with a
        // condition that is always false, Within is a plain wait of that many seconds.
        return condition();
    }

    static void StartSingle(string type, string nick)
    {
        Harness.Start();
        Harness.LoginAsGuest(nick);
        Harness.Do("StateManager.SetSingleGameState");
        Harness.Do("MainUIManager.SingleGameStart " + type);
    }

    /// <summary>The glowing hint of the user's hand, once its marks are up (none on a turn with nothing to play).</summary>
    static List<string> Hint()
    {
        // Waits up to 3 s for the first glow; because tiles light one after another, a further 0.5
        // s lets the rest appear. If nothing glows within 3 s, no extra wait is made and the list
        // is empty.
        if (Within(3, () => Hand(Harness.Screen()).Any(l => l.Contains(" glow")))) Within(0.5f, () => false); // each tile lights in turn
        return Hand(Harness.Screen()).Where(l => l.Contains(" glow")).ToList();
    }

    /// <summary>The user plays each hint (tap the tiles, then Drop) or passes, until the hand ends.</summary>
    static void PlayHints()
    {
        // Each round waits up to 120 s for the user to move or the hand to end; the loop stops
        // once the dealer is in RESULT or when the wait times out.
        while (Within(120, () => ToMove || Ended) && !Ended)
        {
            List<string> hint = Hint();
            foreach (string t in hint) Tap(t);
            Harness.Do(hint.Count > 0 ? "GameUIManager.OnClickDrop" : "GameUIManager.OnClickPass");
            // A refused drop or pass leaves the user still to move, which fails here unless the
            // hand has already ended.
            Assert.False(ToMove && !Ended, "the move was refused");
        }
    }

    [Fact]
    public void ChallengeDealsPlaysScoresAndGoesOnToTheNextStage()
    {
        StartSingle("SINGLE_CHALLENGE", "Ara");
        Harness.Until(() => ToMove, 30, "the user's lead");     // stage 1 rigs the 3 of CLOUD into the user's hand
        // The fade-in is over when every tile's face is fully opaque and its first material is
        // back on the Diffuse shader.
        Harness.Until(() => User.m_HandPai.All(p => Face(p.GetPiece()).color.a == 1f && p.GetPiece().renderer.materials[0].shader.name == "Diffuse"), 5, "the fade-in");
        string deal = Harness.Screen();
        Assert.Equal(13, Hand(deal).Count);
        Assert.Contains(Hand(deal), l => l.Contains(" cloud03"));
        // The three AI seats hold 13 tiles each, all face down, which gives 39 lines.
        Assert.Equal(39, deal.Split('\n').Count(l => l.Contains(" face-down ")));
        Assert.Contains("Panel_PlayerHome/Image_First: picture lead", deal);
        foreach (string seat in new[] { "Left", "Front", "Right" })
            Assert.Contains(GD.g_AIInfo, ai => deal.Contains("Panel_Player" + seat + "/Layout_Player/Panel_Info/Text_ID: " + ai.m_Name));

        List<string> hand = Hand(deal);
        // hand[0] and hand[12] make no combination, so Drop stays disabled; tapping them again
        // deselects both.
        Tap(hand[0]); Tap(hand[12]);                           // the 3 and a higher number: no combination
        Assert.Contains("Button_Drop (disabled)", Harness.Screen());
        Tap(hand[0]); Tap(hand[12]);
        Harness.Do("GameUIManager.OnClickButtonSortByMuni");
        Within(1, () => false);                                 // show lists the hand left to right
        // Each face token loses its digits and is placed by its position in "cloudstarmoonsun":
        // cloud 0, star 5, moon 9, sun 13, so "moon07" becomes "moon" and then 9. After sorting by
        // suit, the list must already be in ascending order.
        List<int> suits = Hand(Harness.Screen()).Select(l => "cloudstarmoonsun".IndexOf(l.Split(' ')[3].TrimEnd("0123456789".ToCharArray()))).ToList();
        Assert.Equal(suits.OrderBy(x => x), suits);

        foreach (string t in Hint()) Tap(t);
        Harness.Do("GameUIManager.OnClickDrop");
        Within(2, () => false);                                 // the last-play panel turns its tiles over (oncomplete)
        // The shown last play, skipping lines marked faded, must match the dealer's m_LastPai in
        // order.
        Assert.Equal(GameDealer.instance.m_LastPai.Select(FaceName), Harness.Screen().Split('\n').Where(l => l.Contains("/LastPai ") && !l.Contains(" faded")).Select(l => l.Trim().Split(' ')[3]));

        long before = LoginInfo.GameMoney;
        PlayHints();
        Harness.Until(() => ResultShown, 10, "the result screen (after the reply to 526)");
        Within(2, () => false);
        string result = Harness.Screen();
        GamePlayerInfo me = User.m_GamePlayerInfo;
        // Money is compared only after the result shows, once the reply has updated LoginInfo.
        Assert.Equal(before + me.m_PlusMoney, LoginInfo.GameMoney);  // the server's money, after the reply to 526
        Assert.True(me.m_Exp > 0);                                   // the exp the server gave for the rank sent
        // The user's gold line is in the panel at the user's index in PlayerList plus one; index 0
        // gives Panel_Player1.
        Assert.Contains("Layout_Players/Panel_Player" + (GameDealer.instance.PlayerList.IndexOf(User) + 1) + "/Layout/Panel_Gold/Panel_Gold = " + me.m_PlusMoney, result);
        Assert.Contains("Layout_Players/Panel_Player1/Image_Medal: picture medal 1st", result);

        // The next stage starts by itself after the countdown: the result hides and the user is to
        // move again.
        Harness.Until(() => !ResultShown && ToMove, 40, "the next stage after the countdown");
        Assert.Equal(13, User.m_HandPai.Count);
        Assert.True(User.m_HandPai.ContainsPai(3, E_MUNI.CLOUD));   // the stage's advantage goes to the user again
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void ChallengeIsRefusedUnder10000Gold()
    {
        Harness.Start();
        Harness.LoginAsGuest("Bo");
        Harness.Do("StateManager.SetSingleGameState");
        // The money is lowered after sign-in and before the start, so the entry check sees 9,999,
        // one below the limit.
        LoginInfo.GameMoney = 9999;
        Harness.Do("MainUIManager.SingleGameStart SINGLE_CHALLENGE");
        Within(2, () => false);
        Assert.Contains("MessageBox/Text_Message: " + MyLocalize.Get("10,000골드 이하 입장불가."), Harness.Screen());
        Assert.False(StateManager.instance.m_bGameView);
    }

    [Fact]
    public void TutorialFollowsItsScriptToThePracticeUpdate()
    {
        StartSingle("SINGLE_TUTORIAL", "Chae");
        // Tutorial messages hold the game until dismissed, so each one shown is clicked away while
        // waiting for all four hands to hold 13 tiles.
        Harness.Until(() => { if (TutorialManager.instance.OnMessage()) Harness.Do("TutorialManager.OnClickMessage"); return GameDealer.instance.PlayerList.All(p => p.m_HandPai.Count == 13); }, 60, "the deal");
        // Four hands of 13 with 52 distinct faces means no tile was dealt twice.
        Assert.Equal(52, GameDealer.instance.PlayerList.SelectMany(p => p.m_HandPai).Select(FaceName).Distinct().Count()); // the fixed deck: each tile once
        List<string> plays = new List<string>();
        // Runs at most 100 steps. Each step waits up to 60 s for something to act on: a message,
        // the result, an unselected glowing tile on the user's move, or the finger over Drop or
        // Pass. The loop ends if none appears within the wait.
        for (int step = 0; step < 100 && !ResultShown && Within(60, () => TutorialManager.instance.OnMessage() || ResultShown
                 || ToMove && Hand(Harness.Screen()).Any(l => l.Contains(" glow") && !l.Contains(" selected")) || Harness.Screen().Contains("n_Drop/Canvas_Finger]") || Harness.Screen().Contains("n_Pass/Canvas_Finger]")); step++)
        {
            string screen = Harness.Screen();
            if (ResultShown) break;
            // Messages are handled before fingers, and fingers before taps, so glowing tiles are
            // tapped only when nothing else is asked. Each drop records the table's play after the
            // click, and each pass records "pass".
            if (TutorialManager.instance.OnMessage()) Harness.Do("TutorialManager.OnClickMessage");
            else if (screen.Contains("Button_Drop/Canvas_Finger]")) { Harness.Do("GameUIManager.OnClickDrop"); plays.Add(string.Join(" ", GameDealer.instance.m_LastPai.Select(FaceName))); }
            else if (screen.Contains("Button_Pass/Canvas_Finger]")) { Harness.Do("GameUIManager.OnClickPass"); plays.Add("pass"); }
            else foreach (string t in Hand(screen).Where(l => l.Contains(" glow") && !l.Contains(" selected"))) Tap(t);
        }
        Assert.True(ResultShown, "the result screen after the practice update (534)");
        // The scripted hand's plays in order, with faces written as FaceName writes them.
        Assert.Equal(new[] { "cloud03", "cloud13", "pass", "star04 star05 star06 star07 star08", "cloud07 moon07 sun07 moon11 sun11", "sun01" }, plays);
        Assert.Empty(User.m_HandPai);
        Assert.False(ResultUIManager.instance.transform.Find("Button_Again").gameObject.activeSelf);
        Assert.False(ResultUIManager.instance.transform.Find("Button_Next").gameObject.activeSelf);
        Harness.Until(() => !StateManager.instance.m_bGameView && SingleModeInfo.nTraining == 1, 15, "the lobby, the tutorial recorded");
    }

    [Fact]
    public void LeavingAsksFirstAndTakesThePenalty()
    {
        StartSingle("SINGLE_CHALLENGE", "Dan");
        Harness.Until(() => ToMove, 30, "the user's lead");
        Harness.Do("GameUIManager.OnClickExit");
        // The penalty is m_PaiScore × m_nBatiingPrice × 3; with 10 and 100 it is 3,000, which must
        // appear in the confirm message.
        long penalty = User.m_GamePlayerInfo.m_PaiScore * GameDealer.instance.m_StageInfo.m_nBatiingPrice * 3;
        Assert.Contains(GD.ToCommaString(penalty), Harness.Screen());
        Harness.Do("MessageBoxManager.OnClickNo");
        Within(1, () => false);
        Assert.True(StateManager.instance.m_bGameView && ToMove);

        Harness.Do("GameUIManager.OnClickExit");
        Harness.Do("MessageBoxManager.OnClickYes");
        // After Yes the lobby shows, and the single-mode total records the loss as -penalty.
        Harness.Until(() => !StateManager.instance.m_bGameView && SingleModeInfo.nTotalGameMoney == -penalty, 10, "the lobby, the penalty recorded");
        // A new player starts with 200,000 gold, so the balance drops by exactly the penalty.
        Assert.Equal(200000 - penalty, LoginInfo.GameMoney);
        Assert.Contains("Text_EarnGold: " + GD.ToCommaString(-penalty) + "Gold", Harness.Screen());
        Assert.Contains(": 0 wins in a row", Harness.Screen()); // and the streak beside it
    }

    [Fact]
    public void TimeOutPlaysTheWeakestSingleOnALeadAndPassesOnATurn()
    {
        StartSingle("SINGLE_CHALLENGE", "Eun");
        Harness.Until(() => User.m_eState == GamePlayer.E_STATE.FIRST, 30, "the user's lead");
        // The lead must time out within 21 s; the client then plays the weakest single, which here
        // is cloud03.
        Harness.Until(() => User.m_eState == GamePlayer.E_STATE.DROPED, 21, "the lead's time-out");
        Assert.Equal(new[] { "cloud03" }, GameDealer.instance.m_LastPai.Select(FaceName));
        Harness.Until(() => User.m_eState == GamePlayer.E_STATE.TURN || Ended, 120, "a turn of the user's");
        Assert.False(Ended);
        // A turn that times out within 16 s must end in a pass, not a play.
        Harness.Until(() => User.m_eState != GamePlayer.E_STATE.TURN, 16, "the turn's time-out");
        Assert.Equal(GamePlayer.E_STATE.PASSED, User.m_eState);
    }

    [Fact]
    public void HintsMarkTheAIsSuggestionOnlyWithTheTileGuideOn()
    {
        StartSingle("SINGLE_CHALLENGE", "Gyu");
        Harness.Until(() => ToMove, 30, "the user's lead");
        // The AI's suggestion for the current hand is worked out here and compared, as a sorted
        // list, with the glowing tiles.
        Jokbo suggestion = AI.GetHighJokboLowPai(User.m_HandPai.CopyTo());
        Assert.Equal(suggestion.Select(FaceName).OrderBy(s => s), Hint().Select(l => l.Split(' ')[3]).OrderBy(s => s));
        Harness.Do("GameUIManager.OnClickExit");
        Harness.Do("MessageBoxManager.OnClickYes");
        Harness.Until(() => !StateManager.instance.m_bGameView, 10, "the lobby");

        Harness.Do("StateManager.OpenSetting");
        Harness.Do("SettingUIManager.OnButtonOption2");
        // Turns the tile guide off in settings; in the next game nothing glows, so Hint returns
        // empty after its 3 s wait.
        Harness.Do("toggle Panel_Top/Panel_Box/Toggle_Off");
        Harness.Do("SettingUIManager.OnToggleTileGuide");
        Harness.Do("StateManager.CloseSetting");
        Harness.Do("MainUIManager.SingleGameStart SINGLE_CHALLENGE");
        Harness.Until(() => ToMove, 30, "the user's lead");
        Assert.Empty(Hint());
    }
}
