// Stand-in for the game's server (not the real one): rooms and online hands. Seats no client holds
// are taken at a hand's start by stand-in players that pass every turn (and lead their weakest
// tile when the lead is theirs), so one client can play. It validates nothing the client does not
// need: a play is checked only for tiles the seat holds; the client checks the rest.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>A seat: a client's (S and U set) or a stand-in player's.</summary>
    class SeatInfo
    {
        public Session S;
        public User U;
        public string Id, Nick, Photo, CharImg;
        public long Money, JoinTime;
        public short Level = 1, Sex = 1;
        public int ItemClass = 1;
        public bool Ready, ReserveQuit, Gone; // Gone: a client who left during a hand; its stand-in goes when the hand ends
        public List<int> Tiles = new List<int>();
        public bool Bot => S == null;
    }

    class Room
    {
        public byte Ch;
        public short No;
        public long Base;
        public bool Playing, Standing;
        public SeatInfo[] Seats = new SeatInfo[4];
        public int Turn, Last, Token;
        public bool Lead;
        public IEnumerable<SeatInfo> Clients() => Seats.Where(x => x != null && !x.Bot);
    }

    public partial class Server
    {
        // Tier (the make/quick-join byte, 1..6): tile price, and the money a room asks for.
        static readonly long[] TierBase = { 100, 250, 500, 1000, 5000, 10000 };
        static readonly long[] TierLimit = { 10000, 25000, 50000, 100000, 500000, 1000000 };
        const int CloudThree = 3 * 13 + 3 - 1; // wire index = suit * 13 + number - 1, CLOUD = 3

        readonly List<Room> rooms = new List<Room>();
        short nextRoom;
        int nextBot;

        /// <summary>Two rooms with stand-in players waiting, so a lone client has rooms to join.</summary>
        void OpenStandingRooms()
        {
            for (int tier = 1; tier <= 2; tier++)
            {
                var r = NewRoom((byte)tier);
                r.Standing = true;
                for (int i = 0; i < tier; i++) r.Seats[i] = NewBot();
            }
        }

        Room NewRoom(byte tier)
        {
            tier = (byte)Math.Clamp((int)tier, 1, 6);
            var r = new Room { Ch = tier, No = ++nextRoom, Base = TierBase[tier - 1] };
            rooms.Add(r);
            return r;
        }

        SeatInfo NewBot()
        {
            string[] b = data.Bots[nextBot++ % data.Bots.Count];
            string pic = b[1];
            int.TryParse(pic.Substring(pic.LastIndexOf('_') + 1), out int cls);
            return new SeatInfo { Id = "standin" + nextBot, Nick = b[0], Photo = WebBase + "/photo/" + pic + ".png", CharImg = pic,
                ItemClass = Math.Max(1, cls), Money = 1000000, Level = (short)(1 + nextBot % 9), JoinTime = Now };
        }

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        long MoneyOf(SeatInfo x) => x.Bot ? x.Money : x.U.Money;

        /// <summary>A seat for 1001 and 1003: id, nick, money, level, sex, photo URL, start time, joiner, sprite sheet, stars.</summary>
        Writer SeatFields(Writer w, SeatInfo x)
        {
            if (x.Bot) return w.S(x.Id).S(x.Nick).I64(x.Money).I16(x.Level).I16(x.Sex).S(x.Photo).I64(x.JoinTime).B(true).S(x.CharImg).I32(x.ItemClass);
            Character eq = x.U.Equipped;
            return w.S(x.U.Id).S(x.U.Nick).I64(x.U.Money).I16(x.U.Level).I16(x.U.Sex).S(PhotoUrl(x.U.Photo.Length > 0 ? x.U.Photo : "me.png"))
                    .I64(x.JoinTime).B(true).S(eq?.Kind.Icon ?? "").I32(eq?.Class ?? 1);
        }

        string CharImgOf(SeatInfo x) => x.Bot ? x.CharImg : x.U.Equipped?.Kind.Icon ?? "";

        /// <summary>The users of a room as 511 and 512 list them: seat, id, money, level, sex, sprite sheet.</summary>
        Writer LobbyUsers(Writer w, Room r)
        {
            w.I16(r.Seats.Count(x => x != null));
            for (int i = 0; i < 4; i++)
            {
                var x = r.Seats[i];
                if (x != null) w.U8(i).S(x.Bot ? x.Id : x.U.Id).I64(MoneyOf(x)).I16(x.Bot ? x.Level : x.U.Level).I16(x.Bot ? x.Sex : x.U.Sex).S(CharImgOf(x));
            }
            return w;
        }

        void ToRoom(Room r, Msg id, Writer w, Session except = null)
        {
            foreach (var x in r.Clients().ToList()) if (x.S != except) Send(x.S, id, w);
        }

        /// <summary>Room changes go to the logged-in clients outside rooms (the client keeps them only in its room list view).</summary>
        void ToLobby(Msg id, Writer w)
        {
            foreach (var s in sessions.ToList()) if (s.User != null && s.Room == null) Send(s, id, w);
        }

        void LobbyAdd(Room r) => ToLobby(Msg.AddField, LobbyUsers(new Writer().U8(r.Ch).I64(r.Base).I16(r.No).S("").I16(4).B(r.Playing).B(false), r));
        void LobbyMod(Room r) => ToLobby(Msg.ModField, LobbyUsers(new Writer().U8(r.Ch).I16(r.No).B(r.Playing), r).I64(r.Base));

        bool HandleRoom(Session s, Msg id, Reader rd)
        {
            User u = s.User;
            switch (id)
            {
                case Msg.MultiInfo:
                    Send(s, Msg.MultiInfoAck, new Writer().I16(0).I32(u.MGames).I32(u.MWins).I32(u.MStreak).I32(u.MScore)
                        .I32(1 + users.Values.Count(o => o.MScore > u.MScore)));
                    return true;
                case Msg.FieldList:
                    {
                        // Pages of 20; a page of 20 makes the client ask for the next one.
                        s.FieldPage = rd.B() ? s.FieldPage + 1 : 0;
                        var page = rooms.OrderBy(x => x.No).Skip(20 * s.FieldPage).Take(20).ToList();
                        var w = new Writer().I16(page.Count);
                        foreach (var r in page)
                        {
                            w.U8(r.Ch).I64(r.Base).I16(r.No).B(r.Playing).I16(r.Seats.Count(x => x != null));
                            for (int i = 0; i < 4; i++) if (r.Seats[i] != null) w.U8(i).S(CharImgOf(r.Seats[i]));
                        }
                        Send(s, Msg.FieldListAck, w);
                        return true;
                    }
                case Msg.MakeField:
                    {
                        byte tier = (byte)Math.Clamp((int)rd.U8(), 1, 6);
                        if (s.Room != null) { Send(s, Msg.MakeFieldAck, new Writer().I16(4)); return true; }
                        if (u.Money <= TierLimit[tier - 1]) { Send(s, Msg.MakeFieldAck, new Writer().I16(2).I64(u.Money)); return true; }
                        Send(s, Msg.MakeFieldAck, new Writer().I16(0));
                        var r = NewRoom(tier);
                        TakeSeat(s, r);
                        return true;
                    }
                case Msg.QuickJoin:
                    {
                        byte tier = (byte)Math.Clamp((int)rd.U8(), 1, 6);
                        if (s.Room != null) { Send(s, Msg.QuickJoinAck, new Writer().I16(1)); return true; }
                        Send(s, Msg.QuickJoinAck, new Writer().I16(0));
                        if (u.Money < TierLimit[tier - 1]) { Send(s, Msg.JoinFieldAck, new Writer().I16(2).I64(u.Money)); return true; }
                        Room r = rooms.FirstOrDefault(x => x.Ch == tier && !x.Playing && x.Seats.Any(y => y == null || y.Bot));
                        TakeSeat(s, r ?? NewRoom(tier));
                        return true;
                    }
                case Msg.JoinField:
                    {
                        byte ch = rd.U8();
                        short no = rd.I16();
                        Room r = rooms.FirstOrDefault(x => x.No == no);
                        if (s.Room != null) Send(s, Msg.JoinFieldAck, new Writer().I16(4));
                        else if (r == null) Send(s, Msg.JoinFieldAck, new Writer().I16(3));
                        else if (u.Money < TierLimit[r.Ch - 1]) Send(s, Msg.JoinFieldAck, new Writer().I16(2).I64(u.Money));
                        else if (r.Playing || !r.Seats.Any(y => y == null || y.Bot)) Send(s, Msg.JoinFieldAck, new Writer().I16(1));
                        else TakeSeat(s, r);
                        return true;
                    }
                case Msg.ReadyGame:
                    {
                        var r = s.Room;
                        if (r == null) return true;
                        r.Seats[s.Seat].Ready = true;
                        ToRoom(r, Msg.ReadyGameAck, new Writer().U8(s.Seat));
                        TryStart(r);
                        return true;
                    }
                case Msg.ChangeCard:
                    {
                        var r = s.Room;
                        bool pass = rd.B();
                        int n = rd.U8();
                        var tiles = Enumerable.Range(0, n).Select(_ => (int)rd.U8()).ToList();
                        bool allPass = rd.B();
                        if (r == null || !r.Playing || r.Turn != s.Seat) return true;
                        if (pass) { if (!r.Lead) Pass(r); return true; } // a lead cannot be passed: the turn's timeout plays it
                        var hand = r.Seats[s.Seat].Tiles;
                        if (n < 1 || n > 5 || tiles.Distinct().Count() != n || !tiles.All(hand.Contains))
                        {
                            Send(s, Msg.ChangeCardAck, new Writer().I16(1));
                            return true;
                        }
                        Play(r, tiles, allPass);
                        return true;
                    }
                case Msg.ReserveQuit:
                    {
                        var r = s.Room;
                        if (r == null) return true;
                        var x = r.Seats[s.Seat];
                        x.ReserveQuit = !x.ReserveQuit;
                        ToRoom(r, Msg.ReserveQuitAck, new Writer().U8(s.Seat).B(x.ReserveQuit));
                        return true;
                    }
                case Msg.Leave:
                    Send(s, Msg.LeaveAck, new Writer().I16(0));
                    LeaveRoom(s, true);
                    return true;
                case Msg.MacroChat:
                    {
                        var w = new Writer().S(u.Nick).I16(u.Sex).I32(rd.I32());
                        if (s.Room != null) ToRoom(s.Room, Msg.MacroChatAck, w); else Send(s, Msg.MacroChatAck, w);
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Seats a client: an empty seat, else a stand-in's (who leaves with 1004). Then 1003 to the
        /// others, 517 and 1001 to the joiner (517 first: 1001 fills the seats 517 sets up), and the
        /// room's change to the lobby.
        /// </summary>
        void TakeSeat(Session s, Room r)
        {
            bool isNew = r.Seats.All(x => x == null);
            int seat = Array.FindIndex(r.Seats, x => x == null);
            if (seat < 0)
            {
                seat = Array.FindIndex(r.Seats, x => x.Bot);
                r.Seats[seat] = null;
                ToRoom(r, Msg.RemoveUser, new Writer().U8(seat));
            }
            var me = new SeatInfo { S = s, U = s.User, JoinTime = Now };
            r.Seats[seat] = me;
            s.Room = r;
            s.Seat = seat;
            ToRoom(r, Msg.AddUser, SeatFields(new Writer().U8(seat), me), s);
            Send(s, Msg.JoinFieldAck, new Writer().I16(0).I64(r.Base).I16(r.No).U8(seat).I64(TierLimit[r.Ch - 1] * 10).B(false));
            var w = new Writer().U8(r.Seats.Count(x => x != null));
            for (int i = 0; i < 4; i++) if (r.Seats[i] != null) SeatFields(w.U8(i), r.Seats[i]);
            Send(s, Msg.FieldInfo, w);
            if (isNew) LobbyAdd(r); else LobbyMod(r);
        }

        /// <summary>A client leaves (1005) or drops. In a hand its seat goes on as a stand-in player until the hand ends.</summary>
        void LeaveRoom(Session s, bool told)
        {
            Room r = s.Room;
            if (r == null) return;
            int seat = s.Seat;
            var x = r.Seats[seat];
            s.Room = null;
            s.Seat = -1;
            if (told) Send(s, Msg.RemoveUser, new Writer().U8(seat));
            if (r.Playing)
            {
                x.Id = x.U.Id; x.Nick = x.U.Nick; x.Photo = WebBase + "/photo/me.png"; x.Money = x.U.Money; x.Level = x.U.Level; x.Sex = x.U.Sex; x.CharImg = CharImgOf(x);
                x.S = null;
                x.U = null;
                x.Gone = true;
                if (r.Turn == seat) StandInTurn(r, r.Token, 1);
            }
            else
            {
                r.Seats[seat] = null;
                ToRoom(r, Msg.RemoveUser, new Writer().U8(seat));
            }
            if (!r.Clients().Any()) CloseRoom(r);
            else { LobbyMod(r); TryStart(r); }
        }

        /// <summary>A room without clients goes (513), unless it is a standing one: that one waits again.</summary>
        void CloseRoom(Room r)
        {
            r.Token++;
            r.Playing = false;
            if (r.Standing)
            {
                foreach (var x in r.Seats) if (x != null) { x.Tiles.Clear(); x.Ready = false; }
                for (int i = 0; i < 4; i++) if (r.Seats[i] != null && r.Seats[i].Gone) r.Seats[i] = null;
                LobbyMod(r);
                return;
            }
            rooms.Remove(r);
            ToLobby(Msg.DelField, new Writer().U8(r.Ch).I16(r.No));
        }

        /// <summary>A hand starts 5 s (the client's ready count) after every seated client is ready, so another may still join.</summary>
        void TryStart(Room r)
        {
            if (r.Playing || !r.Clients().Any() || r.Clients().Any(x => !x.Ready)) return;
            int token = ++r.Token;
            Later(5 * Pace, () => { if (r.Token == token && rooms.Contains(r) && !r.Playing && r.Clients().Any() && r.Clients().All(x => x.Ready)) StartHand(r); });
        }

        /// <summary>
        /// Stand-in players take the empty seats (1003), 1010 starts the hand, 1022 names the
        /// leader (the seat holding the 3 of CLOUD), and every client gets each seat's 13 tiles
        /// (1011). The leader's turn (1012) follows once the deal has been shown.
        /// </summary>
        void StartHand(Room r)
        {
            for (int i = 0; i < 4; i++)
                if (r.Seats[i] == null)
                {
                    r.Seats[i] = NewBot();
                    ToRoom(r, Msg.AddUser, SeatFields(new Writer().U8(i), r.Seats[i]));
                }
            var deck = Enumerable.Range(0, 52).OrderBy(_ => rnd.Next()).ToList();
            for (int i = 0; i < 4; i++)
            {
                var x = r.Seats[i];
                x.Ready = false;
                x.ReserveQuit = false;
                x.Tiles = deck.Skip(13 * i).Take(13).ToList();
            }
            r.Playing = true;
            int leader = Array.FindIndex(r.Seats, x => x.Tiles.Contains(CloudThree));
            ToRoom(r, Msg.GameStart, new Writer().I16(0).I64(r.Base));
            ToRoom(r, Msg.ChangeDealer, new Writer().U8(leader));
            for (int i = 0; i < 4; i++)
            {
                var w = new Writer().U8(i).B(false).U8(13);
                foreach (int t in r.Seats[i].Tiles) w.U8(t);
                ToRoom(r, Msg.DistCard, w);
            }
            ToLobby(Msg.PlayingField, new Writer().U8(r.Ch).I16(r.No).B(true));
            LobbyMod(r);
            r.Last = leader;
            int token = ++r.Token;
            Later(3 * Pace, () => { if (r.Token == token) GiveTurn(r, leader, true, 0); });
        }

        /// <summary>1012 to the room. A stand-in seat moves after a moment; a client's turn runs out after TurnSeconds.</summary>
        void GiveTurn(Room r, int seat, bool lead, double wait)
        {
            r.Turn = seat;
            r.Lead = lead;
            int token = ++r.Token;
            ToRoom(r, Msg.OrderChangeCard, new Writer().U8(seat).B(lead));
            if (r.Seats[seat].Bot) StandInTurn(r, token, wait + 1);
            else Later(wait + TurnSeconds + (lead ? 5 : 0), () => { if (r.Token == token) StandInMove(r); });
        }

        void StandInTurn(Room r, int token, double wait) =>
            Later(wait * Pace, () => { if (r.Token == token && r.Playing) StandInMove(r); });

        /// <summary>A stand-in's move, also a client's when its turn runs out: pass, or lead the weakest tile.</summary>
        void StandInMove(Room r)
        {
            if (!r.Lead) { Pass(r); return; }
            // Strength: 3 < 4 < ... < 13 < 1 < 2, then CLOUD < STAR < MOON < SUN.
            int weakest = r.Seats[r.Turn].Tiles.OrderBy(t => ((t % 13 + 1) <= 2 ? t % 13 + 14 : t % 13 + 1) * 4 + (3 - t / 13)).First();
            Play(r, new List<int> { weakest }, false);
        }

        void Pass(Room r)
        {
            int seat = r.Turn;
            ToRoom(r, Msg.ChangeCardAck, new Writer().I16(0).U8(seat).B(true));
            int next = (seat + 1) % 4;
            GiveTurn(r, next, next == r.Last, 0);
        }

        /// <summary>1014 to the whole room, the player included. An all-pass play leads again after the client's 4.5 s show.</summary>
        void Play(Room r, List<int> tiles, bool allPass)
        {
            int seat = r.Turn;
            var x = r.Seats[seat];
            x.Tiles.RemoveAll(tiles.Contains);
            var w = new Writer().I16(0).U8(seat).B(false).U8(0).U8(0).U8(tiles.Count);
            foreach (int t in tiles) w.U8(t);
            ToRoom(r, Msg.ChangeCardAck, w.B(allPass));
            r.Last = seat;
            if (x.Tiles.Count == 0) EndHand(r, seat);
            else if (allPass) GiveTurn(r, seat, true, 4.5);
            else GiveTurn(r, (seat + 1) % 4, false, 0);
        }

        /// <summary>
        /// Each seat scores its tiles left times 2 per 2 held, ranks by score (the winner first),
        /// and pays every other seat the score gap times the tile price. Each client gets 530
        /// (money, exp, level) before 1021 (every seat's result); reserved quitters are removed
        /// (1004), and 1028 calls the next hand after the client's result show.
        /// </summary>
        void EndHand(Room r, int winner)
        {
            r.Playing = false;
            r.Token++;
            var seats = r.Seats;
            int[] score = seats.Select(x => x.Tiles.Count << x.Tiles.Count(t => t % 13 == 1)).ToArray();
            var order = Enumerable.Range(0, 4).OrderBy(i => i == winner ? -1 : score[i]).ThenBy(i => i).ToList();
            var result = new Writer().U8(4);
            foreach (int i in Enumerable.Range(0, 4))
            {
                var x = seats[i];
                int rank = order.IndexOf(i) + 1, points = new[] { 3, 1, -1, -3 }[rank - 1];
                long delta = Enumerable.Range(0, 4).Sum(j => (long)(score[j] - score[i]) * r.Base), exp = 0;
                if (x.Bot) x.Money = Math.Max(0, x.Money + delta);
                else
                {
                    User u = x.U;
                    u.Money = Math.Max(0, u.Money + delta);
                    exp = ExpForRank[rank - 1];
                    u.AddExp(exp);
                    u.MGames++;
                    u.MScore += points;
                    if (rank == 1) { u.MWins++; u.MStreak++; u.MBest = Math.Max(u.MBest, u.MStreak); } else u.MStreak = 0;
                    Send(x.S, Msg.MultiUpdate, new Writer().I16(0).I64(u.Money).I64(u.Exp).I16(u.Level).I64(User.ExpMaxFor(u.Level))
                        .I32(0).I32(u.MStreak).I32(u.MBest).I32(0).I32(0).I32(0).I64(0).I64(0).I64(0));
                }
                result.S(x.Bot ? x.Id : x.U.Id).S(x.Bot ? x.Nick : x.U.Nick).U8(i).B(rank == 1).U8(rank).I64(delta).I64(MoneyOf(x))
                      .I32(points).I64(exp).I16(x.Bot ? x.Level : x.U.Level).I16(score[i]).U8(x.Tiles.Count(t => t % 13 == 1)).U8(x.Tiles.Count);
                foreach (int t in x.Tiles) result.U8(t);
            }
            ToRoom(r, Msg.GameResult, result);
            ToLobby(Msg.PlayingField, new Writer().U8(r.Ch).I16(r.No).B(false));
            foreach (var x in r.Clients().Where(x => x.ReserveQuit).ToList()) LeaveRoom(x.S, true);
            for (int i = 0; i < 4; i++) if (seats[i] != null && seats[i].Gone) { seats[i] = null; ToRoom(r, Msg.RemoveUser, new Writer().U8(i)); }
            if (!rooms.Contains(r) || !r.Clients().Any()) return;
            LobbyMod(r);
            int token = ++r.Token;
            Later(13 * Pace, () => { if (r.Token == token && !r.Playing) ToRoom(r, Msg.ReadyNextGame, new Writer()); });
        }
    }
}
