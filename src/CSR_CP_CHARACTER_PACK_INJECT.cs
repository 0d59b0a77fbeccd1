/*
 * Set stores an item index and an inject type in static fields, and Add writes both into a Packet
 * as two 8-byte longs.
 */
using System.Text;

public class CSR_CP_CHARACTER_PACK_INJECT
{
    private static long      m_nItemIdx;                   	 // 팩 캐릭터 인덱스	
    private static long      m_nInjectType;                	 // 비율 0.1 - 1.0 9, 0.6	

    public static void Add(Packet packet)
    {
        packet.Add( m_nItemIdx );
        packet.Add( m_nInjectType );
    }

    public static void Set(long nItemIdx, long nInjectType)
    {
        m_nItemIdx		= nItemIdx;		
        m_nInjectType	= nInjectType;	
    }

    public static string GetInfoString()
    {
        StringBuilder strbuilder = new StringBuilder();
        // The log labels m_nTargetIdx and m_nSourceIdx1 stand for the item index and the inject
        // type respectively.
        strbuilder.Append("m_nTargetIdx:" + m_nItemIdx + "\n");                 // 팩 캐릭터 인덱스	
        strbuilder.Append("m_nSourceIdx1:" + m_nInjectType + "\n");             // 비율 0.1 - 1.0 9, 0.6	
        return strbuilder.ToString();
    }
}
