/*
 * Picks the cards a computer player puts down, as a single, pair, triple or five-card made
 * combination, using counts of the hand's numbers and suits held in static fields.
 * GetHighJokboLowPai leads a turn and GetHighPaiThan answers the combination on the table. Both
 * sort the hand, rebuild the counts and the flush suit, and then call finder methods that read
 * that shared state. The finders therefore depend on one of these two methods having counted the
 * same hand first. Numbers are scanned from 3 up to 13 and then 1 and 2, so 1 and 2 rank as the
 * strongest numbers. Most finders return the weakest combination that fits, or null when none
 * does.
 */
using System;
using System.Linq;
using UnityEngine;
public class AIBot
{
    private static string TAG = "AIBot";

    /// <summary>
    /// Count of held cards per number, indexed by the number itself. A 1 or 2 is counted a second
    /// time at index 14 or 15, so upward scans from 3 to 15 reach them last, as the strongest
    /// numbers.
    /// </summary>
    private static int[] m_aNumOfNumber;
    /// <summary>
    /// Count of held cards per suit, indexed by the suit's integer value. It is used only to notice
    /// a suit that reaches five cards.
    /// </summary>
    private static int[] m_aNumOfmuni;

    /// <summary>
    /// Suit of the first suit seen with five cards while counting, or NONE. The one-argument
    /// GetFlush builds its flush from this suit alone.
    /// </summary>
    private static E_MUNI m_Plush = E_MUNI.NONE;

    /// <summary>
    /// Chooses what to lead with. It counts the hand, then tries a made hand, a triple, a pair and
    /// a single in that order and returns the first one found, so a made hand wins over smaller
    /// combinations whenever the hand has one.
    /// </summary>
    public static Jokbo GetHighJokboLowPai(PaiList paiList)
    {
        // Sorting comes first because GetSingle and GetFlush read positions. The code treats index
        // 0 as the strongest card and the last index as the weakest.
        paiList.SortPaiByStrong();
        // The counts are static and shared by every finder, so they are reset on each call;
        // otherwise counts from an earlier hand would leak in. A size of 16 covers numbers up to
        // 13 plus the extra slots for 1 and 2 at 14 and 15.
        m_Plush = E_MUNI.NONE;

        m_aNumOfNumber = new int[14+2];
        m_aNumOfmuni = new int[4];
        
        foreach (Pai pai in paiList)
        {
            m_aNumOfNumber[pai.m_nNumber]++;
            if (pai.m_nNumber == 1 || pai.m_nNumber == 2)
            {
                // For example, a 2 raises both index 2 and index 15. Upward scans see it above 13,
                // while the low straight windows still find it at position 2.
                m_aNumOfNumber[pai.m_nNumber + 13]++;
            }

            m_aNumOfmuni[(int)pai.m_eMuni]++;
            // Only the first suit to reach five is kept; a second suit that also reaches five is
            // ignored.
            if (m_Plush == E_MUNI.NONE && m_aNumOfmuni[(int)pai.m_eMuni] >= 5)
            {
                m_Plush = pai.m_eMuni;
                GD.LOG(TAG, "plush is" + m_Plush);

            }
        }

        Jokbo jokbo = null;

        //메이드 족보 일경우
        jokbo = GetMade(paiList);
        // GetMade returns null for hands under five cards, so short hands fall through to the
        // smaller combinations.
        if (jokbo != null) return jokbo;

        jokbo = GetTriple(paiList);
        if (jokbo != null) return jokbo;

        //제일 약한 페어 찾아서 낸다
        jokbo = GetDouble(paiList);
        if (jokbo != null) return jokbo;

        //제일 약한 싱글 찾아서 낸다
        jokbo = GetSingle(paiList);
        if (jokbo != null) return jokbo;


        GD.E_LOG(TAG, "선턴에 낼 패를 못 찿았음.");
        return jokbo;
    }

