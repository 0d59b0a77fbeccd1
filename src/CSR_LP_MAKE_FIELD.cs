/// <summary>
/// Set stores a channel number, Add writes it into a Packet as a single byte, and GetInfoString
/// prints it.
/// </summary>
public class CSR_LP_MAKE_FIELD
{
    public static byte m_nChannel;                          //채널 번호

    public static void Add(Packet packet)
    {
        packet.Add( m_nChannel );
    }

    public static void Set(byte nChannel)
    {
        m_nChannel = nChannel;
    }

    public static string GetInfoString()
    {
        string sInfo = "m_nChannel:" + m_nChannel + "\n";
        return sInfo;
    }

}
