/// <summary>
/// Set stores a channel number and a field number. Add writes them as one byte followed by a 2-byte
/// short, and GetInfoString lists both as name:value lines.
/// </summary>
internal class CSR_LP_JOIN_FIELD
{
    public static byte m_nChannel;					//채널 번호
    public static short m_nField;                     //필드 번호

    public static void Add(Packet packet)
    {
        packet.Add( m_nChannel );
        packet.Add( m_nField );
    }

    public static void Set(byte nChannel, short nField)
    {
        m_nChannel = nChannel;		
        m_nField = nField;			
    }

    public static string GetInfoString()
    {
        string sInfo = "m_nChannel:" + m_nChannel + "\n" + "m_nField:" + m_nField + "\n";
        return sInfo;
    }

}
