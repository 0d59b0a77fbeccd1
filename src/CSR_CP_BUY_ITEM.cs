public class CSR_CP_BUY_ITEM
{
    public static string m_strSKU			    ;	// SKU 코드
    public static string m_strOrderID		    ;	// 고유 ID
    public static long m_nItemIdx			    ;	// 구매 아이템 u4Index
    public static string m_strMD5			    ;	// 영수증 검증용 MD5 해쉬 문자열

    /// <summary>
    /// Wire order is SKU, order ID, item index, then MD5. A null or oversized string is skipped by
    /// Packet.Add, which shifts every later field for the reader.
    /// </summary>
    public static void Add(Packet packet)
    {
        packet.Add( m_strSKU );
        packet.Add( m_strOrderID );
        packet.Add( m_nItemIdx );
        packet.Add( m_strMD5 );
    }

    public static void Set(string strSKU, string strOrderID, long nItemIdx, string strMD5)
    {
        m_strSKU		= strSKU;		
        m_strOrderID	= strOrderID;	
        m_nItemIdx		= nItemIdx;		
        m_strMD5		= strMD5;		
    }

    public static string GetInfoString()
    {
        System.Text.StringBuilder sbInfo = new System.Text.StringBuilder();
        sbInfo.Append("m_strSKU:" + m_strSKU + "\n");           /// SKU 코드
        sbInfo.Append("m_strOrderID:" + m_strOrderID + "\n");       /// 고유 ID
        sbInfo.Append("m_nItemIdx:" + m_nItemIdx + "\n");        /// 구매 아이템 u4Index
        sbInfo.Append("m_strMD5:" + m_strMD5 + "\n");           /// 영수증 검증용 MD5 해쉬 문자열
        return sbInfo.ToString();
    }

}
