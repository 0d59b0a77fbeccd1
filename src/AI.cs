/*
 * Chooses the cards a computer player plays in a card game ranked by strength, where numbers run
 * from 3 up to 13, then 1, then 2. Each of the two entry points first sorts the hand and rebuilds
 * the static count tables and flush suit. GetHighJokboLowPai then picks a lead for an open turn,
 * and GetHighPaiThan picks an answer to an opponent's Jokbo. The helpers read those tables instead
 * of rescanning the hand, search from the weakest number upward, and return the first Jokbo they
 * can build or null, which means pass. Because the tables are static, a helper called on its own
 * sees whatever hand the last entry call analysed.
 */
using UnityEngine;

//AI 
public class AI
{
    private static string TAG = "AI";

    /// <summary>
    /// Card counts indexed by card number. Numbers 1 and 2 are also counted at 14 and 15, so a scan
    /// of indices 3 to 15 walks the strength order 3..13, 1, 2. The array is null until an entry
    /// method has run.
    /// </summary>
    private static int[] m_aNumOfNumber; //0은 무시, 15는 2
    /// <summary>
    /// Card counts per suit, indexed by (int)m_eMuni across four slots.
    /// </summary>
    private static int[] m_aNumOfmuni;
    /// <summary>
    /// The first suit found with five or more cards in the analysed hand, or NONE.
    /// GetFlush(PaiList) builds a flush only from this suit.
    /// </summary>
    private static E_MUNI m_Plush = E_MUNI.NONE;

    /// <summary>
    /// 선 턴 낼 수 있는것중 가장 높은 조커보 선택
    /// </summary>
    /// <param name="paiList"></param>
    /// <returns></returns>
    public static Jokbo GetHighJokboLowPai(PaiList paiList)
    {
        // GetSingle and the weakest-first walks below treat the last index as the weakest card, so
        // the sort must come before them.
        paiList.SortPaiByStrong();
        m_Plush = E_MUNI.NONE;
        // New arrays on every call keep counts from an earlier hand out of this analysis.
        m_aNumOfNumber = new int[16];
        m_aNumOfmuni = new int[4];
        foreach (Pai pai in paiList)
        {
            m_aNumOfNumber[pai.m_nNumber]++;

            // For example, a 1 raises both index 1 and index 14. Number lookups still find it at
            // 1, and straight windows see it just above 13.
            if (pai.m_nNumber == 1 || pai.m_nNumber == 2)
            {
                m_aNumOfNumber[pai.m_nNumber + 13]++;
            }

            m_aNumOfmuni[(int)pai.m_eMuni]++;
            // Only the first suit to reach five is kept, even if a large hand holds five of a
            // second suit.
            if (m_Plush == E_MUNI.NONE && m_aNumOfmuni[(int)pai.m_eMuni] >= 5)
            {
                m_Plush = pai.m_eMuni;
                GD.LOG(TAG, "plush is" + m_Plush);
            }
        }

        // Order matters: any five-card combination is led before a triple, a triple before a pair,
        // and a pair before a single. The first non-null result wins.
        Jokbo jokbo = null;
        jokbo = GetMade(paiList);
        if (jokbo != null) return jokbo;
        jokbo = GetTriple(paiList);
        if (jokbo != null) return jokbo;
        jokbo = GetDouble(paiList);
        if (jokbo != null) return jokbo;
        jokbo = GetSingle(paiList);
        if (jokbo != null) return jokbo;

        GD.E_LOG(TAG, "선턴에 낼 패를 못 찿았음.");

        return jokbo;
    }

