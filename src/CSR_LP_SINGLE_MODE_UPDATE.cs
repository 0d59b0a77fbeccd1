public class CSR_LP_SINGLE_MODE_UPDATE
{
    public static int m_nGameIndex;              	// 게임의 index 번호	
    public static int m_nRanking;                  // 이번 게임의 순위	
    public static short m_nTraining;                 // 이번 게임의 트레이닝 진행	
    public static short m_nDestroyCount;             // 이번 게임의 파쇄 카드수	
    public static long m_nMoney_Plus;                // 이번 게임으로 인해 플러스된 머니

    /// <summary>
    /// Payload is int, int, short, short, long: 4 + 4 + 2 + 2 + 8 = 20 bytes. The reader must take
    /// them in this order.
    /// </summary>
    public static void Add(Packet packet)
    {
        packet.Add( m_nGameIndex );
        packet.Add( m_nRanking );
        packet.Add( m_nTraining );
        packet.Add( m_nDestroyCount );
        packet.Add( m_nMoney_Plus );
    }

    /// <summary>
    /// Replaces all five values at once, so a partial update must resupply the unchanged ones.
    /// </summary>
    public static void Set(int nGameIndex, int nRanking, short nTraining, short nDestroyCount, long nMoney_Plus)
    {
        m_nGameIndex		= nGameIndex;		
        m_nRanking			= nRanking;			
        m_nTraining			= nTraining;		
        m_nDestroyCount		= nDestroyCount;	
        m_nMoney_Plus		= nMoney_Plus;		
    }

    public static string GetInfoString()
    {
        string strInfo = string.Empty;
        strInfo += "m_nGameIndex:"      + m_nGameIndex + "\n";           // 게임의 index 번호	
        strInfo += "m_nRanking:"        + m_nRanking + "\n";               // 이번 게임의 순위	
        strInfo += "m_nTraining:"       + m_nTraining + "\n";           // 이번 게임의 트레이닝 진행	
        strInfo += "m_nDestroyCount:"   + m_nDestroyCount + "\n";       // 이번 게임의 파쇄 카드수	
        strInfo += "m_nMoney_Plus:"     + m_nMoney_Plus + "\n";         // 이번 게임으로 인해 플러스된 머니

        return strInfo;
    }

}
