// Stand-in for the game's server (not the real one): the client's packet framing, written here on
// its own. A frame is int16 total size (header included), int16 message id, then the payload
// XORed with 0x71 (the low byte of the client's key 93285745), all little-endian; strings are
// UTF-8 with one 0 terminator and no length. It validates nothing the client does not need.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    /// <summary>The message ids the stand-in reads or writes (the client's COMM_MSG values).</summary>
    enum Msg : short
    {
        Ping = 101, OrderDisconnect = 104,
        CheckIdPw = 209, CheckIdPwAck = 210, CheckLogin = 211, CheckLoginAck = 212, MemberUpdate = 213, MemberUpdateAck = 214,
        NoticeList = 401, NoticeListAck = 402, UserList = 406, UserListAck = 407,
        DiaCount = 412, DiaCountAck = 413, MoneySync = 418, MoneySyncAck = 419,
        PostList = 420, PostListAck = 421, PostConfirm = 422, PostConfirmAck = 423, PostCount = 424, PostCountAck = 425,
        TrophyList = 426, TrophyListAck = 427, TrophyConfirm = 428, TrophyConfirmAck = 429, TrophyCount = 430, TrophyCountAck = 431,
        TrophyConfirmCount = 432, TrophyConfirmCountAck = 433, ShopList = 434, ShopListAck = 435, BuyItem = 436, BuyItemAck = 437,
        CharList = 438, CharListAck = 439, CharSell = 440, CharSellAck = 441, CharEquip = 442, CharEquipAck = 443,
        CharGrow = 446, CharGrowAck = 447, CharSynthesis = 448, CharSynthesisAck = 449, CharNew = 451,
        PackList = 452, PackListAck = 453, PackInject = 454, PackInjectAck = 455, TilePackSet = 456, TilePackSetAck = 457,
        RankSingleMy = 460, RankSingleMyAck = 461, RankSingle = 462, RankSingleAck = 463,
        RankMultiMy = 464, RankMultiMyAck = 465, RankMulti = 466, RankMultiAck = 467,
        GameList = 501, GameListAck = 502, LobbyJoin = 505, LobbyJoinAck = 506, FieldList = 509, FieldListAck = 510,
        AddField = 511, ModField = 512, DelField = 513, MakeField = 514, MakeFieldAck = 515, JoinField = 516, JoinFieldAck = 517,
        QuickJoin = 522, QuickJoinAck = 523, SingleInfo = 524, SingleInfoAck = 525, SingleUpdate = 526, SingleUpdateAck = 527,
        MultiInfo = 528, MultiInfoAck = 529, MultiUpdate = 530, PlayingField = 533, PracticeUpdate = 534, PracticeUpdateAck = 535,
        MacroChat = 701, MacroChatAck = 702, BotMoneyCharge = 801, BotMoneyChargeAck = 802,
        FieldInfo = 1001, AddUser = 1003, RemoveUser = 1004, Leave = 1005, LeaveAck = 1006, ReserveQuit = 1007, ReserveQuitAck = 1008,
        GameStart = 1010, DistCard = 1011, OrderChangeCard = 1012, ChangeCard = 1013, ChangeCardAck = 1014,
        GameResult = 1021, ChangeDealer = 1022, ReadyGame = 1023, ReadyGameAck = 1024, ReadyNextGame = 1028,
    }

    /// <summary>Builds one payload, field by field, in the order the client's handler reads it.</summary>
    class Writer
    {
        readonly List<byte> b = new List<byte>();
        public Writer B(bool v) { b.Add((byte)(v ? 1 : 0)); return this; }
        public Writer U8(int v) { b.Add((byte)v); return this; }
        public Writer I16(int v) { Span<byte> t = stackalloc byte[2]; BinaryPrimitives.WriteInt16LittleEndian(t, (short)v); b.AddRange(t.ToArray()); return this; }
        public Writer I32(int v) { Span<byte> t = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(t, v); b.AddRange(t.ToArray()); return this; }
        public Writer I64(long v) { Span<byte> t = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(t, v); b.AddRange(t.ToArray()); return this; }
        public Writer F64(double v) => I64(BitConverter.DoubleToInt64Bits(v));
        public Writer S(string v) { b.AddRange(Encoding.UTF8.GetBytes(v ?? "")); b.Add(0); return this; }

        public byte[] Frame(Msg id)
        {
            var f = new byte[4 + b.Count];
            BinaryPrimitives.WriteInt16LittleEndian(f, (short)f.Length);
            BinaryPrimitives.WriteInt16LittleEndian(f.AsSpan(2), (short)id);
            for (int i = 0; i < b.Count; i++) f[4 + i] = (byte)(b[i] ^ 0x71);
            return f;
        }
    }

    /// <summary>Reads a request's payload (already XORed back). Past the end it reads zeros, as the client does.</summary>
    class Reader
    {
        readonly byte[] d;
        int p;
        public Reader(byte[] payload) { d = payload; }
        byte Next() => p < d.Length ? d[p++] : (byte)0;
        public bool B() => Next() == 1;
        public byte U8() => Next();
        public short I16() => (short)(Next() | Next() << 8);
        public int I32() => I16() & 0xFFFF | I16() << 16;
        public long I64() => (uint)I32() | (long)I32() << 32;
        public string S()
        {
            int e = Array.IndexOf(d, (byte)0, Math.Min(p, d.Length));
            if (e < 0) return "";
            string s = Encoding.UTF8.GetString(d, p, e - p);
            p = e + 1;
            return s;
        }
    }
}
