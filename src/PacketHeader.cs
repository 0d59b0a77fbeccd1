using System;

/// <summary>
/// Mirror of the header. B holds the bytes, and m_nSize and m_nID hold the decoded values; only
/// setObjectToB and setBToObject sync them.
/// </summary>
public class PacketHeader
{
    public byte[] B;
    public short m_nSize;			// 패킷의 크기
    public short m_nID;				// 패킷의 식별자 

    public PacketHeader()
    {
        Reset();
    }

    /// <summary>
    /// B is allocated once and reused; only its contents are zeroed.
    /// </summary>
    public void Reset()
    {
        if( null == B )
        {
            B = new byte[ CPacket.TCPIP_HEADER_SIZE ];
        }

        for( int i = 0; i < CPacket.TCPIP_HEADER_SIZE; ++i )
        {
            B[ i ] = 0;
        }

        m_nSize = 0;
        m_nID = 0;
    }


    /// <summary>
    /// Call this before BToSource, or stale bytes are copied.
    /// </summary>
    public void setObjectToB()		// 해당 멤버를 데이터로
    {
        var nB0 = BitConverter.GetBytes(m_nSize);
        var nB1 = BitConverter.GetBytes(m_nID);
        Buffer.BlockCopy(nB0, 0, B, 0, 2);
        Buffer.BlockCopy(nB1, 0, B, 2, 2);
    }

    public void setBToObject()		// BigEndian - 데이터 바이트오더를 호스트형식 변경
    {
        m_nSize = BitConverter.ToInt16(B, 0);
        m_nID = BitConverter.ToInt16(B, 2);
    }

    /// <summary>
    /// data must hold at least TCPIP_HEADER_SIZE bytes, or Buffer.BlockCopy throws.
    /// </summary>
    public void set(byte[] data)	// 바이트로 시작되는 데이터를 가져와 헤더에 카피
    {
        
        Buffer.BlockCopy(data, 0, B, 0, CPacket.TCPIP_HEADER_SIZE);// //header만큼 카피
        setBToObject(); //빅엔디언에서 호스트 형태로 바이트 오더 변경
    }

    public void set(byte[] data, int offset) // 오프셋을 지정해서 그 부부늬 헤더 카피
    {
        Buffer.BlockCopy(data, offset, B, 0, CPacket.TCPIP_HEADER_SIZE);
        setBToObject();
    }

    public void BToSource(byte[] data) // 헤더 바이트를 데이터에 카피
    {
        Buffer.BlockCopy(B, 0, data, 0, CPacket.TCPIP_HEADER_SIZE);
    }

    public void BToSource(byte[] data, int offset)
    {
        Buffer.BlockCopy(B, 0, data, offset, CPacket.TCPIP_HEADER_SIZE);
    }

}
