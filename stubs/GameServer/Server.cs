// Stand-in for the game's server (not the real one), on loopback only. HTTP: the five pages the
// client's loaders fetch (server info, stages, AI names, ranking rewards, banners), from the XML
// files in data/web chosen by the request's file name, plus a small picture for any image URL.
// TCP: one port plays both the master and the game server and answers every request the client
// sends, from users, rooms, shop, mail and trophies kept in memory. It validates nothing the
// client does not need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>A client connection, first as master, then as game server.</summary>
    class Session
    {
        public TcpClient Tcp;
        public Stream Stream;
        public User User;
        public Room Room;
        public int Seat = -1, FieldPage;
        public readonly object SendLock = new object();
    }

    public partial class Server
    {
        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }
        /// <summary>Scales the stand-in's own pauses in a room (deal, stand-in turns, next hand); 1 = the client's pace.</summary>
        public double Pace { get; set; } = 1;
        /// <summary>Seconds a client's turn may last before the stand-in plays it (a lead gets 5 more).</summary>
        public double TurnSeconds { get; set; } = 16;
        /// <summary>The version the server info page gives (its {ver}); one above the app's makes the client ask for an update.</summary>
        public int Version { get; set; } = 100;
        public bool Log { get; set; }

        TcpListener http, tcp;
        volatile bool stopped;
        readonly object gate = new object();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Random rnd = new Random();
        Data data;
        string gameCode;
        long nextSeq = 1000, nextItem = 10000;
        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        public static Server Start(int httpPort = 0, int tcpPort = 0)
        {
            var s = new Server();
            string dir = Path.Combine(AppContext.BaseDirectory, "GameServerData");
            if (!Directory.Exists(dir)) dir = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "GameServerData");
            s.data = Data.Load(dir);
            // The game code the game-list reply names is the client's own constant.
            s.gameCode = GD.g_GameCode;
            s.http = new TcpListener(IPAddress.Loopback, httpPort);
            s.http.Start();
            s.HttpPort = ((IPEndPoint)s.http.LocalEndpoint).Port;
            s.tcp = Listen(tcpPort);
            s.TcpPort = ((IPEndPoint)s.tcp.LocalEndpoint).Port;
            s.OpenStandingRooms();
            new Thread(() => s.AcceptLoop(s.http, s.ServeHttp)) { IsBackground = true }.Start();
            new Thread(() => s.AcceptLoop(s.tcp, s.ServeTcp)) { IsBackground = true }.Start();
            return s;
        }

        /// <summary>The client reads the game port as a short, so a free port is picked at or below 32767.</summary>
        static TcpListener Listen(int port)
        {
            for (int i = 0; ; i++)
            {
                var l = new TcpListener(IPAddress.Loopback, port != 0 ? port : new Random().Next(20000, 32768));
                try { l.Start(); return l; }
                catch (SocketException) when (port == 0 && i < 200) { }
            }
        }

        public void Stop()
        {
            stopped = true;
            http.Stop();
            tcp.Stop();
            lock (gate) foreach (var s in sessions.ToList()) s.Tcp.Close();
        }

        void AcceptLoop(TcpListener l, Action<TcpClient> serve)
        {
            while (!stopped)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); } catch { return; }
                new Thread(() => serve(c)) { IsBackground = true }.Start();
            }
        }

        void Say(string text) { if (Log) Console.WriteLine("[GameServer] " + text); }

        /// <summary>Runs an action later under the state lock, unless the stand-in has stopped.</summary>
        void Later(double seconds, Action a) =>
            Task.Delay(TimeSpan.FromSeconds(Math.Max(0, seconds))).ContinueWith(_ => { if (!stopped) lock (gate) a(); });

        // ---------------------------------------------------------------- HTTP

        void ServeHttp(TcpClient c)
        {
            using (c)
            {
                try
                {
                    var st = c.GetStream();
                    var head = new StringBuilder();
                    var buf = new byte[1];
                    while (!head.ToString().EndsWith("\r\n\r\n") && head.Length < 16384 && st.Read(buf, 0, 1) == 1) head.Append((char)buf[0]);
                    string[] line = head.ToString().Split("\r\n")[0].Split(' ');
                    string path = line.Length > 1 ? line[1].Split('?')[0] : "/";
                    string name = Path.GetFileName(Uri.UnescapeDataString(path));
                    byte[] body = Page(name, out string type);
                    Say("GET " + path + (body == null ? " 404" : ""));
                    string status = body == null ? "404 Not Found" : "200 OK";
                    body = body ?? Encoding.UTF8.GetBytes("not found");
                    byte[] h = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                    st.Write(h, 0, h.Length);
                    st.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// A page by the request's file name: "xsetAI.asp" is data/web/xsetAI.xml. {host} and {port}
        /// become this stand-in's address and TCP port (the server info page's master server), {web}
        /// its HTTP base. A .png or .jpg name is a file of that name in data/web, else a 1x1 picture.
        /// </summary>
        byte[] Page(string name, out string type)
        {
            string dir = Path.Combine(data.Dir, "web");
            string ext = Path.GetExtension(name).ToLowerInvariant();
            type = "image/png";
            if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                return File.Exists(Path.Combine(dir, name)) ? File.ReadAllBytes(Path.Combine(dir, name)) : Png;
            type = "text/xml; charset=utf-8";
            string file = Path.Combine(dir, Path.GetFileNameWithoutExtension(name) + ".xml");
            if (name.Length == 0 || !File.Exists(file)) return null;
            return Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{host}", "127.0.0.1")
                .Replace("{port}", TcpPort.ToString()).Replace("{web}", WebBase).Replace("{ver}", Version.ToString()));
        }

        string WebBase => "http://127.0.0.1:" + HttpPort;

        // ---------------------------------------------------------------- TCP

        void ServeTcp(TcpClient c)
        {
            var s = new Session { Tcp = c, Stream = c.GetStream() };
            c.NoDelay = true;
            c.SendTimeout = 5000;
            lock (gate) sessions.Add(s);
            Say("connect " + c.Client.RemoteEndPoint);
            try
            {
                var head = new byte[4];
                while (!stopped && ReadFull(s.Stream, head, 4))
                {
                    int size = BitConverter.ToInt16(head, 0), id = BitConverter.ToInt16(head, 2);
                    if (size < 4) break;
                    var payload = new byte[size - 4];
                    if (!ReadFull(s.Stream, payload, payload.Length)) break;
                    for (int i = 0; i < payload.Length; i++) payload[i] ^= 0x71;
                    lock (gate)
                    {
                        Say("recv " + id + (s.User != null ? " from " + s.User.Id : ""));
                        try { Handle(s, (Msg)id, new Reader(payload)); }
                        catch (Exception e) { Console.Error.WriteLine("[GameServer] " + id + ": " + e); }
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (gate)
            {
                sessions.Remove(s);
                LeaveRoom(s, false);
            }
            c.Close();
        }

        static bool ReadFull(Stream st, byte[] b, int n)
        {
            for (int got = 0; got < n;)
            {
                int r = st.Read(b, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        void Send(Session s, Msg id, Writer w)
        {
            byte[] f = w.Frame(id);
            Say("send " + (int)id + " to " + (s.User?.Id ?? "?"));
            try { lock (s.SendLock) s.Stream.Write(f, 0, f.Length); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        }

        // ---------------------------------------------------------------- requests

        void Handle(Session s, Msg id, Reader r)
        {
            if (s.User == null && id != Msg.CheckIdPw && id != Msg.CheckLogin && id != Msg.GameList)
            {
                Say("request " + id + " before login, ignored");
                return;
            }
            User u = s.User;
            switch (id)
            {
                case Msg.CheckIdPw:
                    {
                        u = Login(s, r.S());
                        u.Photo = r.S();
                        u.LoginType = r.U8();
                        Say("sign-in of " + u.Id + ": login type " + u.LoginType + ", photo " + u.Photo);
                        Send(s, Msg.CheckIdPwAck, new Writer().I16(0));
                        break;
                    }
                case Msg.GameList:
                    Send(s, Msg.GameListAck, new Writer().U8(1).S(gameCode).S("127.0.0.1").I16(TcpPort));
                    break;
                case Msg.CheckLogin:
                    {
                        u = Login(s, r.S());
                        Character eq = u.Equipped;
                        Send(s, Msg.CheckLoginAck, new Writer().I16(0).S(u.Id).S(u.Nick).I64(u.Seq).I16(0).I16(u.Sex).I16(0)
                            .I64(u.CharIdx).S(eq?.Kind.Icon ?? "").I32(eq?.Class ?? 1).I64(u.Tile).I64(u.Money).I64(u.Dia)
                            .I64(u.Exp).I16(u.Level).I64(User.ExpMaxFor(u.Level)).S("stand-in").U8(u.LoginType).I64(u.Table));
                        break;
                    }
                case Msg.MemberUpdate:
                    {
                        short sex = r.I16();
                        string nick = r.S().Trim();
                        if (nick.Length == 0) { Send(s, Msg.MemberUpdateAck, new Writer().I16(2)); break; }
                        if (users.Values.Any(o => o != u && o.Nick == nick)) { Send(s, Msg.MemberUpdateAck, new Writer().I16(1)); break; }
                        u.Sex = sex;
                        u.Nick = nick;
                        Send(s, Msg.MemberUpdateAck, new Writer().I16(0).I16(u.Sex).S(u.Nick));
                        break;
                    }
                case Msg.LobbyJoin:
                    {
                        var w = new Writer().I16(0).I16(6);
                        for (int ch = 1; ch <= 6; ch++) w.I64(rooms.Where(x => x.Ch == ch).Sum(x => x.Clients().Count()));
                        Send(s, Msg.LobbyJoinAck, w);
                        break;
                    }
                case Msg.SingleInfo:
                    Send(s, Msg.SingleInfoAck, new Writer().I16(0).I32(u.SGames).I32(u.SWins).I32(u.SStreak)
                        .I16(u.Training).I16(u.Destroy).I16(50).I64(u.SMoney));
                    break;
                case Msg.SingleUpdate:
                    {
                        int game = r.I32(), rank = r.I32();
                        r.I16();
                        short win = r.I16();
                        long plus = r.I64();
                        u.Money = Math.Max(0, u.Money + plus);
                        u.SMoney += plus;
                        u.SGames = Math.Max(u.SGames + 1, game);
                        if (rank >= 1 && rank <= 4) u.AddExp(ExpForRank[rank - 1]);
                        if (win == 1) { u.SWins++; u.SStreak++; u.Destroy = (short)Math.Min(50, u.Destroy + 1); }
                        else if (rank > 0) u.SStreak = 0;
                        Send(s, Msg.SingleUpdateAck, new Writer().I16(0).I64(u.Money).I64(u.Exp).I16(u.Level).I64(User.ExpMaxFor(u.Level))
                            .I32(0).I32(0).I32(0).I32(0).I64(0).I64(0).I64(0));
                        break;
                    }
                case Msg.PracticeUpdate:
                    if (r.I16() == 1 && u.Training == 0) u.Training = 1;
                    Send(s, Msg.PracticeUpdateAck, new Writer().I16(0));
                    break;
                case Msg.DiaCount:
                    Send(s, Msg.DiaCountAck, new Writer().I64(u.Dia));
                    break;
                case Msg.MoneySync:
                    Send(s, Msg.MoneySyncAck, new Writer().I16(0).I64(u.Money));
                    break;
                case Msg.BotMoneyCharge:
                    u.Money += 100000;
                    Send(s, Msg.BotMoneyChargeAck, new Writer().I64(u.Money));
                    break;
                case Msg.NoticeList:
                    Send(s, Msg.NoticeListAck, new Writer().I16(0));
                    break;
                case Msg.UserList:
                    Send(s, Msg.UserListAck, new Writer().I16(0));
                    break;
                case Msg.Ping:
                    break;

                // Mail and trophies.
                case Msg.PostCount:
                    Send(s, Msg.PostCountAck, new Writer().I32(u.Mails.Count));
                    break;
                case Msg.PostList:
                    {
                        var w = new Writer().I16(u.Mails.Count);
                        foreach (var m in u.Mails) w.I64(m.Idx).I64(m.Kind).S(m.Subject).S(m.Contents).S(m.Icon);
                        Send(s, Msg.PostListAck, w);
                        break;
                    }
                case Msg.PostConfirm:
                    {
                        long idx = r.I64();
                        Mail m = u.Mails.FirstOrDefault(x => x.Idx == idx);
                        if (m != null) { Give(s, m.Gives); u.Mails.Remove(m); }
                        Send(s, Msg.PostConfirmAck, new Writer().I16(m != null ? 0 : 1).I64(idx));
                        break;
                    }
                case Msg.TrophyConfirmCount:
                    Send(s, Msg.TrophyConfirmCountAck, new Writer().I32(u.Trophies.Count(t => t.State == 0 && t.Value >= t.Max)));
                    break;
                case Msg.TrophyCount:
                    Send(s, Msg.TrophyCountAck, new Writer().I32(u.Trophies.Count));
                    break;
                case Msg.TrophyList:
                    {
                        var w = new Writer().I16(u.Trophies.Count);
                        foreach (var t in u.Trophies)
                            w.I64(t.Idx).S(t.Subject).S(t.Contents).S(t.Icon).I64(t.Max).I64(t.Value).I32(t.State).I32(t.RewardType).I64(t.Amount);
                        Send(s, Msg.TrophyListAck, w);
                        break;
                    }
                case Msg.TrophyConfirm:
                    {
                        long idx = r.I64();
                        Trophy t = u.Trophies.FirstOrDefault(x => x.Idx == idx && x.State == 0 && x.Value >= x.Max);
                        if (t != null)
                        {
                            t.State = 1;
                            if (t.RewardType == 3) u.Dia += t.Amount;
                            if (t.RewardType == 4) u.Money += t.Amount;
                        }
                        Send(s, Msg.TrophyConfirmAck, new Writer().I16(t != null ? 0 : 1).I64(idx));
                        break;
                    }

                // Shop.
                case Msg.ShopList:
                    {
                        int tab = r.I32();
                        var items = data.Shop.Where(x => x.Tab == tab).ToList();
                        var w = new Writer().I32(0).I16(items.Count);
                        foreach (var x in items)
                            w.I64(x.Idx).S(x.Sku).I32(1).S(x.Name).S(x.Desc).I32(x.Type).I64(x.Gold).I64(x.Dia).I32(1).I64(x.Price)
                             .S(x.Icon).S("").S("").I32(u.FreeTaken.Contains(x.Idx) ? 1440 : x.Minutes);
                        Send(s, Msg.ShopListAck, w);
                        break;
                    }
                case Msg.BuyItem:
                    {
                        // A purchase whose order id is null leaves that string out, so the item is found by its sku.
                        string sku = r.S();
                        ShopItem x = data.Shop.FirstOrDefault(i => i.Sku == sku);
                        if (x == null) { r.S(); long idx = r.I64(); x = data.Shop.FirstOrDefault(i => i.Idx == idx); }
                        short res = x == null ? (short)1 : x.Dia > u.Dia ? (short)90 : x.Gold > u.Money ? (short)1
                            : u.FreeTaken.Contains(x.Idx) ? (short)2 : (short)0;
                        if (res != 0) { Send(s, Msg.BuyItemAck, new Writer().I64(x?.Idx ?? 0).I16(res)); break; }
                        u.Money -= x.Gold;
                        u.Dia -= x.Dia;
                        if (x.Tab == 3) u.FreeTaken.Add(x.Idx);
                        var news = new List<Character>();
                        Give(s, x.Gives, news);
                        Send(s, Msg.BuyItemAck, new Writer().I64(x.Idx).I16(0).I64(u.Money).I64(u.Dia));
                        foreach (var c in news) Send(s, Msg.CharNew, CharFields(new Writer(), c));
                        break;
                    }

                // Characters.
                case Msg.CharList:
                    {
                        var w = new Writer().I16(u.Chars.Count);
                        foreach (var c in u.Chars) CharFields(w, c);
                        Send(s, Msg.CharListAck, w);
                        break;
                    }
                case Msg.CharSell:
                    {
                        Character c = Own(u, r.I64());
                        if (c == null || c.ItemIdx == u.CharIdx) { Send(s, Msg.CharSellAck, new Writer().I16(1)); break; }
                        long price = (long)(StarPrice[Math.Clamp(c.Class, 0, 6)] * LevPrice[Math.Clamp(c.Lv, 0, 10)]);
                        u.Chars.Remove(c);
                        u.Money += price;
                        Send(s, Msg.CharSellAck, new Writer().I16(0).I64(price));
                        break;
                    }
                case Msg.CharEquip:
                    {
                        Character c = Own(u, r.I64());
                        if (c == null) { Send(s, Msg.CharEquipAck, new Writer().I16(1)); break; }
                        u.CharIdx = c.ItemIdx;
                        Send(s, Msg.CharEquipAck, new Writer().I16(0).I32((int)c.ItemIdx));
                        break;
                    }
                case Msg.CharGrow:
                    Grow(s, r.I64(), new[] { r.I64(), r.I64(), r.I64(), r.I64() }, r.I32());
                    break;
                case Msg.CharSynthesis:
                    Synthesis(s, r.I64(), r.I64(), r.I32());
                    break;
                case Msg.PackList:
                    {
                        int type = r.I32();
                        var w = new Writer().I32(type);
                        if (type == 1)
                        {
                            var packs = data.Packs.Where(p => u.Tickets.GetValueOrDefault(p.ItemIdx) > 0).ToList();
                            w.I16(packs.Count);
                            foreach (var p in packs)
                                w.I64(p.Idx).I64(p.ItemIdx).I64(u.Tickets[p.ItemIdx]).I32(p.ClassHigh).I32(p.ClassLow).S(p.Name).S(p.Desc).S(p.Icon);
                        }
                        else if (type == 2)
                        {
                            w.I16(data.Themes.Count);
                            foreach (var t in data.Themes) w.I64(t.Idx).I64(t.Id).S(t.Name).S(t.Desc).S(t.Icon);
                        }
                        else w.I16(0);
                        Send(s, Msg.PackListAck, w);
                        break;
                    }
                case Msg.PackInject:
                    {
                        long item = r.I64(), want = r.I64();
                        Pack p = data.Packs.FirstOrDefault(x => x.ItemIdx == item);
                        int n = p == null ? 0 : (int)Math.Clamp(Math.Min(want, u.Tickets.GetValueOrDefault(item)), 0, 10);
                        if (p != null) u.Tickets[item] -= n;
                        var news = new List<Character>();
                        for (int i = 0; i < n; i++)
                        {
                            var k = data.Kinds[p.Pool[rnd.Next(p.Pool.Length)]];
                            news.Add(NewChar(u, k, Math.Min(k.MaxClass, rnd.Next(p.ClassLow, p.ClassHigh + 1)), 1));
                        }
                        var w = new Writer().I64(item).I16(n);
                        foreach (var c in news) w.I32(c.Kind.MaxClass).I32(c.Class).S(c.Kind.Icon);
                        Send(s, Msg.PackInjectAck, w);
                        foreach (var c in news) Send(s, Msg.CharNew, CharFields(new Writer(), c));
                        break;
                    }
                case Msg.TilePackSet:
                    {
                        long theme = r.I64();
                        if (theme < 950) u.Table = theme; else u.Tile = theme;
                        Send(s, Msg.TilePackSetAck, new Writer().I16(0));
                        break;
                    }

                // Ranking: the rows of data/ranking.txt, with the user ranked among them by money.
                case Msg.RankSingleMy: MyRank(s, "single", Msg.RankSingleMyAck); break;
                case Msg.RankMultiMy: MyRank(s, "multi", Msg.RankMultiMyAck); break;
                case Msg.RankSingle: RankList(s, "single", Msg.RankSingleAck); break;
                case Msg.RankMulti: RankList(s, "multi", Msg.RankMultiAck); break;

                default:
                    if (!HandleRoom(s, id, r)) Say("no reply for " + (int)id);
                    break;
            }
        }

        static readonly int[] ExpForRank = { 20, 12, 8, 4 };
        // The client's own sale price table (CharacterBagManager): stars, then level.
        static readonly int[] StarPrice = { 0, 1000, 2500, 5000, 10000, 20000, 40000 };
        static readonly float[] LevPrice = { 0.0f, 1.0f, 1.2f, 1.5f, 1.9f, 2.4f, 3.0f, 3.7f, 4.5f, 5.4f, 6.5f };

        /// <summary>Finds or makes the user of this serial and ties it to the session.</summary>
        User Login(Session s, string serial)
        {
            if (!users.TryGetValue(serial, out User u))
            {
                u = new User { Serial = serial, Seq = ++nextSeq };
                u.Id = "user" + u.Seq;
                data.Outfit(u, () => ++nextItem);
                users[serial] = u;
            }
            s.User = u;
            return u;
        }

        static Character Own(User u, long idx) => u.Chars.FirstOrDefault(c => c.ItemIdx == idx);

        Character NewChar(User u, CharKind k, int cls, int lv)
        {
            var c = new Character { ItemIdx = ++nextItem, Kind = k, Class = cls, Lv = lv };
            u.Chars.Add(c);
            return c;
        }

        /// <summary>Applies "gold:N", "dia:N", "char:kind:class" and "ticket:packItem:N" (comma separated).</summary>
        void Give(Session s, string gives, List<Character> news = null)
        {
            User u = s.User;
            foreach (var g in gives.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = g.Split(':');
                long n = long.Parse(f[f.Length - 1]);
                switch (f[0])
                {
                    case "gold": u.Money += n; break;
                    case "dia": u.Dia += n; break;
                    case "ticket": u.Tickets[long.Parse(f[1])] = u.Tickets.GetValueOrDefault(long.Parse(f[1])) + n; break;
                    case "char":
                        var c = NewChar(u, data.Kinds[int.Parse(f[1])], (int)n, 1);
                        if (news != null) news.Add(c); else Send(s, Msg.CharNew, CharFields(new Writer(), c));
                        break;
                }
            }
        }

        /// <summary>One character in the order CharacterUIManager reads it (list, new).</summary>
        static Writer CharFields(Writer w, Character c)
        {
            var k = c.Kind;
            w.I64(c.ItemIdx).I32(k.Idx).S(k.Name).I32(c.Class).I32(c.Lv).I32(k.MaxClass).I32(c.Exp).I32(c.ExpMax)
             .S(k.AName[0]).S(k.AName[1]).S(k.AName[2]).I64(c.Ability(0)).I64(c.Ability(1)).I64(c.Ability(2))
             .I64(k.Grow[0]).I64(k.Grow[1]).I64(k.Grow[2]).S(k.Icon).I32(1).I32(1).I32(1).I32(k.AType[0]).I32(k.AType[1]).I32(k.AType[2]);
            return w;
        }

        /// <summary>
        /// Intensify: each source gives 30 * its stars * its level exp to the target, 1000 gold a
        /// source. Run 0 previews, run 1 does it (sources gone, gold paid). No result is level -1.
        /// </summary>
        void Grow(Session s, long target, long[] src, int run)
        {
            User u = s.User;
            Character t = Own(u, target);
            var srcs = src.Where(x => x != 0).Distinct().Select(x => Own(u, x)).ToList();
            long cost = 1000L * srcs.Count;
            bool ok = t != null && t.Lv < 10 && srcs.Count > 0 && srcs.All(c => c != null && c != t && c.ItemIdx != u.CharIdx)
                      && (run == 0 || u.Money >= cost);
            var w = new Writer().I32(run);
            if (!ok) { Send(s, Msg.CharGrowAck, w.I32(-1).I32(0).I32(0).I32(0).I32(0).I32(0).I64(cost).I64(u.Money)); return; }
            var after = new Character { ItemIdx = t.ItemIdx, Kind = t.Kind, Class = t.Class, Lv = t.Lv, Exp = t.Exp + srcs.Sum(c => 30 * c.Class * c.Lv) };
            while (after.Lv < 10 && after.Exp >= after.ExpMax) { after.Exp -= after.ExpMax; after.Lv++; }
            if (after.Lv >= 10) after.Exp = 0;
            if (run == 1)
            {
                t.Lv = after.Lv;
                t.Exp = after.Exp;
                u.Money -= cost;
                u.Chars.RemoveAll(srcs.Contains);
            }
            Send(s, Msg.CharGrowAck, w.I32(after.Lv).I32(after.Exp).I32(after.ExpMax)
                .I32((int)after.Ability(0)).I32((int)after.Ability(1)).I32((int)after.Ability(2)).I64(cost).I64(run == 1 ? u.Money : u.Money - cost));
        }

        /// <summary>
        /// Promotion: two level-10 characters of the same stars (neither equipped, the target below
        /// its top stars) make one of the target's kind with a star more, at level 1, for 10000
        /// gold a star. Run 0 previews; run 1 does it and pushes the new character (451).
        /// </summary>
        void Synthesis(Session s, long target, long source, int run)
        {
            User u = s.User;
            Character t = Own(u, target), o = Own(u, source);
            long cost = t == null ? 0 : 10000L * t.Class;
            var w = new Writer().I32(run);
            if (t == null || o == null || t == o || t.Lv != 10 || o.Lv != 10 || t.Class != o.Class || t.Class >= t.Kind.MaxClass
                || t.ItemIdx == u.CharIdx || o.ItemIdx == u.CharIdx || (run == 1 && u.Money < cost))
            {
                Send(s, Msg.CharSynthesisAck, w.I32(1));
                return;
            }
            var c = new Character { Kind = t.Kind, Class = t.Class + 1, Lv = 1 };
            if (run == 1)
            {
                u.Chars.Remove(t);
                u.Chars.Remove(o);
                u.Money -= cost;
                c = NewChar(u, t.Kind, t.Class + 1, 1);
            }
            var k = c.Kind;
            Send(s, Msg.CharSynthesisAck, w.I32(0).I64(c.ItemIdx).I32(c.Lv).I32(c.Class).S(k.Name).S(k.Icon).S(k.AName[0]).S(k.AName[1]).S(k.AName[2])
                .I32((int)c.Ability(0)).I32((int)c.Ability(1)).I32((int)c.Ability(2)).I32((int)k.Grow[0]).I32((int)k.Grow[1]).I32((int)k.Grow[2])
                .I64(cost).I64(run == 1 ? u.Money : u.Money - cost));
            if (run == 1) Send(s, Msg.CharNew, CharFields(new Writer(), c));
        }

        string PhotoUrl(string photo) => photo.Length == 0 ? "" : photo.Contains("://") ? photo : WebBase + "/photo/" + photo;

        void MyRank(Session s, string list, Msg reply)
        {
            User u = s.User;
            var rows = data.Ranking.Where(x => x.List == list).ToList();
            int rank = 1 + rows.Count(x => x.Money > u.Money);
            Send(s, reply, new Writer().I32(rank).S(u.Nick).S(u.Photo.Length > 0 ? u.Photo : WebBase + "/photo/me.png")
                .F64(rank * 100.0 / (rows.Count + 1)).I64(u.Money));
        }

        void RankList(Session s, string list, Msg reply)
        {
            var rows = data.Ranking.Where(x => x.List == list).ToList();
            var w = new Writer().I16(rows.Count);
            foreach (var x in rows) w.I32(x.No).I64(x.Seq).S(x.Nick).I64(x.Money).S(PhotoUrl(x.Photo)).I16(x.Sex);
            Send(s, reply, w);
        }
    }
}
