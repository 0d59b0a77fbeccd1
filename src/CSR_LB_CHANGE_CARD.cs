/// <summary>
/// Holds a card-discard choice in static fields. When passing, Set forces the count to 0 and keeps
/// the old array, so no card bytes follow. Otherwise Set keeps the given count and array, and the
/// array must hold at least that many bytes. Add writes the pass flag, the count byte, that many
/// card bytes from m_nField, and then the all-pass flag.
/// </summary>
internal class CSR_LB_CHANGE_CARD
{
    public static bool m_bIsPass;   		          	// 패스?
    public static byte n_nOutCount;                     // 몇장 카드 버릴래?
    public static byte[] m_nField = null;    	          	// 버릴 카드들

    public static bool m_bAllPass;                    // 밥빡쓰고 버린다?

    public static void Add(Packet packet)
    {
        packet.Add( m_bIsPass );

        packet.Add(n_nOutCount);
        for (int i = 0; i < n_nOutCount;++i)
        {
            packet.Add(m_nField[i]);
        }

        packet.Add( m_bAllPass );
    }

    public static void Set(bool bIsPass, byte nOutCount, byte[] nField, bool bAllPass)
    {
        m_bIsPass		= bIsPass;		
        
        if (!m_bIsPass)
        {
            n_nOutCount = nOutCount;
            m_nField		= nField;	
        }
        else
        {
            n_nOutCount = 0;
        }
        m_bAllPass	= bAllPass;
    }

    public static string GetInfoString()
    {
        System.Text.StringBuilder sbInfo = new System.Text.StringBuilder();
        sbInfo.Append("m_bIsPass:" + m_bIsPass + "\n" + "n_nOutCount:" + n_nOutCount + "\n");
        for (int i = 0; i < n_nOutCount; ++i)
        {
            sbInfo.Append("m_nField[" + i + "]" + m_nField[i]);
        }
        sbInfo.Append("m_bAllPass:" + m_bAllPass + "\n");
        return sbInfo.ToString();
    }

}
