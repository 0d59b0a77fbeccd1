using System.Text;
using UnityEngine;

/// <summary>
/// All state is static, so every instance and caller share one pending request.
/// </summary>
public class CSR_CP_CHARACTER_SYNTHESIS_COMPUTE : MonoBehaviour
{
    private static long    m_nTargetIdx;              	// 캐릭터 합성시 생기는 캐릭터 인덱스
    private static long    m_nSourceIdx;             	// 원재료	
    private static int   m_nRunType;                  // 캐릭터 합성 타입	( 입장 :01/합성: 02/검증:03)

    /// <summary>
    /// Payload is two 8-byte indices, then a 4-byte run type: 20 bytes.
    /// </summary>
    public static void Add(Packet packet)
    {
        packet.Add( m_nTargetIdx );
        packet.Add( m_nSourceIdx );
        packet.Add( m_nRunType );
    }

    public static void Set(long nTargetIdx, long nSourceIdx, int nRunType)
    {
        m_nTargetIdx	= nTargetIdx;		
        m_nSourceIdx	= nSourceIdx;		
        m_nRunType		= nRunType;
    }

    /// <summary>
    /// The source index is logged under the label m_nSourceIdx1.
    /// </summary>
    public static string GetInfoString()
    {
        StringBuilder strbuilder = new StringBuilder();
        strbuilder.Append("m_nTargetIdx:"   + m_nTargetIdx + "\n");             // 캐릭터 합성시 생기는 캐릭터 인덱스
        strbuilder.Append("m_nSourceIdx1:"  + m_nSourceIdx + "\n");             // 원재료	
        strbuilder.Append("m_nRunType:"     + m_nRunType + "\n");               // 캐릭터 합성 타입	( 입장 :01/합성: 02/검증:03)
        return strbuilder.ToString();
    }
}