    //선턴 트리플
    public static Jokbo GetTriple(PaiList paiList)
    {
        Jokbo jokbo = null;
        // Indices 14 and 15 map back to numbers 1 and 2, so the lowest-strength number with three
        // cards is found first. For example, i = 14 gives num = 1.
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 3)
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.TRIPLE, num);
                // The counts say how many cards a number has, not which suits. So suits are tried
                // by enum value from CLOUD down to SUN, and only cards the hand Contains are
                // added.
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai newPai = new Pai(num, muni, false);
                    if (paiList.Contains(newPai))
                    {
                        jokbo.Add(newPai);
                        if (jokbo.Count == 3)
                        {
                            return jokbo;
                        }
                    }
                }
            }
        }
        return jokbo;
    }

    //선턴 더블
    public static Jokbo GetDouble(PaiList paiList)
    {
        Jokbo jokbo = null;
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            // Same scan as GetTriple. A number held three or four times also qualifies, so a
            // triple's number can be led as a pair.
            if (m_aNumOfNumber[num] >= 2)
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.PAIR, num);
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai newPai = new Pai(num, muni, false);
                    if (paiList.Contains(newPai))
                    {
                        jokbo.Add(newPai);
                        if (jokbo.Count == 2)
                        {
                            return jokbo;
                        }
                    }
                }
            }
        }
        return jokbo;
    }

    //선턴 싱글
    public static Jokbo GetSingle(PaiList paiList)
    {
        Jokbo jokbo = null;
        // After the sort in GetHighJokboLowPai this is the weakest card. The hand must be
        // non-empty, because Count - 1 is read directly.
        Pai pai = new Pai(paiList[paiList.Count - 1].m_nNumber, paiList[paiList.Count - 1].m_eMuni, false);
        jokbo = new Jokbo(Jokbo.E_TYPE.SINGLE, pai.m_nNumber);
        jokbo.Add(pai);
        return jokbo;
    }

    /// <summary>
    /// 역이 되는것 낼 것
    /// </summary>
    /// <param name="paiList"></param>
    /// <returns></returns>
    public static Jokbo GetMade(PaiList paiList)
    {
        Jokbo jokbo = null;
        // No five-card type can be built from fewer than five cards.
        if (paiList.Count < 5)
            return null;

        // Types are tried in enum order from STRAIGHT up to, but not including, MAX, and the first
        // one found is returned.
        for (Jokbo.E_MADE_TYPE type = Jokbo.E_MADE_TYPE.STRAIGHT; type < Jokbo.E_MADE_TYPE.MAX; type++)
        {
            jokbo = GetMade(paiList, type);
            if (jokbo != null) return jokbo;
        }
        return null;
    }

    private static Jokbo GetMade(PaiList paiList, Jokbo.E_MADE_TYPE type)
    {
        Jokbo jokbo = null;
        switch (type)
        {
            case Jokbo.E_MADE_TYPE.STRAIGHT:
                jokbo = GetStraight(paiList);
                if (jokbo != null)
                {
                    // A straight whose five cards share one suit is relabelled as a straight flush
                    // instead of being searched for separately.
                    if (CheckPlush(jokbo))
                    {
                        jokbo.m_eMadeType = Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH;
                    }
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
            // This case gives null, because the STRAIGHT case above already produces straight
            // flushes.
            case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                //스트레이트 밸류가 양수면 이미 위에서 선택됨, 무의미, except 조커가 들어옴
                break;
        }
        return jokbo;
    }

    /// <summary>
    /// Needs at least five cards in j. The suits of the first five are compared with the first
    /// card's suit.
    /// </summary>
    public static bool CheckPlush(Jokbo j)
    {
        E_MUNI muni = j[0].m_eMuni;
        if ((j[1].m_eMuni == muni) &&
              (j[2].m_eMuni == muni) &&
           (j[3].m_eMuni == muni) && (j[4].m_eMuni == muni))
        {
            return true;
        }
        return false;
    }

    public static Jokbo GetFourCards(PaiList paiList)
    {
        Jokbo jokbo = null;
        // 0 means not found. The scan only yields the numbers 1 to 13, so 0 cannot be a real
        // result.
        int firstFourCardsNum = 0;
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 4)
            {
                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FOURCARDS, num);
                // One card of each suit is added, from CLOUD down to SUN, without checking the
                // hand with Contains.
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(num, muni, false);
                    jokbo.Add(pai);
                }
                firstFourCardsNum = num;
                break;
            }
        }
        if (firstFourCardsNum == 0)
        {
            return null;
        }
        // The fifth card is the weakest other number held, taken with GetLowPai. If no other
        // number is held, the Jokbo keeps four cards. For example, 6,6,6,6,4,K gives four 6s plus
        // the 4.
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if ((num != firstFourCardsNum && m_aNumOfNumber[num] >= 1))
            {
                Pai pai = paiList.GetLowPai(num);
                jokbo.Add(pai);
                break;
            }
        }
        return jokbo;
    }

    public static Jokbo GetFullHouse(PaiList paiList)
    {
        Jokbo jokbo = null;
        int firstNum = 0;
        int secondNum = 0;

        // Finds the lowest-strength number held three or more times. Its cards are only added
        // after a pair is also found.
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 3)
            {
                firstNum = num;
                break;
            }
        }
        if (firstNum == 0)
        {
            return null;
        }
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            // The pair may come from a number held three times. For example, 4,4,4,7,7,7 gives
            // three 4s and two of the 7s.
            if ((m_aNumOfNumber[num] >= 2) && (num != firstNum))
            {
                secondNum = num;
                break;
            }
        }

        if (secondNum == 0)
        {
            return null;
        }

        jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FULLHOUSE, firstNum);
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(firstNum, muni, false);
            if (paiList.Contains(pai))
            {
                jokbo.Add(pai);
                if (jokbo.Count == 3)
                {
                    break;
                }
            }
        }
        // The Jokbo already holds three cards, so this loop stops once it reaches five.
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(secondNum, muni, false);
            if (paiList.Contains(pai))
            {
                jokbo.Add(pai);
                if (jokbo.Count == 5)
                {
                    break;
                }
            }
        }

        return jokbo;
    }

    public static Jokbo GetFlush(PaiList paiList)
    {
        // Sorted again because this method is also called directly from GetFlush(PaiList, Jokbo)
        // and walks the list from its weakest end.
        paiList.SortPaiByStrong();
        GD.LOG(TAG, "GetFlush()" + m_Plush);

        Jokbo jokbo = null;
        if (m_Plush != E_MUNI.NONE)
        {
            // The first number starts at 0 and is set only when the fifth card is added.
            jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, 0);
            // Walking from the weakest end picks the five weakest cards of the flush suit, so the
            // fifth is the strongest of them. For example, suit cards K,9,7,5,4,3 give 3,4,5,7,9
            // with first number 9.
            for (int i = paiList.Count - 1; i >= 0; i--)
            {
                Pai pai = paiList[i];
                if (pai.m_eMuni == m_Plush)
                {
                    jokbo.Add(pai);
                    if (jokbo.Count == 5)
                    {
                        jokbo.m_nFirstNumber = pai.m_nNumber;
                        return jokbo;
                    }
                }
            }
        }
        // This is null when m_Plush is NONE.
        return jokbo;
    }


    /// <summary>
    /// 스트레이트 낼 것 
    /// </summary>
    /// <param name="paiList"></param>
    /// <returns></returns>
    public static Jokbo GetStraight(PaiList paiList)
    {
        Jokbo jokbo = null;
        if (paiList.Count < 5) return null;

        // Windows start at 3 through 10, so their tops run from 7 up to index 14, which is number
        // 1. A window reaching index 15 is never checked here. For example, 10,11,12,13,1 matches
        // at i = 10, with top 14 stored as 1.
        for (int i = 3; i <= 10; i++)
        {
            if (m_aNumOfNumber[i] != 0 &&
             m_aNumOfNumber[i + 1] != 0 &&
              m_aNumOfNumber[i + 2] != 0 &&
               m_aNumOfNumber[i + 3] != 0 &&
                m_aNumOfNumber[i + 4] != 0)
            {
                int num = i + 4;
                if (num > 13)
                {
                    num -= 13;
                }
                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, num);

                Pai pai; int number;
                for (int j = i; j < i + 5; j++)
                {
                    if (j > 13)
                    {
                        number = j - 13;
                    }
                    else
                    {
                        number = j;
                    }
                    // GetLowPai takes the weak card of each number, keeping stronger copies in the
                    // hand.
                    pai = paiList.GetLowPai(number);
                    jokbo.Add(pai);
                }
                return jokbo;
            }
        }

        // The low windows 2–6 and then 1–5 read indices 1 and 2 directly. Both store 2 as their
        // top, since 2 is the strongest number. For example, 1,2,3,4,5 matches at i = 1 and gets
        // num 2.
        for (int i = 2; i >= 1; i--)
        {
            if (m_aNumOfNumber[i] != 0 &&
             m_aNumOfNumber[i + 1] != 0 &&
              m_aNumOfNumber[i + 2] != 0 &&
               m_aNumOfNumber[i + 3] != 0 &&
                m_aNumOfNumber[i + 4] != 0)
            {
                int num = 2;

                jokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, num);

                Pai pai;
                for (int j = i; j < i + 5; j++)
                {
                    pai = paiList.GetLowPai(j);
                    jokbo.Add(pai);
                }
                return jokbo;
            }
        }

        return null;
    }


    /// <summary>
    /// 상대와 같은 조커보 일 때 높은것 낼 것
    /// </summary>
    /// <param name="paiList"></param>
    /// <param name="jokbo"></param>
    /// <returns></returns>
    public static Jokbo GetHighPaiThan(PaiList paiList, Jokbo jokbo)
    {
        // The opponent's Jokbo is sorted too, so the helpers can read its index 0 as its top card.
        paiList.SortPaiByStrong();
        jokbo.SortPaiByStrong();
        // This analysis must stay identical to the one in GetHighJokboLowPai, because the helpers
        // are shared.
        m_Plush = E_MUNI.NONE;
        m_aNumOfNumber = new int[16];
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

        Jokbo returnJokbo = null;

        // A type not listed leaves returnJokbo null, which means pass.
        switch (jokbo.m_eType)
        {
            case Jokbo.E_TYPE.SINGLE:
                returnJokbo = GetHighSingleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.PAIR:
                returnJokbo = GetHighDoubleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.TRIPLE:
                returnJokbo = GetHighTripleThan(paiList, jokbo);
                break;
            case Jokbo.E_TYPE.MADE:
                returnJokbo = GetHighMadeThan(paiList, jokbo);
                break;
        }
        return returnJokbo;
    }

    private static Jokbo GetHighMadeThan(PaiList paiList, Jokbo jokbo)
    {
        Jokbo returnJokbo = null;
        Jokbo.E_MADE_TYPE type = jokbo.m_eMadeType;
        if (paiList.Count < 5)
            return null;

        // The search starts at the opponent's own type, so only that type and the types after it
        // in enum order are tried. Each helper returns null for an opponent it cannot answer.
        for (Jokbo.E_MADE_TYPE nowType = type;
       nowType < Jokbo.E_MADE_TYPE.MAX;
       nowType++)
        {
            returnJokbo = GetMade(paiList, nowType, jokbo);
            if (returnJokbo != null)
                return returnJokbo;
        }
        return null;
    }

    private static Jokbo GetMade(PaiList paiList, Jokbo.E_MADE_TYPE type, Jokbo jokbo)
    {
        Jokbo returnJokbo = null;
        switch (type)
        {
            case Jokbo.E_MADE_TYPE.STRAIGHT:
                returnJokbo = GetStraight(paiList, jokbo);
                // A winning straight that shares one suit is relabelled the same way as when
                // leading.
                if (returnJokbo != null && CheckPlush(returnJokbo))
                {
                    returnJokbo.m_eMadeType = Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH;
                }
                break;
            case Jokbo.E_MADE_TYPE.FLUSH:
                returnJokbo = GetFlush(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.FULLHOUSE:
                returnJokbo = GetFullHouse(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.FOURCARDS:
                returnJokbo = GetFourCards(paiList, jokbo);
                break;
            case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                //스트레이트 밸류가 양수면 이미 위에서 선택됨, 무의미, except 조커가 들어옴
                break;
        }

        return returnJokbo;
    }


    private static Jokbo GetFourCards(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFourCards()" + m_Plush);


        // Any four of a kind answers these types, so the lowest four of a kind is used.
        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT
         || jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FLUSH
          || jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FULLHOUSE)
        {
            return GetFourCards(paiList);
        }
        else if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FOURCARDS)
        {
            // Any other type, such as STRAIGHT_FLUSH, gets no four-card answer.
            return null;
        }

        // Maps the opponent's number onto the 3..15 strength scale. For example, four 13s give row
        // 13, so only 1 and then 2 are searched. Four 2s give row 15, which leaves the loop empty
        // and returns null.
        int row = jokbo.m_nFirstNumber;
        if (row == 1 || row == 2)
        {
            row += 13;
        }
        Jokbo returnJokbo = null;
        int firstFourNum = 0;
        for (int i = row + 1; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 4)
            {

                returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FOURCARDS, num);
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai pai = new Pai(num, muni, false);
                    returnJokbo.Add(pai);
                }
                firstFourNum = num;
                break;
            }
        }
        if (firstFourNum == 0)
        {
            return null;
        }
        // The extra card is the weakest other number, exactly as in GetFourCards(PaiList).
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (num != firstFourNum && m_aNumOfNumber[num] >= 1)
            {
                Pai pai = paiList.GetLowPai(num);
                returnJokbo.Add(pai);
                break;
            }
        }
        return returnJokbo;
    }


    private static Jokbo GetFullHouse(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFullHouse()" + m_Plush);

        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT
         || jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.FLUSH)
        {
            // Any full house answers a straight or a flush, so the lowest one is built.
            return GetFullHouse(paiList);
        }
        else if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FULLHOUSE)
        {
            return null;
        }

        Jokbo returnJokbo = null;

        int preThird = 0;
        int preDouble = 0;

        // Only the triple's number must beat the opponent's. For example, an opponent triple of 1
        // maps to 14, so only a triple of 2 can answer it.
        int firstNum = jokbo.m_nFirstNumber;
        if (firstNum == 1 || firstNum == 2)
        {
            firstNum += 13;
        }
        for (int i = firstNum + 1; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 3)
            {
                preThird = num;
                break;
            }
        }
        if (preThird == 0)
        {
            return null;
        }
        for (int i = 3; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            // The pair can be any held number except the new triple, with no rank limit.
            if ((m_aNumOfNumber[num] >= 2) && (num != preThird))
            {
                preDouble = num;
                break;
            }
        }

        if (preDouble == 0)
        {
            return null;
        }

        returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FULLHOUSE, preThird);
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(preThird, muni, false);
            if (paiList.Contains(pai))
            {
                returnJokbo.Add(pai);
                if (returnJokbo.Count == 3)
                {
                    break;
                }
            }
        }
        for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
        {
            Pai pai = new Pai(preDouble, muni, false);
            if (paiList.Contains(pai))
            {
                returnJokbo.Add(pai);
                if (returnJokbo.Count == 5)
                {
                    break;
                }
            }
        }

        return returnJokbo;
    }


    /// <summary>
    /// 플러쉬 낼 것
    /// 1. 조커보에서 플러쉬조있으면 낸다
    /// 2. 보유한 물로 플러쉬가 가능하면 낸다.
    /// </summary>
    /// <param name="paiList"></param>
    /// <param name="jokbo"></param>
    /// <returns></returns>
    private static Jokbo GetFlush(PaiList paiList, Jokbo jokbo)
    {
        GD.LOG(TAG, "GetFlush()" + m_Plush);

        if (jokbo.m_eMadeType == Jokbo.E_MADE_TYPE.STRAIGHT)
        {
            // Any flush answers a straight, so the m_Plush-based builder is used.
            return GetFlush(paiList);
        }
        else if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.FLUSH)
        {
            return null;
        }

        jokbo.SortPaiByStrong();
        Pai baseMuniPai = jokbo[0];
        Jokbo returnJokbo = null;

        PaiList sunPaiList = new PaiList(null);
        PaiList moonPaiList = new PaiList(null);
        PaiList starPaiList = new PaiList(null);
        PaiList cloudPaiList = new PaiList(null);

        // Cards are sorted into per-suit buckets from weakest to strongest. Each time a bucket
        // holds five or more, GetCompareFlush retries it with the larger bucket, and the first
        // winning result is returned.
        for (int i = paiList.Count - 1; i >= 0; i--)
        {
            Pai pai = paiList[i];
            switch (pai.m_eMuni)
            {
                case E_MUNI.SUN:
                    sunPaiList.Add(pai);
                    if (sunPaiList.Count >= 5)
                    {
                        returnJokbo = GetCompareFlush(sunPaiList, jokbo);
                    }
                    break;
                case E_MUNI.MOON:
                    moonPaiList.Add(pai);
                    if (moonPaiList.Count >= 5)
                    {
                        returnJokbo = GetCompareFlush(moonPaiList, jokbo);
                    }
                    break;
                case E_MUNI.STAR:
                    starPaiList.Add(pai);
                    if (starPaiList.Count >= 5)
                    {
                        returnJokbo = GetCompareFlush(starPaiList, jokbo);
                    }
                    break;
                case E_MUNI.CLOUD:
                    cloudPaiList.Add(pai);
                    if (cloudPaiList.Count >= 5)
                    {
                        returnJokbo = GetCompareFlush(cloudPaiList, jokbo);
                    }
                    break;
            }
            if (returnJokbo != null) return returnJokbo;
        }
        return returnJokbo;
    }

    private static Jokbo GetCompareFlush(PaiList paiList, Jokbo jokbo)
    {
        Jokbo returnJokbo = null;
        // Sorts the bucket so that index 0 holds its top card, in line with the opponent's sorted
        // Jokbo.
        paiList.SortPaiByStrong();
        // Compares numbers position by position, strongest first, and needs five cards in the
        // opponent's Jokbo.
        for (int i = 0; i < 5; i++)
        {
            Pai enemyPai = jokbo[i];
            Pai myPai = paiList[i];
            int result = Pai.CompareByStrong(enemyPai.m_nNumber, myPai.m_nNumber);
            if (result == 1)
            {
                return null;
            }
            else if (result == -1)
            {
                // The bucket wins at position i. It keeps its cards 0..i and fills the rest from
                // its weakest end. This never reaches index i, because the bucket holds at least
                // five cards. For example, bucket K,J,9,5,4,3 against K,10,8,6,4 wins at i = 1 and
                // yields K,J,5,4,3.
                returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, paiList[0].m_nNumber);
                for (int j = 0; j <= i; j++)
                {
                    Pai pai = paiList[j];
                    returnJokbo.Add(pai);
                }
                int fromEnd = paiList.Count - 1;
                while ((returnJokbo.Count) < 5)
                {
                    Pai pai = paiList[fromEnd];
                    returnJokbo.Add(pai);
                    fromEnd--;
                }
                return returnJokbo;
            }
        }

        // All five numbers tie, so the top cards are compared with CompareByStrong(Pai, Pai),
        // which can also look at suits.
        Pai enemyTop = jokbo[0];
        Pai myTop = paiList[0];
        if (Pai.CompareByStrong(enemyTop, myTop) == 1)
        {//탑카드에서 짐
            return null;
        }
        else
        {//탑카드에서 이김
            returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.FLUSH, paiList[0].m_nNumber);
            for (int j = 0; j < 5; j++)
            {
                Pai pai = paiList[j];
                returnJokbo.Add(pai);
            }

            return returnJokbo;
        }
    }

    /// <summary>
    /// 스트레이트 낼 것
    /// </summary>
    /// <param name="paiList"></param>
    /// <param name="jokbo"></param>
    /// <returns></returns>
    private static Jokbo GetStraight(PaiList paiList, Jokbo jokbo)
    {
        // Only a straight is answered with a straight. Flushes, full houses and higher types
        // return null here.
        if (jokbo.m_eMadeType != Jokbo.E_MADE_TYPE.STRAIGHT)
        {
            return null;
        }

        jokbo.SortPaiByStrong();
        bool sameTopWins = false;
        Pai basePai = jokbo[0];
        Pai highPai;
        Pai.PaiComparerByStrong comparer = new Pai.PaiComparerByStrong();
        // Converts 1 and 2 to 14 and 15, so that windows can be compared against the top card's
        // strength.
        int nowRow = basePai.m_nNumber;
        if (nowRow == 1 || nowRow == 2) nowRow += 13;
        highPai = paiList.GetHighPai(nowRow);
        if (highPai != null)
        {
            // If the hand cannot beat the opponent's top card at this number, the search moves up
            // one number. If it can, the same number is kept and sameTopWins makes the picks use the
            // stronger suits.
            if (comparer.Compare(basePai, highPai) == 1)
            {
                nowRow += 1;
            }
            else
            {
                sameTopWins = true;
            }
        }
        else
        {
            nowRow += 1;
        }

        Jokbo returnJokbo = null;
        if (paiList.Count < 5)
        { //스트레이드 못만들무
            return null;
        }

        // Windows start so that their top is at least nowRow. For example, an unbeaten top of 9
        // gives nowRow 10, and windows start at 6–10. When nowRow is 15 or more, the start is past
        // 10, so only the low windows below remain.
        for (int i = nowRow - 4; i <= 10; i++)
        {
            if (m_aNumOfNumber[i] != 0 &&
             m_aNumOfNumber[i + 1] != 0 &&
              m_aNumOfNumber[i + 2] != 0 &&
               m_aNumOfNumber[i + 3] != 0 &&
                m_aNumOfNumber[i + 4] != 0)
            {
                int num = i + 4;
                if (num > 13)
                {
                    num -= 13;
                }
                returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, num);

                int number;
                for (int j = i; j < i + 5; j++)
                {
                    if (j > 13)
                    {
                        number = j - 13;
                    }
                    else
                    {
                        number = j;
                    }
                    // When this window's top is the opponent's top number, the stronger cards are picked.
                    if (i + 4 == nowRow && sameTopWins)
                    {
                        highPai = paiList.GetHighPai(number);
                    }
                    else
                    {
                        highPai = paiList.GetLowPai(number);
                    }
                    returnJokbo.Add(highPai);
                }
                return returnJokbo;
            }
        }

        // Both low windows are topped by a 2: a table topped by a 2 that the hand cannot beat
        // (nowRow 16) leaves none, and one it can beat needs the hand's strongest 2 picked.
        for (int i = 2; i >= 1 && nowRow <= 15; i--)
        {
            if (m_aNumOfNumber[i] != 0 &&
             m_aNumOfNumber[i + 1] != 0 &&
              m_aNumOfNumber[i + 2] != 0 &&
               m_aNumOfNumber[i + 3] != 0 &&
                m_aNumOfNumber[i + 4] != 0)
            {
                int num = 2;

                returnJokbo = new Jokbo(Jokbo.E_TYPE.MADE, Jokbo.E_MADE_TYPE.STRAIGHT, num);
                for (int j = i; j < i + 5; j++)
                {
                    // basePai's number is 2 in this case. In window 2–6 every card is picked
                    // strong, and in window 1–5 only the 2 is picked strong.
                    if ((i == basePai.m_nNumber || j == basePai.m_nNumber) && sameTopWins) //예를들어스페이드 23456
                    {
                        highPai = paiList.GetHighPai(j);
                    }
                    else
                    {
                        highPai = paiList.GetLowPai(j);
                    }
                    returnJokbo.Add(highPai);
                }
                return returnJokbo;
            }
        }

        return null;
    }


    private static Jokbo GetHighTripleThan(PaiList paiList, Jokbo jokbo)
    {
        jokbo.SortPaiByStrong();
        Pai topPai = jokbo[0];
        int row = topPai.m_nNumber;
        // A triple needs a strictly higher number. For example, an opponent triple of 13 gives row
        // 14, so 1 and then 2 are scanned.
        if (row == 1 || row == 2) row += 13;
        row++;
        Jokbo returnJokbo = null;

        for (int i = row; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 3)
            {
                returnJokbo = new Jokbo(Jokbo.E_TYPE.TRIPLE, num);
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai newPai = new Pai(num, muni, false);
                    if (paiList.Contains(newPai))
                    {
                        returnJokbo.Add(newPai);
                        if (returnJokbo.Count == 3)
                        {
                            return returnJokbo;
                        }
                    }
                }
            }
        }
        return returnJokbo;
    }

    private static Jokbo GetHighDoubleThan(PaiList paiList, Jokbo jokbo)
    {
        jokbo.SortPaiByStrong();
        Pai topPai = jokbo[0];
        int row = topPai.m_nNumber;
        if (row == 1 || row == 2) row += 13;
        // The same number is still scanned unless the opponent's top card is a SUN. For example, a
        // pair of 9s topped by MOON starts the search at 9, while one topped by SUN starts at 10.
        if (topPai.m_eMuni == E_MUNI.SUN) row++;
        Jokbo returnJokbo = null;

        for (int i = row; i < 16; i++)
        {
            int num;
            if (i == 14 || i == 15)
            {
                num = i - 13;
            }
            else
            {
                num = i;
            }
            if (m_aNumOfNumber[num] >= 2)
            {
                returnJokbo = new Jokbo(Jokbo.E_TYPE.PAIR, num);
                for (E_MUNI muni = E_MUNI.CLOUD; muni >= E_MUNI.SUN; muni--)
                {
                    Pai newPai = new Pai(num, muni, false);
                    if (paiList.Contains(newPai))
                    {
                        returnJokbo.Add(newPai);
                        if (returnJokbo.Count == 2)
                        {
                            return returnJokbo;
                        }
                    }
                }
            }
        }
        return returnJokbo;
    }

    public static Jokbo GetHighSingleThan(PaiList paiList, Jokbo jokbo)
    {
        Jokbo returnJokbo = null;
        Pai.PaiComparerByStrong strongComparer = new Pai.PaiComparerByStrong();
        // Walks from the weakest end, so the weakest card that beats the opponent's single is
        // returned.
        for (int i = paiList.Count - 1; i >= 0; i--)
        {
            Pai pai = paiList[i];
            if (Pai.CompareByStrong(pai, jokbo[0]) == 1)
            {
                Pai newPai = new Pai(pai.m_nNumber, pai.m_eMuni, false);
                returnJokbo = new Jokbo(Jokbo.E_TYPE.SINGLE, newPai.m_nNumber);
                returnJokbo.Add(newPai);
                return returnJokbo;
            }
        }

        GD.LOG(TAG, "낼 싱글패가 없다니 패스다.");
        return null;
    }

    internal static float GetThinkTime()
    {
        // Unity's float Random.Range gives a delay between 1 and 2, with both ends included.
        return Random.Range(1.0f, 2.0f);
    }

    internal static Jokbo GetLowSingle(PaiList paiList)
    {
        Jokbo returnJokbo = null;
        // A linear scan that does not depend on sort order. The hand must be non-empty, because
        // index 0 is read first.
        Pai lowPai = new Pai(paiList[0].m_nNumber, paiList[0].m_eMuni, false);
        for (int i = 1; i < paiList.Count; i++)
        {
            Pai pai = new Pai(paiList[i].m_nNumber, paiList[i].m_eMuni, false);
            // A result of 1 means the current pick is stronger, so the weaker card replaces it.
            if (Pai.CompareByStrong(lowPai, pai) == 1)
            {
                lowPai = pai;
            }
        }
        returnJokbo = new Jokbo(Jokbo.E_TYPE.SINGLE, lowPai.m_nNumber);
        returnJokbo.Add(lowPai);
        return returnJokbo;
    }
}
