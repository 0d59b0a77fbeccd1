/*
 * Set stores a target index, four source indices and a run type in static fields. Add then writes
 * them into a Packet in a fixed order: five 8-byte longs and one 4-byte int, 44 bytes of payload
 * in all. GetInfoString renders the same fields as name:value lines for logging. Add reads
 * whatever the fields currently hold, so Set must run before it for each request.
 */
using System.Text;

public class CSR_CP_CHARACTER_GROW_COMPUTE
{
    private static long m_nTargetIdx;              	// 캐릭터 성장시 생기는 캐릭터 인덱스	
    private static long m_nSourceIdx1;             	// 원재료 1	
    private static long m_nSourceIdx2;             	// 원재료 2	
    private static long m_nSourceIdx3;             	// 원재료 3	
    private static long m_nSourceIdx4;             	// 원재료 4	
    private static int m_nRunType;                  // 캐릭터 성장 타입 ( 입장:01/성장:02/재버프:03)	

    /// <summary>
    /// The order of these calls is the wire layout, so reordering them changes what the receiver
    /// reads at each offset.
    /// </summary>
    public static void Add(Packet packet)
    {
        packet.Add( m_nTargetIdx );
        packet.Add( m_nSourceIdx1 );
        packet.Add( m_nSourceIdx2 );
        packet.Add( m_nSourceIdx3 );
        packet.Add( m_nSourceIdx4 );
        packet.Add( m_nRunType );
    }

    public static void Set(long nTargetIdx, long nSourceIdx1, long nSourceIdx2, long nSourceIdx3, long nSourceIdx4, int nRunType)
    {
        m_nTargetIdx	= nTargetIdx;		
        m_nSourceIdx1	= nSourceIdx1;		
        m_nSourceIdx2	= nSourceIdx2;		
        m_nSourceIdx3	= nSourceIdx3;		
        m_nSourceIdx4	= nSourceIdx4;		
        m_nRunType		= nRunType;		
    }

    public static string GetInfoString()
    {
        StringBuilder strbuilder = new StringBuilder();
        strbuilder.Append("m_nTargetIdx:"   + m_nTargetIdx + "\n");             // 캐릭터 성장시 생기는 캐릭터 인덱스	
        strbuilder.Append("m_nSourceIdx1:"  + m_nSourceIdx1 + "\n");            // 원재료 1	
        strbuilder.Append("m_nSourceIdx2:"  + m_nSourceIdx2 + "\n");            // 원재료 2	
        strbuilder.Append("m_nSourceIdx3:"  + m_nSourceIdx3 + "\n");            // 원재료 3	
        strbuilder.Append("m_nSourceIdx4:"  + m_nSourceIdx4 + "\n");            // 원재료 4	
        strbuilder.Append("m_nRunType:"     + m_nRunType + "\n");               // 캐릭터 성장 타입 ( 입장:01/성장:02/재버프:03)	
        return strbuilder.ToString();
    }
}
