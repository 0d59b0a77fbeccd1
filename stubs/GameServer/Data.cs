// Stand-in for the game's server (not the real one): the records it keeps in memory and the plain
// data files in its folder they start from. It validates nothing the client does not need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    /// <summary>A kind of character (data/characters.txt "char" lines).</summary>
    class CharKind
    {
        public int Idx, MaxClass;
        public string Name, Icon;
        public string[] AName = new string[3];
        public long[] Base = new long[3], Grow = new long[3];
        public int[] AType = new int[3];
    }

    /// <summary>One character a user owns. Level 10 is the top; its exp bar reads MAX (expMax 0).</summary>
    class Character
    {
        public long ItemIdx;
        public CharKind Kind;
        public int Class, Lv, Exp;
        public int ExpMax => Lv >= 10 ? 0 : Lv * 100;
        public long Ability(int i) => Kind.Base[i] * Class + Kind.Grow[i] * (Lv - 1);
    }

    class ShopItem { public int Tab, Type, Minutes; public long Idx, Gold, Dia, Price; public string Sku, Name, Desc, Icon, Gives; }
    class Pack { public long Idx, ItemIdx, Start; public string Name, Desc, Icon; public int ClassHigh, ClassLow; public int[] Pool; }
    class Theme { public long Idx, Id; public string Name, Desc, Icon; }
    class Mail { public long Idx, Kind; public string Subject, Contents, Icon, Gives; public Mail Copy() => (Mail)MemberwiseClone(); }
    class Trophy { public long Idx, Max, Value, Amount; public string Subject, Contents, Icon; public int State, RewardType; public Trophy Copy() => (Trophy)MemberwiseClone(); }
    class RankRow { public string List, Nick, Photo; public int No; public long Seq, Money; public short Sex; }

    /// <summary>A player, kept by the serial the client logs in with.</summary>
    class User
    {
        public string Serial, Id, Nick = "", Photo = "";
        public long Seq, Money = 200000, Dia = 50, Exp, CharIdx, Tile = 1001, Table = 901;
        public short Sex, Level = 1;
        public byte LoginType;
        public List<Character> Chars = new List<Character>();
        public Dictionary<long, long> Tickets = new Dictionary<long, long>();
        public List<Mail> Mails = new List<Mail>();
        public List<Trophy> Trophies = new List<Trophy>();
        public HashSet<long> FreeTaken = new HashSet<long>();
        // Single mode: games, wins, streak, tutorial done, challenge level, money won.
        public int SGames, SWins, SStreak;
        public short Training, Destroy;
        public long SMoney;
        // Multi mode: games, wins, streak, best streak, ranking score.
        public int MGames, MWins, MStreak, MBest, MScore;

        /// <summary>Exp is a running total; the next level comes at 50 * level^2.</summary>
        public static long ExpMaxFor(short lv) => 50L * lv * lv;
        public void AddExp(long e) { Exp += e; while (Exp >= ExpMaxFor(Level)) Level++; }
        public Character Equipped => Chars.FirstOrDefault(c => c.ItemIdx == CharIdx);
    }

    /// <summary>The data files, read once at start. Lines are '|' separated; '#' starts a comment line.</summary>
    class Data
    {
        public string Dir;
        public Dictionary<int, CharKind> Kinds = new Dictionary<int, CharKind>();
        public List<int[]> StartChars = new List<int[]>();
        public List<ShopItem> Shop = new List<ShopItem>();
        public List<Pack> Packs = new List<Pack>();
        public List<Theme> Themes = new List<Theme>();
        public List<Mail> Mails = new List<Mail>();
        public List<Trophy> Trophies = new List<Trophy>();
        public List<RankRow> Ranking = new List<RankRow>();
        public List<string[]> Bots = new List<string[]>();

        static IEnumerable<string[]> Rows(string file) =>
            File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('|'));

        public static Data Load(string dir)
        {
            var d = new Data { Dir = dir };
            foreach (var f in Rows(Path.Combine(dir, "characters.txt")))
            {
                if (f[0] == "char")
                {
                    var k = new CharKind { Idx = int.Parse(f[1]), Name = f[2], Icon = f[3], MaxClass = int.Parse(f[4]) };
                    for (int i = 0; i < 3; i++)
                    {
                        k.AName[i] = f[5 + i];
                        k.Base[i] = long.Parse(f[8 + i]);
                        k.Grow[i] = long.Parse(f[11 + i]);
                        k.AType[i] = int.Parse(f[14 + i]);
                    }
                    d.Kinds[k.Idx] = k;
                }
                else d.StartChars.Add(f.Skip(1).Select(int.Parse).ToArray()); // "start|kind|class|lv"
            }
            foreach (var f in Rows(Path.Combine(dir, "shop.txt")))
                d.Shop.Add(new ShopItem { Tab = int.Parse(f[0]), Idx = long.Parse(f[1]), Sku = f[2], Type = int.Parse(f[3]), Name = f[4], Desc = f[5],
                    Gold = long.Parse(f[6]), Dia = long.Parse(f[7]), Price = long.Parse(f[8]), Icon = f[9], Minutes = int.Parse(f[10]), Gives = f[11] });
            foreach (var f in Rows(Path.Combine(dir, "packs.txt")))
            {
                if (f[0] == "ticket")
                    d.Packs.Add(new Pack { Idx = long.Parse(f[1]), ItemIdx = long.Parse(f[2]), Name = f[3], Desc = f[4], Icon = f[5],
                        ClassHigh = int.Parse(f[6]), ClassLow = int.Parse(f[7]), Start = long.Parse(f[8]), Pool = f[9].Split(',').Select(int.Parse).ToArray() });
                else
                    d.Themes.Add(new Theme { Idx = long.Parse(f[1]), Id = long.Parse(f[2]), Name = f[3], Desc = f[4], Icon = f[5] });
            }
            foreach (var f in Rows(Path.Combine(dir, "mail.txt")))
                d.Mails.Add(new Mail { Idx = long.Parse(f[0]), Kind = long.Parse(f[1]), Subject = f[2], Contents = f[3], Icon = f[4], Gives = f[5] });
            foreach (var f in Rows(Path.Combine(dir, "trophies.txt")))
                d.Trophies.Add(new Trophy { Idx = long.Parse(f[0]), Subject = f[1], Contents = f[2], Icon = f[3], Max = long.Parse(f[4]),
                    Value = long.Parse(f[5]), RewardType = int.Parse(f[6]), Amount = long.Parse(f[7]) });
            foreach (var f in Rows(Path.Combine(dir, "ranking.txt")))
                d.Ranking.Add(new RankRow { List = f[0], No = int.Parse(f[1]), Seq = long.Parse(f[2]), Nick = f[3], Money = long.Parse(f[4]), Photo = f[5], Sex = short.Parse(f[6]) });
            // The stand-in players take the English AI names and pictures the client also reads.
            string ai = File.ReadAllText(Path.Combine(dir, "web", "AIName_en.xml"));
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(ai, "<ainame>(.*?)</ainame>\\s*<aipicture>(.*?)</aipicture>"))
                d.Bots.Add(new[] { m.Groups[1].Value, m.Groups[2].Value });
            return d;
        }

        /// <summary>A new user: the starting characters (the first one equipped), tickets, mail and trophies.</summary>
        public void Outfit(User u, Func<long> nextItem)
        {
            foreach (var s in StartChars)
                u.Chars.Add(new Character { ItemIdx = nextItem(), Kind = Kinds[s[0]], Class = s[1], Lv = s[2] });
            u.CharIdx = u.Chars.Count > 0 ? u.Chars[0].ItemIdx : 0;
            foreach (var p in Packs) u.Tickets[p.ItemIdx] = p.Start;
            u.Mails.AddRange(Mails.Select(m => m.Copy()));
            u.Trophies.AddRange(Trophies.Select(t => t.Copy()));
        }
    }
}
