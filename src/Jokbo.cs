using System.Collections.Generic;

/// <summary>
/// One played combination: its tiles and its kind. A single, a pair or a triple of one number, or
/// five tiles (MADE): straight, flush, full house, four of a number plus one, straight flush.
/// m_nFirstNumber is the number that ranks it (the set's number, a straight's top, a flush's
/// strongest).
/// </summary>
public class Jokbo : PaiList
{
    private static string TAG = "Jokbo";

    /// <summary>
    /// The value of SINGLE..TRIPLE is the tile count: the wire count is cast to it and the sounds
    /// follow SND_ZOOMIN by it.
    /// </summary>
    public enum E_TYPE
    {
        NONE = 0,
        SINGLE = 1,
        PAIR = 2,
        TRIPLE = 3,
        MADE = 5,
    }

    /// <summary>
    /// Weakest to strongest; a later kind beats any earlier one.
    /// </summary>
    public enum E_MADE_TYPE
    {
        STRAIGHT = 0,
        FLUSH,
        FULLHOUSE,
        FOURCARDS,
        STRAIGHT_FLUSH,
        MAX,
    }

    public E_TYPE m_eType;
    public E_MADE_TYPE m_eMadeType;
    public int m_nFirstNumber;

    public Jokbo(E_TYPE type, int firstNumber)
        : base(null)
    {
        m_eType = type;
        m_nFirstNumber = firstNumber;
    }

    public Jokbo(E_TYPE type, E_MADE_TYPE madeType, int firstNumber)
        : this(type, firstNumber)
    {
        m_eMadeType = madeType;
    }

    public override void LogInfo()
    {
        LogInfo(false);
    }

    public void LogInfo(bool bError)
    {
        string info = (m_eType == E_TYPE.MADE ? m_eMadeType.ToString() : m_eType.ToString())
            + " " + m_nFirstNumber + " " + GetInfo();
        if (bError)
        {
            GD.E_LOG(TAG, info);
        }
        else
        {
            GD.LOG(TAG, info);
        }
    }

    public string GetJokboStr()
    {
        if (m_eType == E_TYPE.MADE)
        {
            return GD.getStr(m_eMadeType);
        }
        return GD.getStr(m_eType);
    }

    /// <summary>
    /// Classifies the tiles. Always a new Jokbo holding the same tiles in the same order; NONE
    /// when they make no combination.
    /// </summary>
    public static Jokbo CheckJokbo(PaiList paiList)
    {
        Jokbo jokbo = Classify(paiList);
        jokbo.AddRange(paiList);
        return jokbo;
    }

    private static Jokbo Classify(PaiList paiList)
    {
        PaiList sorted = paiList.CopyTo();
        sorted.SortPaiByStrong();
        int count = sorted.Count;
        if (count == 0 || count == 4 || count > 5)
        {
            return new Jokbo(E_TYPE.NONE, 0);
        }
        if (count <= 3)
        {
            foreach (Pai pai in sorted)
            {
                if (pai.m_nNumber != sorted[0].m_nNumber) return new Jokbo(E_TYPE.NONE, 0);
            }
            return new Jokbo((E_TYPE)count, sorted[0].m_nNumber);
        }

        // Five tiles. Sorted by strength, the middle tile always belongs to the set of a full house
        // or four cards.
        Dictionary<int, int> numbers = new Dictionary<int, int>();
        bool bFlush = true;
        foreach (Pai pai in sorted)
        {
            int n;
            numbers.TryGetValue(pai.m_nNumber, out n);
            numbers[pai.m_nNumber] = n + 1;
            if (pai.m_eMuni != sorted[0].m_eMuni) bFlush = false;
        }
        int setCount = numbers[sorted[2].m_nNumber];
        int top = GetStraightTop(numbers);

        if (top != 0 && bFlush) return new Jokbo(E_TYPE.MADE, E_MADE_TYPE.STRAIGHT_FLUSH, top);
        if (setCount == 4) return new Jokbo(E_TYPE.MADE, E_MADE_TYPE.FOURCARDS, sorted[2].m_nNumber);
        if (setCount == 3 && numbers.Count == 2) return new Jokbo(E_TYPE.MADE, E_MADE_TYPE.FULLHOUSE, sorted[2].m_nNumber);
        if (bFlush) return new Jokbo(E_TYPE.MADE, E_MADE_TYPE.FLUSH, sorted[0].m_nNumber);
        if (top != 0) return new Jokbo(E_TYPE.MADE, E_MADE_TYPE.STRAIGHT, top);
        return new Jokbo(E_TYPE.NONE, 0);
    }

    /// <summary>
    /// The top number of five distinct numbers in a run, or 0. The runs are 3-7 ... 9-13, 10-1, and
    /// 1-5 and 2-6, which rank by their 2; none wraps past 1 (no J-Q-K-1-2).
    /// </summary>
    private static int GetStraightTop(Dictionary<int, int> numbers)
    {
        if (numbers.Count != 5) return 0;
        int min = 13;
        int max = 1;
        foreach (int n in numbers.Keys)
        {
            if (n < min) min = n;
            if (n > max) max = n;
        }
        if (max - min == 4)
        {
            return min <= 2 ? 2 : max;
        }
        if (numbers.ContainsKey(1) && numbers.ContainsKey(10) && numbers.ContainsKey(11)
            && numbers.ContainsKey(12) && numbers.ContainsKey(13))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 1 when a beats b, -1 when b beats a, 0 when equal or of other kinds (the callers compare
    /// only the same m_eType). Works on sorted copies, so the tiles' order does not matter.
    /// </summary>
    public static int Compare(Jokbo a, Jokbo b)
    {
        if (a.m_eType != b.m_eType) return 0;
        if (a.m_eType == E_TYPE.MADE && a.m_eMadeType != b.m_eMadeType)
        {
            return a.m_eMadeType > b.m_eMadeType ? 1 : -1;
        }
        PaiList ta = a.CopyTo();
        PaiList tb = b.CopyTo();
        ta.SortPaiByStrong();
        tb.SortPaiByStrong();

        switch (a.m_eType)
        {
            case E_TYPE.SINGLE:
            case E_TYPE.PAIR:
                // The strongest tile decides, by number then suit.
                return Pai.CompareByStrong(ta[0], tb[0]);
            case E_TYPE.TRIPLE:
                return Pai.CompareByStrong(ta[0].m_nNumber, tb[0].m_nNumber);
            case E_TYPE.MADE:
                switch (a.m_eMadeType)
                {
                    case E_MADE_TYPE.FLUSH:
                        // Number by number from the strongest; if all are equal, the top suits.
                        for (int i = 0; i < ta.Count && i < tb.Count; i++)
                        {
                            int result = Pai.CompareByStrong(ta[i].m_nNumber, tb[i].m_nNumber);
                            if (result != 0) return result;
                        }
                        return Pai.CompareByStrong(ta[0], tb[0]);
                    case E_MADE_TYPE.FULLHOUSE:
                    case E_MADE_TYPE.FOURCARDS:
                        // The set's number only; the middle tile is always in the set.
                        return Pai.CompareByStrong(ta[2].m_nNumber, tb[2].m_nNumber);
                    default:
                        // Straights: the top tile, by number then suit.
                        return Pai.CompareByStrong(ta[0], tb[0]);
                }
        }
        return 0;
    }
}
