using System.Linq;
using Xunit;

// The rules the games rest on: Jokbo.CheckJokbo, Jokbo.Compare, and the AI's lead and follow.
// Tiles are written number + suit: S sun, M moon, T star, C cloud.
public class TileRulesTests
{
    static PaiList Tiles(string text)
    {
        PaiList list = new PaiList(null);
        foreach (string t in text.Split(' '))
        {
            E_MUNI muni = (E_MUNI)"SMTC".IndexOf(t[t.Length - 1]);
            list.Add(new Pai(int.Parse(t.Substring(0, t.Length - 1)), muni, false));
        }
        return list;
    }

    static string Kind(Jokbo j)
    {
        return j.m_eType == Jokbo.E_TYPE.MADE ? j.m_eMadeType.ToString() : j.m_eType.ToString();
    }

    [Theory]
    [InlineData("9M", "SINGLE", 9)]
    [InlineData("5S 5C", "PAIR", 5)]
    [InlineData("1S 1M 1C", "TRIPLE", 1)]
    [InlineData("3C 4S 5M 6T 7C", "STRAIGHT", 7)]
    [InlineData("12M 1C 10S 13T 11T", "STRAIGHT", 1)]
    [InlineData("1M 2C 3S 4T 5S", "STRAIGHT", 2)]
    [InlineData("3T 9T 13T 6T 1T", "FLUSH", 1)]
    [InlineData("8S 12C 8M 12T 8C", "FULLHOUSE", 8)]
    [InlineData("6S 6M 2C 6T 6C", "FOURCARDS", 6)]
    [InlineData("4T 5T 6T 7T 8T", "STRAIGHT_FLUSH", 8)]
    [InlineData("5S 6S", "NONE", 0)]
    [InlineData("5S 5M 6C", "NONE", 0)]
    [InlineData("5S 5M 5T 5C", "NONE", 0)]
    [InlineData("11S 12M 13T 1C 2S", "NONE", 0)]
    [InlineData("4S 4M 9C 9S 5S", "NONE", 0)]
    [InlineData("7S 7M 7T 2C 9S", "NONE", 0)]
    public void CheckJokbo_ClassifiesEachCombinationAndRefusesTheRest(string tiles, string kind, int first)
    {
        PaiList selection = Tiles(tiles);
        Jokbo jokbo = Jokbo.CheckJokbo(selection);
        Assert.Equal(kind, Kind(jokbo));
        Assert.Equal(first, jokbo.m_nFirstNumber);
        Assert.Equal(selection.ToList(), jokbo.ToList());
    }

    [Theory]
    [InlineData("2C", "1S")]                                  // single: 1 < 2 by number
    [InlineData("5S", "5M")]                                  // single: then by suit
    [InlineData("8C 8S", "8M 8T")]                            // pair: its top tile
    [InlineData("1C 1T 1M", "13S 13M 13T")]                   // triple: number only
    [InlineData("10C 11C 12C 13C 1M", "9S 10S 11S 12S 13M")]  // straight: top number
    [InlineData("1C 2C 3C 4C 5M", "10S 11S 12S 13S 1M")]      // 1-5 ranks by its 2
    [InlineData("3C 4C 5C 6C 7S", "3S 4S 5S 6S 7M")]          // straight: then top suit
    [InlineData("13C 9C 7C 5C 3C", "13S 9S 7S 4S 3S")]        // flush: card by card
    [InlineData("13S 9S 7S 5S 3S", "13M 9M 7M 5M 3M")]        // flush: all equal, top suit
    [InlineData("9C 9T 9M 3C 3T", "8S 8M 8T 2S 2M")]          // full house: the triple
    [InlineData("7C 7T 7M 7S 3C", "6S 6M 6T 6C 2S")]          // four cards: the four
    [InlineData("3C 5C 7C 9C 11C", "10S 11S 12M 13M 1S")]     // a flush above any straight
    [InlineData("3T 4T 5T 6T 7T", "2S 2M 2T 2C 1S")]          // straight flush above four cards
    public void Compare_FirstBeatsSecond(string winner, string loser)
    {
        Jokbo a = Jokbo.CheckJokbo(Tiles(winner));
        Jokbo b = Jokbo.CheckJokbo(Tiles(loser));
        Assert.Equal(1, Jokbo.Compare(a, b));
        Assert.Equal(-1, Jokbo.Compare(b, a));
    }