    /// <summary>
    /// Finds the weakest number held three or more times and returns three of its cards, or null
    /// when no number qualifies. A number held four times still gives only three cards.
    /// </summary>
    public static Jokbo GetTriple(PaiList paiList)
    {
        Jokbo jokbo = null;
        //가장 낮은 트리플을 찿고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum = nNumber;
            // Scan positions 14 and 15 stand for 1 and 2 and are mapped back, because cards and
            // the hand use the real numbers.
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 3)
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.TRIPLE, nChecNumNum);
                //무늬는 클라우드 부터 찿아서
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(nChecNumNum, muni);
                    // Suits are tried from CLOUD down to SUN in enum order, and only cards
                    // actually in the hand are added, stopping at three.
                    if (paiList.Contains(pai))
                    {
                        jokbo.Add(pai);
                        if (jokbo.Count == 3) return jokbo;
                    }
                }
            }
        }

        return jokbo;
    }

    /// <summary>
    /// Same scan as GetTriple with a threshold of two, so it returns the weakest pair. A number
    /// held three or four times also qualifies and gives two of its cards.
    /// </summary>
    public static Jokbo GetDouble(PaiList paiList)
    {
        Jokbo jokbo = null;

        //가장 낮은 pair를 찿고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum = nNumber;
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 2)
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.PAIR, nChecNumNum);
                //무늬는 클라우드 부터 찿아서
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(nChecNumNum, muni);
                    if (paiList.Contains(pai))
                    {
                        jokbo.Add(pai);
                        if (jokbo.Count == 2) return jokbo;
                    }
                }
            }
        }

        return jokbo;
    }

    /// <summary>
    /// Returns one card, expecting a hand that is sorted by strength and not empty. The result
    /// holds a new Pai copied from the hand card.
    /// </summary>
    public static Jokbo GetSingle(PaiList paiList)
    {
        Debug.Log("AI bot GetSingle");
        //가장 낮은 싱글을 찿고
        Jokbo jokbo = null;
        //무늬까지 체크가 됨 
        Pai pai;
        // If any of the three other seats has exactly one card left, the strongest card at index 0
        // is played; otherwise the weakest, at the last index, is played.
        if( GameDealer.instance.PlayerFront.m_HandPai.Count == 1 || 
            GameDealer.instance.PlayerLeft.m_HandPai.Count == 1 || 
            GameDealer.instance.PlayerRight.m_HandPai.Count == 1)
        {
            Debug.Log("AI bot daop high pai");
            pai = new Pai(paiList[0].m_nNumber,paiList[0].m_eMuni);
        }else
        {
            pai = new Pai(paiList[paiList.Count - 1].m_nNumber,paiList[paiList.Count - 1].m_eMuni);
        }
        jokbo = new Jokbo(Jokbo.E_TYPE.SINGLE, pai.m_nNumber)
        {
            pai
        };

        return jokbo;

    }

    /// <summary>
    /// Steps the made types in enum order, from STRAIGHT up to just below MAX, and returns the
    /// first made hand found. It returns null for fewer than five cards or when none is found.
    /// </summary>
    public static Jokbo GetMade(PaiList paiList)
    {
        Jokbo jokbo = null;
        if (paiList.Count < 5) return null;

        for (Jokbo.E_MADE_TYPE eType = Jokbo.E_MADE_TYPE.STRAIGHT; eType < Jokbo.E_MADE_TYPE.MAX; eType++)
        {
            jokbo = GetMade(paiList, eType);
            if (jokbo != null) return jokbo;
        }

        return null;
    }

    /// <summary>
    /// Builds one made type. A straight whose five cards share a suit is relabelled STRAIGHT_FLUSH.
    /// The STRAIGHT_FLUSH case itself yields null, so straight flushes come only through the
    /// straight case.
    /// </summary>
    private static Jokbo GetMade(PaiList paiList, Jokbo.E_MADE_TYPE type)
    {
        Jokbo jokbo = null;
        switch (type)
        {
            case Jokbo.E_MADE_TYPE.STRAIGHT:
                jokbo = GetStraight(paiList);
                if (jokbo != null && CheckPlush(jokbo))
                {
                    jokbo.m_eMadeType = Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH;
                }
                break;
            case Jokbo.E_MADE_TYPE.FLUSH:
                jokbo = GetFlush(paiList);
                break;
            case Jokbo.E_MADE_TYPE.FULLHOUSE:
                jokbo = GetFullHouse(paiList);
                break;
            case Jokbo.E_MADE_TYPE.FOURCARDS:
                jokbo = GetFourCards(paiList);
                break;
            case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                break;
        }

        return jokbo;
    }

    /// <summary>
    /// True when cards 0 to 4 all share the suit of card 0. It indexes them directly, so the
    /// combination must hold at least five cards.
    /// </summary>
    public static bool CheckPlush(Jokbo j)
    {
        E_MUNI eMuni = j[0].m_eMuni;

        if (j[1].m_eMuni == eMuni && j[2].m_eMuni == eMuni && j[3].m_eMuni == eMuni && j[4].m_eMuni == eMuni)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds the weakest number held four times, then adds the weakest card of the lowest other
    /// held number as the fifth card. It returns null when no number is held four times.
    /// </summary>
    public static Jokbo GetFourCards(PaiList paiList)
    {
        Jokbo jokbo = null;

        int nCompareNumber = 0;

        //낮은 네장짜리 찿고
        int nChecNumNum = 0;
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 4)//리그 규칙 변경으로 
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FOURCARDS, nChecNumNum);

                //무늬는 상관없이 4장 넣고
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    // The four cards are built from the suit range instead of being looked up in
                    // the hand. This relies on a count of four meaning that number is held in each
                    // suit.
                    Pai pai = new Pai(nChecNumNum, muni);
                    jokbo.Add(pai);
                }
                nCompareNumber = nChecNumNum;
                break;
            }
        }

        // 0 means not found, since every scanned number is at least 1.
        if (nCompareNumber == 0) return null;

        //다른 낮은카드 가져오고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            // The fifth card is the weakest card of the lowest other number. If the hand holds no
            // other number, the result keeps only the four cards.
            if (nChecNumNum != nCompareNumber && m_aNumOfNumber[nChecNumNum] >= 1)//숫자가 다르고 잇으면
            {
                Pai pai = paiList.GetLowPai(nChecNumNum);
                jokbo.Add(pai);
                break;
            }
        }

        return jokbo;
    }

    /// <summary>
    /// Builds the weakest full house: the lowest number held three times, plus the lowest other
    /// number held at least twice. It returns null when either part is missing.
    /// </summary>
    public static Jokbo GetFullHouse(PaiList paiList)
    {
        Jokbo jokbo = null;
        int nCompareNumber = 0;
        int nCompareNumberTwo = 0;

        //낮은 3장짜리 찿고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum;
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 3)
            {
                nCompareNumber = nChecNumNum;
                break;
            }
        }
        if (nCompareNumber == 0) return null;

        //낮은 2장짜리 찿고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum;
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }
            else
            {
                nChecNumNum = nNumber;
            }
            // The pair number may itself be held three or more times; only the triple's number is
            // excluded. For example, triples of 5 and 9 give 5 as the triple and 9 as the pair.
            if (m_aNumOfNumber[nChecNumNum] >= 2 && nChecNumNum != nCompareNumber)
            {
                nCompareNumberTwo = nChecNumNum;
                break;
            }
        }
        if (nCompareNumberTwo == 0) return null;

        jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FULLHOUSE, nCompareNumber);

        //3장 넣는데 무늬 상관없이 
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(nCompareNumber, muni);
            if (paiList.Contains(pai))
            {
                jokbo.Add(pai);
                if (jokbo.Count == 3) break;
            }
        }

        //2장 넣는데 무늬 상관없이 
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(nCompareNumberTwo, muni);
            if (paiList.Contains(pai))
            {
                jokbo.Add(pai);
                // The count reaches 5 after two pair cards, because the triple already added
                // three.
                if (jokbo.Count == 5) break;
            }
            

        }


        return jokbo;
    }

    /// <summary>
    /// Builds the weakest flush of m_Plush by walking the sorted hand from its weakest end and
    /// taking the first five cards of that suit. It returns null when m_Plush is NONE.
    /// </summary>
    public static Jokbo GetFlush(PaiList paiList)
    {
        paiList.SortPaiByStrong();
        GD.LOG(TAG, "GetFlush()" + m_Plush);
        Jokbo jokbo = null;

        if (m_Plush != E_MUNI.NONE)
        {
            // Created with number 0; the real number is set once the fifth card is added.
            jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, 0);

            //낮은 플러쉬 넣고
            for (int i = paiList.Count - 1; i >= 0; i--)
            {
                Pai pai = paiList[i];
                if (pai.m_eMuni == m_Plush)
                {
                    jokbo.Add(pai);
                    if (jokbo.Count == 5)
                    {
                        // The fifth card taken is the strongest of the five, so its number becomes
                        // the flush's number.
                        jokbo.m_nFirstNumber = pai.m_nNumber;
                        return jokbo;
                    }
                }
            }
        }

        return jokbo;
    }

    /// <summary>
    /// Finds the weakest straight. Regular windows of five consecutive numbers start at 3 through
    /// 10, and the one starting at 10 runs from 10 to 13 plus 1 at position 14. Only when none of
    /// them is complete are the windows 2 to 6 and then 1 to 5 tried.
    /// </summary>
    public static Jokbo GetStraight(PaiList paiList)
    {
        Jokbo jokbo = null;
        if (paiList.Count < 5) return null;

        for (int i = 3; i <= 10; i++)
        {
            //T 여부
            if (m_aNumOfNumber[i] != 0 && m_aNumOfNumber[i + 1] != 0 && m_aNumOfNumber[i + 2] != 0 && m_aNumOfNumber[i + 3] != 0 && m_aNumOfNumber[i + 4] != 0)
            {
                int nResultNumber = i + 4;
                // The top of the window is mapped back to a real number. For example, 4 to 8 gives
                // i = 4 and number 8, while the window starting at 10 tops at 14 and is stored as
                // 1.
                if (nResultNumber > 13) nResultNumber -= 13;
                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, nResultNumber);
                for (int j = i; j < i + 5; j++)
                {
                    int nCheckNumNum;
                    if (j > 13)
                    {
                        nCheckNumNum = j - 13;
                    }else
                    {
                        nCheckNumNum = j;
                    }
                    // GetLowPai takes the weakest held card of each number, so stronger cards of
                    // that number stay in the hand.
                    Pai pai = paiList.GetLowPai(nCheckNumNum);
                    jokbo.Add(pai);
                }
                return jokbo;
            }
        }

        for (int i = 2; i >= 1; i--)
        {
            //T 여부
            if (m_aNumOfNumber[i] != 0 && m_aNumOfNumber[i + 1] != 0 && m_aNumOfNumber[i + 2] != 0 && m_aNumOfNumber[i + 3] != 0 && m_aNumOfNumber[i + 4] != 0)
            {
                // Both low windows are recorded with number 2, the strongest number, whichever
                // window matched. They are only reached after every regular window fails.
                int nResultNumber = 2;
                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, nResultNumber);
                for (int j = i; j < i + 5; j++)
                {
                    // These windows use the real numbers 1 to 6 directly, so no mapping is needed.
                    Pai pai = paiList.GetLowPai(j);
                    jokbo.Add(pai);
                }
                return jokbo;
            }
        }

        return null;
    }


    //2번째 턴부터 족보를 가진상태에서 이길려면 어떤걸 내야 하는가. 
    public static Jokbo GetHighPaiThan(PaiList paiList, Jokbo jokbo)
    {
        // Sorting the table combination lets the helpers read its strongest card at index 0. The
        // counting is repeated exactly as in GetHighJokboLowPai because every helper below reads
        // the static counts and m_Plush.
        paiList.SortPaiByStrong();
        jokbo.SortPaiByStrong();

        m_Plush = E_MUNI.NONE;

        m_aNumOfNumber = new int[14+2];
        m_aNumOfmuni = new int[4];
       
        foreach (Pai pai in paiList)
        {
            m_aNumOfNumber[pai.m_nNumber]++;
            if (pai.m_nNumber == 1 || pai.m_nNumber == 2)
            {
                m_aNumOfNumber[pai.m_nNumber + 13]++;
            }

            m_aNumOfmuni[(int)pai.m_eMuni]++;
            if (m_Plush == E_MUNI.NONE && m_aNumOfmuni[(int)pai.m_eMuni] >= 5)
            {
                m_Plush = pai.m_eMuni;
                GD.LOG(TAG, "plush is" + m_Plush);

            }
        }

        Jokbo result = null;

        // Each table type goes only to the helper for that type. An unhandled type or a helper
        // finding nothing leaves the result null.
        switch (jokbo.m_eType)
        {
            case Jokbo.E_TYPE.SINGLE:
                result = GetHighSingleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.PAIR:
                result = GetHighDoubleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.TRIPLE:
                result = GetHighTripleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.MADE:
                result = GetHighMadeThan(paiList, jokbo);
                break;
        }
        return result;
    }
    
    /// <summary>
    /// Tries the table's own made type first and then each later type in enum order, returning the
    /// first answer. Each helper decides for itself whether the table is beaten.
    /// </summary>
    private static Jokbo GetHighMadeThan(PaiList paiList, Jokbo jokbo)
    {
        Jokbo result = null;

        Jokbo.E_MADE_TYPE eType = jokbo.m_eMadeType;

        if (paiList.Count < 5) return null;

        for (Jokbo.E_MADE_TYPE type = eType; type < Jokbo.E_MADE_TYPE.MAX; type++)
        {
            result = GetMade(paiList, type, jokbo);
            if (result != null) return result;
        }

        return null;
    }

    /// <summary>
    /// Unlike the leading version, this dispatch does not relabel a straight as a straight flush.
    /// </summary>
    private static Jokbo GetMade(PaiList paiList, Jokbo.E_MADE_TYPE type, Jokbo jokbo)
    {
        Jokbo result = null;
        switch (type)
        {
            case Jokbo.E_MADE_TYPE.STRAIGHT:
                result = GetStraight(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.FLUSH:
                result = GetFlush(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.FULLHOUSE:
                result = GetFullHouse(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.FOURCARDS:
                result = GetFourCards(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                break;
        }

        return result;
    }

    private static Jokbo GetFourCards(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFourCards()" + m_Plush);

        // S 가 나올수 있으며
        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT ||
            jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FLUSH ||
            jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FULLHOUSE)
        {
            // Four cards beat a straight, flush or full house, so the weakest four cards are
            // enough.
            return GetFourCards(paiList);
        }

        // Any other table type, four cards excepted, cannot be answered here.
        if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FOURCARDS) return null;

        //4카드 족보 보다 높아야하는데
        int nFirstNumber = jokbo.m_nFirstNumber;
        // Table numbers 1 and 2 map to 14 and 15 so the scan starts above them. For example, four
        // 13s start the scan at 14 (four 1s), while four 2s start it at 16 and nothing is found.
        if (nFirstNumber == 1 || nFirstNumber == 2)
        {
            nFirstNumber += 13;
        }
        Jokbo result = null;

        int nCompareNumber = 0;

        //낮은 네장짜리 찿고
        int nChecNumNum = 0;
        //족보숫자에서 +1부터 체크해서 찿는다. [m_nFirstNumber라]
        for (int nNumber = nFirstNumber + 1; nNumber < 14 + 2; nNumber++)
        {
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 4)
            {
                result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FOURCARDS, nChecNumNum);

                //무늬는 상관없이 4장 넣고
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(nChecNumNum, muni);
                    result.Add(pai);
                }
                nCompareNumber = nChecNumNum;
                break;
            }
        }

        if (nCompareNumber == 0) return null;

        //다른 낮은카드 가져오고
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            // The fifth card is chosen as in the leading version: the weakest card of the lowest
            // other number.
            if (nChecNumNum != nCompareNumber && m_aNumOfNumber[nChecNumNum] >= 1)//숫자가 다르고 잇으면
            {
                Pai pai = paiList.GetLowPai(nChecNumNum);
                result.Add(pai);
                break;
            }

        }

        return result;
    }

    /// <summary>
    /// Against a straight or flush any full house wins, so the weakest one is taken. Against a full
    /// house only the triple must be higher than the table's number; the pair can be any number.
    /// </summary>
    private static Jokbo GetFullHouse(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFullHouse()" + m_Plush);

        // S , F 가 나올수 있으며
        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT ||
            jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FLUSH)
        {
            return GetFullHouse(paiList);
        }

        if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FULLHOUSE) return null;

        Jokbo result = null;

        //낮은 3장짜리 찿고
        int nCompareNumber = 0;
        int nCompareNumberTwo = 0;
        // For a full house built by GetFullHouse, this number is its triple's number.
        int nFirstNumber = jokbo.m_nFirstNumber;
        if (nFirstNumber == 1 || nFirstNumber == 2)
        {
            nFirstNumber += 13;
        }
        for (int nNumber = nFirstNumber + 1; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum;
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }
            else
            {
                nChecNumNum = nNumber;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 3)
            {
                nCompareNumber = nChecNumNum;
                break;
            }
        }

        if (nCompareNumber == 0) return null;

        // The pair scan starts from 3 regardless of the table, so the lowest available pair is
        // used.
        for (int nNumber = 3; nNumber < 14 + 2; nNumber++)
        {
            int nChecNumNum;
            if (nNumber == 14 || nNumber == 15)
            {
                nChecNumNum = nNumber - 13;
            }else
            {
                nChecNumNum = nNumber;
            }
            if (m_aNumOfNumber[nChecNumNum] >= 2 && nChecNumNum != nCompareNumber)
            {
                nCompareNumberTwo = nChecNumNum;
                break;
            }
        }

        if (nCompareNumberTwo == 0) return null;

        result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FULLHOUSE, nCompareNumber);

        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(nCompareNumber, muni);
            if (paiList.Contains(pai))
            {
                result.Add(pai);
                if (result.Count == 3) break;
            }
        }

        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(nCompareNumberTwo, muni);
            if (paiList.Contains(pai))
            {
                result.Add(pai);
                if (result.Count == 5) break;
            }
        }
        return result;
    }

    private static Jokbo GetFlush(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFlush()" + m_Plush);
        // S 가 나올수 있으며
        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT)
        {
            // Any flush beats a straight, so the weakest flush is enough.
            return GetFlush(paiList);
        }

        if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FLUSH) return null;
        jokbo.SortPaiByStrong();
        Pai maxPai = jokbo[0];
        Jokbo result = null;

        PaiList sunPaiList = new PaiList(null);
        PaiList moonPaiList = new PaiList(null);
        PaiList starPaiList = new PaiList(null);
        PaiList cloudPaiList = new PaiList(null);

        // The hand is split by suit while walked from its weakest end. Each time a suit list holds
        // five or more cards it is compared with the table again, and the first list that wins is
        // returned.
        for (int i = paiList.Count - 1; i >= 0; i--)
        {
            Pai pai = paiList[i];

            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN: sunPaiList.Add(pai);
                    if (sunPaiList.Count >= 5) result = GetCompareFlush(sunPaiList, jokbo);
                    break;

                case E_MUNI.MOON: moonPaiList.Add(pai);
                    if (moonPaiList.Count >= 5) result = GetCompareFlush(moonPaiList, jokbo);
                    break;

                case E_MUNI.STAR: starPaiList.Add(pai);
                    if (starPaiList.Count >= 5) result = GetCompareFlush(starPaiList, jokbo);
                    break;

                case E_MUNI.CLOUD: cloudPaiList.Add(pai);
                    if (cloudPaiList.Count >= 5) result = GetCompareFlush(cloudPaiList, jokbo);
                    break;
            }
            if (result != null) return result;
        }

        return result;
    }

    /// <summary>
    /// Compares the table flush with one suit's cards, number by number from the strongest down.
    /// The first position that differs decides the outcome. Both lists must hold at least five
    /// cards.
    /// </summary>
    private static Jokbo GetCompareFlush(PaiList paiList, Jokbo jokbo)
    {
        Jokbo result = null;

        paiList.SortPaiByStrong();

        Pai tablePai;
        Pai myPai;
        for (int i = 0; i < 5; i++)
        {
            tablePai = jokbo[i];
            myPai = paiList[i];

            // As the branches read it, 1 means the table card's number is stronger and -1 means
            // the hand's is; any other result moves to the next position.
            int nNumberResult = Pai.CompareByStrong(tablePai.m_nNumber, myPai.m_nNumber);
            if (nNumberResult == 1)
            {//jokbo가 높을때
                return null;
            }else if (nNumberResult == -1)
            {//jokbo가 낮을때 shortstraight는 예외처리
                // The hand wins at position i, so its i+1 strongest cards are kept and the rest
                // come from its weakest end. For example, table 10,9,7,5,4 against 13,6,5,4,3 wins
                // at i = 0 and plays 13,3,4,5,6.
                result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, paiList[0].m_nNumber);
                for (int j = 0; j <= i; j++)
                {
                    Pai pai = paiList[j];
                    result.Add(pai);
                }

                // Filling from the weakest end cannot reuse a kept card, because the list holds at
                // least five cards.
                int k = paiList.Count - 1;
                while (result.Count < 5)
                {
                    Pai pai = paiList[k];
                    result.Add(pai);
                    k--;
                }

                return result;
            }
        }

        //모든 경우에 jokbo가 높지 않으면 null
        tablePai = jokbo[0];
        // All five numbers tie. The top cards are then compared in full, suit included, and the
        // hand plays its five strongest suited cards unless the table's top card is stronger.
        myPai = paiList[0];

        int nResult = Pai.CompareByStrong(tablePai, myPai);

        if (nResult == 1)//내가 더 심할경우
        {
            return null;//
        }

        result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, paiList[0].m_nNumber);
        for (int k = 0; k < 5; k++)
        {
            Pai pai = paiList[k];
            result.Add(pai);
        }

        return result;
    }
    
    //시작번호를 기준으로 족보의 스트레이트로 만들고
    //숫자가 낮을경우 무늬는 낮은것으로
    //숫자가 같을 경우 낮은 숫자의 무늬를 높은것으로 
    private static Jokbo GetStraight(PaiList paiList, Jokbo jokbo)
    {
        // Only a straight can be answered here. nCompareNumber becomes the lowest top number, on
        // the 3 to 15 scale, that an answering straight may have.
        if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.STRAIGHT) return null;

        jokbo.SortPaiByStrong();

        bool bSameTopWins = false;

        Pai maxPai = jokbo[0];
        Pai pai;

        //2,1 은 스트레이트에서 13보다 커야한다. 
        int nCompareNumber = maxPai.m_nNumber;



        if (nCompareNumber == 1 || nCompareNumber == 2)
        {
            nCompareNumber += 13;
        }

        Pai.PaiComparerByStrong comparer = new Pai.PaiComparerByStrong();

        //같은 숫자의 패를 확인하고 밀리면 보다 높은 숫자에 스트레이트를 체크하자.
        pai = paiList.GetHighPai(nCompareNumber);

        // If the hand holds the table's top number and its best card of that number beats the
        // table's top card, a straight with the same top is allowed; otherwise the top must be one
        // higher. For example, table 5 to 9 with a weaker best 9 requires a top of 10, so the scan
        // starts at the window 6 to 10.
        if (pai != null)
        {
            if (comparer.Compare(maxPai, pai) == 1)
            {
                nCompareNumber++;
            }else
            {
                bSameTopWins = true;
            }
        }else
        {
            nCompareNumber++;
        }

        Jokbo result = null;
        if (paiList.Count < 5) return null;
        
        // Starting at nCompareNumber - 4 makes every window tried top at nCompareNumber or above.
        // Once nCompareNumber reaches 15 the start exceeds 10, and only the low windows below
        // remain.
        for (int i = nCompareNumber - 4; i <= 10; i++)
        {
            //T 여부
            if (m_aNumOfNumber[i] != 0 && m_aNumOfNumber[i + 1] != 0 && m_aNumOfNumber[i + 2] != 0 && m_aNumOfNumber[i + 3] != 0 && m_aNumOfNumber[i + 4] != 0)
            {
                int nResultNum = i + 4;
                if (nResultNum > 13) nResultNum -= 13;
                result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, nResultNum);
                for (int j = i; j < i + 5; j++)
                {
                    int nCheckNumNum;
                    if (j > 13)
                    {
                        nCheckNumNum = j - 13;
                    }else
                    {
                        nCheckNumNum = j;
                    }
                    // When this window's top is the table's top number, the stronger cards are picked.
                    if (i + 4 == nCompareNumber && bSameTopWins)//숫자가 같고 bSameTopWins가 true일 경우[faile하였지만 족보 낼수 있다]
                    {
                        pai = paiList.GetHighPai(nCheckNumNum);
                    }
                    else//일반적으로
                    {
                        pai = paiList.GetLowPai(nCheckNumNum);
                    }

                    result.Add(pai);
                }

                return result;
            }
        }

        //A를 1 혹은 14가 아닌 2 skip으로 처리 checknumber가 2보다 작아야한다는 조건 필요
        // Both windows are topped by a 2: none beats a table topped by a stronger 2 (nCompareNumber 16).
        for (int i = 2; i >= 1 && nCompareNumber <= 15; i--)
        {
            //T 여부
            if (m_aNumOfNumber[i] != 0 && m_aNumOfNumber[i + 1] != 0 && m_aNumOfNumber[i + 2] != 0 && m_aNumOfNumber[i + 3] != 0 && m_aNumOfNumber[i + 4] != 0)
            {
                int nResultNum = 2;
                result = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, nResultNum);

                //AD(5)로 스트레이트는 A의 더 높은 무늬이나 AD까지 스트레이트는 A낮은걸로 포함되어있을 가능성도 있다.
                for (int j = i; j < i + 5; j++)
                {
                    // When bSameTopWins, the card of the table's top number is taken as the
                    // stronger held card. In the window that starts at that number, every card is
                    // taken that way.
                    if ((i == maxPai.m_nNumber || j == maxPai.m_nNumber) && bSameTopWins)
                    {
                        pai = paiList.GetHighPai(j);
                    }
                    else
                    {
                        pai = paiList.GetLowPai(j);
                    }

                    result.Add(pai);
                }

                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Triples compare by number only. The scan starts one number above the table's, on the 3 to 15
    /// scale, and returns the weakest higher triple or null. For example, a table triple of 1s
    /// starts the scan at 15, so only a triple of 2 answers.
    /// </summary>
    private static Jokbo GetHighTripleThan(PaiList paiList, Jokbo jokbo)
    {
        jokbo.SortPaiByStrong();
        Pai maxPai = jokbo[0];

        int nNumber = maxPai.m_nNumber;

        if (nNumber == 1 || nNumber == 2)
        {
            nNumber += 13;
        }

        nNumber++;

        Jokbo result = null;
        for (int n = nNumber; n < 14 + 2; n++)
        {
            int nCheckNumNum;
            if (n==14 || n == 15)
            {
                nCheckNumNum = n - 13;
            }else
            {
                nCheckNumNum = n;
            }
            if (m_aNumOfNumber[nCheckNumNum] >= 3)
            {
                result = new Jokbo(Jokbo.E_TYPE.TRIPLE, nCheckNumNum);

                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(nCheckNumNum, muni);
                    if (paiList.Contains(pai))
                    {
                        result.Add(pai);
                        if (result.Count == 3) return result;
                    }
                }
            }
        }

        return result;
    }

    private static Jokbo GetHighDoubleThan(PaiList paiList, Jokbo jokbo)
    {
        jokbo.SortPaiByStrong();
        Pai maxPai = jokbo[0];//Pair가 있으니 100%

        int nNumber = maxPai.m_nNumber;//왜이렇게 귀찮게 넣어주냐면 1,2는 91재외하고 넘어가주려고

        if (nNumber == 1 || nNumber == 2)
        {
            nNumber += 13;
        }

        // When the table's strongest card is SUN, the scan starts one number higher; otherwise the
        // table's own number is tried first. For example, a table pair of 7s topped by MOON starts
        // at 7, and one topped by SUN starts at 8.
        if (maxPai.m_eMuni == E_MUNI.SUN)
        {
            nNumber++;
        }

        Jokbo result = null;
        for (int n = nNumber; n < 14 + 2; n++)
        {
            int nCheckNumNum;
            if (n == 14 || n == 15)
            {
                nCheckNumNum = n - 13;
            }else
            {
                nCheckNumNum = n;
            }
            if (m_aNumOfNumber[nCheckNumNum] >= 2)
            {
                result = new Jokbo(Jokbo.E_TYPE.PAIR, nCheckNumNum);

                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(nCheckNumNum, muni);
                    if (paiList.Contains(pai))
                    {
                        result.Add(pai);
                        if (result.Count == 2) return result;
                    }
                }
            }
        }
        return result;
    }

    
    /// <summary>
    /// Returns a copy of a held card stronger than the table's single card, or null when none
    /// qualifies.
    /// </summary>
    public static Jokbo GetHighSingleThan(PaiList paiList, Jokbo jokbo)
    {
        Debug.Log("AI bot GetHighSingleThan");
        Jokbo result = null;
        Pai.PaiComparerByStrong comparer = new Pai.PaiComparerByStrong();

        if (GameDealer.instance.PlayerFront.m_HandPai.Count == 1 ||
            GameDealer.instance.PlayerLeft.m_HandPai.Count == 1 ||
            GameDealer.instance.PlayerRight.m_HandPai.Count == 1)
        {
            Debug.Log("AI bot daop high pai");

            Pai pai = paiList[0];
            // With any other player down to one card, only the strongest card is tried. If it
            // cannot beat the table, null is returned rather than a weaker card.
            if (Pai.CompareByStrong(pai, jokbo[0]) == 1)
            {
                //3피스 품을때 구찰라서 패리스트에 들어가 잇는 패를 삭제 x
                Pai newPai = new Pai(pai.m_nNumber, pai.m_eMuni);
                result = new Jokbo(Jokbo.E_TYPE.SINGLE, newPai.m_nNumber);
                result.Add(newPai);
                return result;
            }
        }else
        {
            // Otherwise the hand is walked from its weakest card upward, and the first card
            // stronger than the table's is played, so the cheapest winning card is used.
            for (int i = paiList.Count - 1; i >= 0; i--)
            {
                Pai pai = paiList[i];

                if (Pai.CompareByStrong(pai, jokbo[0]) == 1)
                {
                    //3피스 품을때 구찰라서 패리스트에 들어가 잇는 패를 삭제 x
                    Pai newPai = new Pai(pai.m_nNumber, pai.m_eMuni);
                    result = new Jokbo(Jokbo.E_TYPE.SINGLE, newPai.m_nNumber);
                    result.Add(newPai);
                    return result;
                }
            }
        }


        GD.LOG(TAG, "낼 싱글패가 없다니 패스다.");

        return null;
    }

    internal static float GetThinkTime()
    {
        // Unity's float Range can return both ends, so the value lies from 1.0 to 2.0 inclusive.
        return UnityEngine.Random.Range(1.0f, 2.0f);
    }

    /// <summary>
    /// Finds the weakest card by a full scan with CompareByStrong, so it does not depend on the
    /// hand's order. It expects a non-empty hand and returns a copy of that card.
    /// </summary>
    internal static Jokbo GetLowSingle(PaiList paiList)
    {
        Jokbo result = null;

        Pai minPai = new Pai(paiList[0].m_nNumber, paiList[0].m_eMuni);
        Pai pai;

        for (int i = 1; i < paiList.Count; i++)
        {
            pai = new Pai(paiList[i].m_nNumber, paiList[i].m_eMuni);
            // The minimum is replaced only when it is stronger than the current card, so among
            // equal cards the earlier one is kept.
            if (Pai.CompareByStrong(minPai,pai) == 1)
            {
                minPai = pai;
            }
        }

        result = new Jokbo(Jokbo.E_TYPE.SINGLE, minPai.m_nNumber)
        {
            minPai
        };

        return result;
    }
}
