/*
 * Drives the client through online play end to end: each test signs the user in as a guest through
 * Harness, steps through scenes by named UI actions, and waits on the text dump from Screen or on
 * GameDealer state. Peer opens a second TCP connection to the test server, signs in with its own
 * nickname and exchanges framed packets, so room lists, joins, chats and pushes can be caused from
 * outside the client. PlayOutTheHand plays the user's turns by a fixed rule until the hand ends,
 * and it carries a passed flag from one hand into the next. The constructor shortens the server's
 * pauses and Dispose restores them, then fails the test if the engine logged any error that does
 * not mention AndroidJava.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// Online rooms and hands. The server stand-in's own seats pass every turn; a second
// device is a Peer on its own connection.
public class MultiJobTests : IDisposable
{
    /// <summary>
    /// xUnit makes a fresh instance for each test, so every test begins with a started harness and
    /// shortened server pauses; a test that needs real waiting raises Pace itself.
    /// </summary>
    public MultiJobTests() { Harness.Start(); Harness.Server.Pace = 0.02; } // the stand-in's pauses, shortened
    public void Dispose()
    {
        // Pace is restored before the assertion runs, so a failing check still leaves later tests
        // with the normal pauses.
        Harness.Server.Pace = 1;
        // Runs after the test body; any engine error collected during the test fails it here
        // unless its message mentions AndroidJava.
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava")); // no script failed on the way
    }

    // Nicknames are one per server: each test has its own.
    readonly string Mina = "Mina" + Guid.NewGuid().ToString("N").Substring(0, 6), Jun = "Jun" + Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>Another device: signs in on its own connection and sends requests; Expect reads what it is sent.</summary>
    sealed class Peer : IDisposable
    {
        /// <summary>
        /// Connects when the Peer is built, before the constructor body runs; the 10 s
        /// ReceiveTimeout makes a blocked read throw instead of hanging Expect forever.
        /// </summary>
        readonly TcpClient c = new TcpClient("127.0.0.1", Harness.Server.TcpPort) { ReceiveTimeout = 10000 };
        public Peer(string nick)
        {
            // Sign-in is the first request on the new connection, and a fresh GUID in the device
            // field means no two Peers share an id.
            Send(COMM_MSG.CSR_AP_GLOBAL_CHECK_LOGIN, Str("||peer-" + Guid.NewGuid().ToString("N") + "|01012345678"), BitConverter.GetBytes(102), Str("EN"));
            // The nickname is set by a member update that follows the sign-in on the same
            // connection, so the Peer appears under nick in room seats and chats.
            Send(COMM_MSG.CSR_AP_GLOBAL_MEMBER_UPDATE, BitConverter.GetBytes((short)1), Str(nick));
        }
        /// <summary>
        /// Strings go on the wire as UTF-8 with a terminating zero byte, so "EN" becomes three
        /// bytes.
        /// </summary>
        static byte[] Str(string s) { return Encoding.UTF8.GetBytes(s + "\0"); }
        public void Send(COMM_MSG id, params byte[][] fields)
        {
            // Fields are joined in order, and every payload byte is XORed with 0x71; Expect
            // applies the same XOR to replies.
            byte[] p = fields.SelectMany(f => f).Select(b => (byte)(b ^ 0x71)).ToArray();
            // The frame is a 2-byte length that counts the 4-byte header plus the payload, then a
            // 2-byte message id, then the payload. A single 3-byte field such as "EN\0" gives
            // length 7.
            byte[] f = BitConverter.GetBytes((short)(4 + p.Length)).Concat(BitConverter.GetBytes((short)id)).Concat(p).ToArray();
            c.GetStream().Write(f, 0, f.Length);
        }
        /// <summary>The payload of the next packet with this id (others are skipped).</summary>
        public byte[] Expect(COMM_MSG id)
        {
            while (true)
            {
                // Reads the 4-byte header first, then exactly length minus 4 payload bytes, so the
                // stream stays aligned on frame boundaries even for packets that are skipped.
                byte[] h = Read(4), p = Read(BitConverter.ToInt16(h, 0) - 4).Select(b => (byte)(b ^ 0x71)).ToArray();
                // A packet with another id is read in full and dropped; if the wanted id never
                // comes, the receive timeout ends the wait with an exception.
                if (BitConverter.ToInt16(h, 2) == (short)id) return p;
            }
        }
        byte[] Read(int n)
        {
            byte[] b = new byte[n];
            // A stream read may return fewer bytes than asked, so reads repeat at the advancing
            // offset r until all n bytes are filled.
            for (int r = 0; r < n; r += c.GetStream().Read(b, r, n - r)) { }
            return b;
        }
        /// <summary>Makes a room of that tier; its number, from the join reply.</summary>
        public short MakeRoom(byte tier)
        {
            Send(COMM_MSG.CSR_LP_MAKE_FIELD, new[] { tier });
            // Making a room is answered with a join reply; the room number is read as a 16-bit
            // value at payload offset 10.
            return BitConverter.ToInt16(Expect(COMM_MSG.SCA_LP_JOIN_FIELD), 10);
        }
        public void Dispose() { c.Close(); }
    }

    static string Screen { get { return Harness.Screen(); } }
    static GamePlayer Me { get { return GameDealer.instance.PlayerUser; } }
    /// <summary>
    /// False between hands and on the result screen, which is how PlayOutTheHand sees that a hand
    /// has ended.
    /// </summary>
    static bool InHand { get { return GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.PLAY; } }
    /// <summary>
    /// Builds the face token the dump prints for a tile: suit CLOUD with number 3 gives "cloud03".
    /// </summary>
    static string Face(Pai p) { return p.m_eMuni.ToString().ToLower() + p.m_nNumber.ToString("D2"); }

    void EnterRoomList()
    {
        Harness.LoginAsGuest(Mina);
        Harness.Do("StateManager.SetMultiGameState");
        // The wait ends only when at least one tier-1 row ("Room1-") is listed, so an empty list
        // makes it time out after 10 s.
        Harness.Until(() => Screen.Contains("RoomList/Room1-"), 10, "the room list");
    }

    void MakeRoom()
    {
        EnterRoomList();
        Harness.Do("MultiUIManager.OnClickMakeRoom");
        Harness.Do("MakeRoomUIManager.OnClickOK");
        // The room counts as entered once the game view is up and the user's own nickname shows on
        // the home seat panel.
        Harness.Until(() => StateManager.instance.m_bGameView && Screen.Contains("Panel_PlayerHome/Layout_Player/Panel_Info/Text_ID: " + Mina), 10, "the room");
    }

    /// <summary>
    /// Taps the tile by the index of its Piece among the Piece objects that FindObjectsOfType
    /// returns at that moment.
    /// </summary>
    static void Tap(Pai p) { Harness.Do("tap Piece[" + Array.IndexOf(UnityEngine.Object.FindObjectsOfType<Piece>(), p.GetPiece()) + "]"); }

    /// <summary>The user's turns until the hand ends: on a lead the weakest tile; on a turn a pass the first time, then the
    /// lowest play that beats the table, if any. Returns whether the user passed.</summary>
    static bool PlayOutTheHand(bool passed = false)
    {
        // A hand has begun when the dealer is in PLAY and the user holds 13 tiles; the 120 s limit
        // covers the result screen and the countdown before a following hand.
        Harness.Until(() => InHand && Me.m_HandPai.Count == 13, 120, "the deal");
        while (true)
        {
            // FIRST means the user leads a new trick and TURN means the user must beat the table
            // or pass; leaving PLAY ends the loop.
            Harness.Until(() => !InHand || Me.GetState() == GamePlayer.E_STATE.FIRST || Me.GetState() == GamePlayer.E_STATE.TURN, 60, "the user's turn");
            if (!InHand) return passed;
            // On a lead, the first tile of the hand is played as a single. On a turn, the user
            // passes while passed is false and afterwards plays the lowest combination
            // AI.GetHighPaiThan finds above the table's last play. A null or empty result also
            // passes, so the first turn of each call with passed false is always a pass.
            Jokbo play = Me.GetState() == GamePlayer.E_STATE.FIRST ? new Jokbo(Jokbo.E_TYPE.SINGLE, 0) { Me.m_HandPai[0] }
                       : passed ? AI.GetHighPaiThan(Me.m_HandPai.CopyTo(), GameDealer.instance.m_LastPai) : null;
            if (play == null || play.Count == 0)
            {
                // The pass is sent only after the table's last play is drawn (its first tile's
                // face followed by " at"), so the light check below reads the state for this play.
                Harness.Until(() => Screen.Contains("GameUI/LastPai " + Face(GameDealer.instance.m_LastPai[0]) + " at"), 10, "the table's play shown");
                bool last = Screen.Contains("light LEFT: Blue"); // the pass ends the trick: the lights go out for the new lead
                Harness.Do("GameUIManager.OnClickPass");
                // When the pass closes the trick the home light may never show Pass, so the wait
                // is instead for the user's state to leave TURN; otherwise the home light must
                // read Pass.
                Harness.Until(() => !InHand || (last ? Me.GetState() != GamePlayer.E_STATE.TURN : Screen.Contains("light HOME: Pass")), 10, "the pass shown");
                passed = true;
                continue;
            }
            // The hand size before the drop lets the wait below confirm that exactly play.Count
            // tiles left the hand.
            int left = Me.m_HandPai.Count;
            foreach (Pai p in play) Tap(Me.m_HandPai.Get(p));
            Harness.Do("GameUIManager.OnClickDrop");
            // Dropping two tiles from 9 waits for 7; a refused play never reaches that count, and
            // the wait fails after 10 s.
            Harness.Until(() => Me.m_HandPai.Count == left - play.Count, 10, "the play sent back");
            // No wait is made once the hand is empty or every other seat has passed; otherwise the
            // next thing seen should be the left seat's pass, a new lead for the user, or the end
            // of the hand.
            if (Me.m_HandPai.Count > 0 && !GameDealer.instance.AllPassFlag)   // the next seat's pass, or the whole trick's
                Harness.Until(() => Screen.Contains("light LEFT: Pass") || Me.GetState() == GamePlayer.E_STATE.FIRST || !InHand, 10, "the next seat's pass");
        }
    }

    [Fact]
    public void RoomListPagesFiltersAndFollowsThePushes()
    {
        // Makes 21 devices: 19 make rooms at once, one adds a room later, and one joins that room.
        var peers = Enumerable.Range(0, 21).Select(i => new Peer(Jun + i)).ToList();
        try
        {
            // The first room is tier 4 and the rest are tier 1, so each filter below has rooms
            // both to show and to hide.
            short[] rooms = peers.Take(19).Select((p, i) => p.MakeRoom(i == 0 ? (byte)4 : (byte)1)).ToArray(); // 21+ rooms
            EnterRoomList();
            // Every room's row must appear in the dump, which needs all pages loaded and not only
            // the first.
            Harness.Until(() => rooms.All(n => Screen.Contains("/Room" + (n == rooms[0] ? 4 : 1) + "-" + n + "/")), 10, "every page");
            // Gosu must leave only the tier-4 room and Chobo only tier-1 rooms, as the Room4 and
            // Room1 prefixes of the row paths show.
            Harness.Do("ChannelManager.OnClickGosu");
            Assert.Contains("RoomList/Room4-" + rooms[0] + "/", Screen);
            Assert.DoesNotContain("RoomList/Room1-", Screen);
            Harness.Do("ChannelManager.OnClickChobo");
            Assert.DoesNotContain("RoomList/Room4-", Screen);
            Assert.Contains("RoomList/Room1-" + rooms[1] + "/", Screen);
            // Counts RoomItem objects after filtering. The count must be the same after leaving
            // and re-entering, so rows hidden by the filter are reused rather than created again.
            int rows = UnityEngine.Object.FindObjectsOfType<RoomItem>().Length;
            Harness.Do("StateManager.SetLobbyState");      // back to the list, which is asked for again: the hidden room's row is used again
            Harness.Do("StateManager.SetMultiGameState");
            Harness.Until(() => rooms.All(n => Screen.Contains("RoomList/Room" + (n == rooms[0] ? 4 : 1) + "-" + n + "/")), 10, "every page again");
            Assert.Equal(rows, UnityEngine.Object.FindObjectsOfType<RoomItem>().Length);
            Harness.Do("ChannelManager.OnClickAll");

            short added = peers[19].MakeRoom(1);                                                     // 511
            Harness.Until(() => Screen.Contains("RoomList/Room1-" + added + "/"), 10, "the added room");
            // Joins with a tier byte of 1 and the new room's number; the listed row must then
            // report 2 users.
            peers[20].Send(COMM_MSG.CSR_LP_JOIN_FIELD, new byte[] { 1 }, BitConverter.GetBytes(added)); // 512
            Harness.Until(() => GameObject.Find("Room1-" + added).GetComponent<RoomItem>().m_RoomInfo.nUserCount == 2, 10, "the changed room");
            peers[1].Dispose();                                                                       // 513
            // Closing peer 1's connection must take its room off the list with no further action
            // by the user.
            Harness.Until(() => !Screen.Contains("RoomList/Room1-" + rooms[1] + "/"), 10, "the removed room");
        }
        finally { peers.ForEach(p => p.Dispose()); }
    }

    [Fact]
    public void JoiningAListedRoomShowsTheSeatsAndSendsReady()
    {
        using (Peer jun = new Peer(Jun))
        {
            short no = jun.MakeRoom(1);
            EnterRoomList();
            Harness.Until(() => GameObject.Find("Room1-" + no) != null, 10, "the peer's room");
            GameObject.Find("Room1-" + no).GetComponent<RoomItem>().JoinRoom();
            Harness.Until(() => Screen.Contains("Panel_PlayerRight/Layout_Player/Panel_Info/Text_ID: " + Jun), 10, "the room's seats"); // seat 0, before mine
            Assert.Contains("Panel_PlayerHome/Layout_Player/Panel_Info/Text_Gold: " + GD.ToCommaString(LoginInfo.GameMoney), Screen);
            // The peer's gold is expected at 200,000, the amount a new player starts with on this
            // server.
            Assert.Contains("Panel_PlayerRight/Layout_Player/Panel_Info/Text_Gold: 200,000", Screen);
            // The start message must follow the peer's ready, which happens only if the client has
            // already sent the user's ready by itself.
            jun.Send(COMM_MSG.CSR_LB_READY_GAME);
            Harness.Until(() => Screen.Contains(MyLocalize.Get("게임을 시작합니다.")), 10, "the hand, which waits for every player's ready");
        }
    }

    [Fact]
    public void AHandIsDealtPlayedScoredAndFollowedByTheNext()
    {
        MakeRoom();
        Harness.Until(() => InHand && Me.m_HandPai.Count == 13, 60, "the deal");
        // Picks out the dump lines for the user's tiles; the fourth space-separated token of each
        // line is the face, compared as a sorted list with the dealt tiles.
        string[] mine = Screen.Split('\n').Where(l => l.Contains("PlayerUser/m_ObjHandPai")).ToArray();
        Assert.Equal(Me.m_HandPai.Select(Face).OrderBy(x => x), mine.Select(l => l.Trim().Split(' ')[3]).OrderBy(x => x));
        foreach (string seat in new[] { "PlayerLeft", "PlayerFront", "PlayerRight" })
            Assert.Equal(13, Screen.Split('\n').Count(l => l.Contains(seat + "/m_ObjHandPai")));

        bool passed = PlayOutTheHand();
        Harness.Until(() => Screen.Contains("[GameUI/Result] ResultUIManager"), 30, "the result screen");
        string result = Screen;
        // The result panel has a gold line for each of the four ranks.
        for (int rank = 1; rank <= 4; rank++) Assert.Contains("Layout_Players/Panel_Player" + rank + "/Layout/Panel_Gold/Panel_Gold = ", result);
        Assert.Contains("Panel_Info/Text_Gold: " + GD.ToCommaString(LoginInfo.GameMoney), result); // the money 530 sent
        Assert.Contains("Panel_Info/Text_ID: " + Mina, result);

        // Hand 2 is always played; while the user has not yet passed, more hands follow up to hand
        // 6. passed carries over from hand 1, so after a pass the user beats the table instead.
        // Example: no pass in hands 1 and 2, a pass in hand 3, and the loop stops with hand at 4.
        for (int hand = 2; hand <= 2 || !passed && hand <= 6; hand++) passed = PlayOutTheHand(passed); // 1028 brings the next; a user
        Assert.True(passed);                                                                          // who holds the lead never passes
    }

    [Fact]
    public void AgainThenLeavingTheRoomStartsNoGameInTheLobby()
    {
        MakeRoom();
        PlayOutTheHand();
        Harness.Until(() => ResultUIManager.instance.GetComponent<Canvas>().enabled, 30, "the result screen");
        Harness.Do("ResultUIManager.ReStartGame");                                 // Again, before the countdown's 9 s
        Harness.Do("GameUIManager.OnClickExit");
        Harness.Until(() => !StateManager.instance.m_bGameView, 10, "the room list");
        // Sets a deadline 16 s of game time ahead. The wait ends either when tiles are dealt or
        // when the deadline passes, and the assertions below tell the two apart.
        float end = Time.time + 16;                                                 // past the countdown and a deal
        Harness.Until(() => Me.m_HandPai.Count > 0 || Time.time > end, 30, "the countdown's time");
        Assert.Empty(Me.m_HandPai);
        Assert.False(StateManager.instance.m_bGameView);
    }

    [Fact]
    public void AQuickChatIsShownToTheRoomWithTheSendersNickname()
    {
        MakeRoom();
        using (Peer jun = new Peer(Jun))
        {
            // Joins the user's own room by its number, with a tier byte of 1.
            jun.Send(COMM_MSG.CSR_LP_JOIN_FIELD, new byte[] { 1 }, BitConverter.GetBytes(PlayRoomInfo.nNumber));
            // The arrival line is the localized template for that key, formatted with the peer's
            // nickname and ♂.
            Harness.Until(() => Screen.Contains(string.Format(MyLocalize.Get("N님입장"), Jun, "♂")), 10, "the peer's arrival");
            Harness.Do("GameUIManager.OnClickQuickChatting");
            Harness.Do("ChattingUIManager.OnClickButtonSend 2");
            Harness.Until(() => Screen.Contains("<" + Mina + "♀> : " + MyLocalize.Get("Chat2")), 10, "the user's chat");
            // The peer receives the chat packet with the sender's zero-terminated nickname at the
            // start of its payload.
            Assert.StartsWith(Mina + "\0", Encoding.UTF8.GetString(jun.Expect(COMM_MSG.SCA_MACRO_FIELD_CHAT)));
            // The peer sends only the chat number, 5, as a 4-byte int, yet the line shown must
            // still name the peer.
            jun.Send(COMM_MSG.CSR_MACRO_FIELD_CHAT, BitConverter.GetBytes(5));
            Harness.Until(() => Screen.Contains("<" + Jun + "♂> : " + MyLocalize.Get("Chat5")), 10, "the peer's chat");
        }
    }

    [Fact]
    public void AReservedExitLeavesAfterTheHandAndAnExitBetweenHandsAtOnce()
    {
        MakeRoom();
        Harness.Until(() => InHand, 20, "the hand");
        Harness.Do("GameUIManager.OnClickExitReserve");
        // The reservation is confirmed by the exit mark on the user's seat before the hand is
        // played out.
        Harness.Until(() => Me.m_PlayerUIManager.GetExit(), 10, "the exit mark");
        PlayOutTheHand();
        Harness.Until(() => !StateManager.instance.m_bGameView && Screen.Contains("[MainUI/MultiCanvas] MultiUIManager"), 30, "the room list after the result");

        // Full pauses give the room its wait before a hand, so the exit below comes between hands.
        Harness.Server.Pace = 1;  // the room waits 5 s for the hand: time to leave
        Harness.Do("MultiUIManager.OnClickQuickStart");
        Harness.Do("MakeRoomUIManager.OnClickOK");
        Harness.Until(() => StateManager.instance.m_bGameView, 10, "a room");
        Harness.Do("GameUIManager.OnClickExit");
        Harness.Until(() => !StateManager.instance.m_bGameView && Screen.Contains("RoomList/Room1-"), 10, "the room list");
        Assert.False(InHand);
    }
}