    [Theory]
    [InlineData("13S 9M 2C 5T 7S", "5T")]                     // no set: the weakest single
    [InlineData("2S 2M 9S 9M 5C", "9S 9M")]                   // the lowest pair
    [InlineData("6S 6M 6C 12S 2C", "6S 6M 6C")]               // a triple before a pair
    [InlineData("3C 4S 5M 6T 7C 7S 10M", "3C 4S 5M 6T 7C")]   // five tiles first, weakest run
    [InlineData("4S 4M 4C 11S 11M 2C", "4S 4M 4C 11S 11M")]   // a full house
    public void AILead_PlaysItsFirstCombination(string hand, string expected)
    {
        PaiList tiles = Tiles(hand);
        Jokbo lead = AI.GetHighJokboLowPai(tiles.CopyTo());
        Assert.NotEqual("NONE", Kind(Jokbo.CheckJokbo(lead)));
        Assert.Equal(Tiles(expected).OrderBy(Pai.PaiToIndex), lead.OrderBy(Pai.PaiToIndex));
    }

    [Theory]
    [InlineData("9C 9S 13M 3C", "9M", "9S")]
    [InlineData("2M 1S 13S", "2S", null)]
    [InlineData("8M 8T 10C 10T 3S", "8S 8C", "10C 10T")]
    [InlineData("12S 12M 12C 4S", "11S 11M 11T", "12S 12M 12C")]
    [InlineData("4C 5C 6S 7C 8T 2S", "3S 4S 5M 6M 7M", "4C 5C 6S 7C 8T")]
    [InlineData("3M 6M 8M 10M 12M 1C", "9S 10S 11C 12C 13C", "3M 6M 8M 10M 12M")]
    [InlineData("13T 9T 7T 5T 4T 3T", "13S 9S 7S 5S 3S", "13T 9T 7T 5T 4T")]
    [InlineData("10S 10M 10C 3S 3M", "9C 9T 9M 1C 1T", "10S 10M 10C 3S 3M")]
    [InlineData("5S 5M 5T 5C 3S", "13S 13M 13T 2C 2T", "5S 5M 5T 5C 3S")]
    [InlineData("5S 5M 5T 5C 3S 1S", "8T 9T 10T 11T 12T", null)]
    [InlineData("3M 4M 5C 6M 7S 7C", "3S 4S 5S 6T 7T", "3M 4M 5C 6M 7S")]
    [InlineData("1C 2M 3S 4T 5C", "2S 3C 4C 5C 6M", null)]                      // its 2 loses to the table's
    [InlineData("1C 2S 2C 3M 4M 5T", "2T 3C 4C 5C 6S", "1C 2S 3M 4M 5T")]        // the 2 that wins
    [InlineData("4C 5C 6C 7C 8C 2S", "3S 4S 5M 6M 7M", "4C 5C 6C 7C 8C")]         // recorded as a straight flush
    public void AIFollow_BeatsTheTableWithALegalPlayOrPasses(string hand, string table, string expected)
    {
        PaiList tiles = Tiles(hand);
        Jokbo onTable = Jokbo.CheckJokbo(Tiles(table));
        Jokbo answer = AI.GetHighPaiThan(tiles.CopyTo(), onTable);
        if (expected == null)
        {
            Assert.Null(answer);
            return;
        }
        Jokbo played = Jokbo.CheckJokbo(answer);
        Assert.Equal(Kind(played), Kind(answer));
        Assert.Equal(onTable.m_eType, played.m_eType);
        Assert.Equal(1, Jokbo.Compare(played, onTable));
        Assert.Equal(Tiles(expected).OrderBy(Pai.PaiToIndex), answer.OrderBy(Pai.PaiToIndex));
    }

    [Theory]
    [InlineData("3M 4M 5C 6M 7S 7C", "3S 4S 5S 6T 7T", "3M 4M 5C 6M 7S")]         // the same top number: its stronger 7
    [InlineData("1C 2S 2C 3M 4M 5T", "2T 3C 4C 5C 6S", "1C 2S 3M 4M 5T")]        // topped by a 2: the 2 that wins
    [InlineData("1C 2M 3S 4T 5C", "2S 3C 4C 5C 6M", null)]                      // its 2 loses to the table's
    public void AIBotFollow_BeatsTheTablesStraightOrPasses(string hand, string table, string expected)
    {
        Jokbo onTable = Jokbo.CheckJokbo(Tiles(table));
        Jokbo answer = AIBot.GetHighPaiThan(Tiles(hand), onTable);
        if (expected == null)
        {
            Assert.Null(answer);
            return;
        }
        Assert.Equal(1, Jokbo.Compare(Jokbo.CheckJokbo(answer), onTable));
        Assert.Equal(Tiles(expected).OrderBy(Pai.PaiToIndex), answer.OrderBy(Pai.PaiToIndex));
    }
}
