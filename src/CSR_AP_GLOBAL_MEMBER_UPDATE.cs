/// <summary>
/// Set stores a sex code and a nickname in static fields. Add writes them into a Packet as a short
/// followed by a string, and GetInfoString prints both as name:value lines.
/// </summary>
public class CSR_AP_GLOBAL_MEMBER_UPDATE
{
    public static short     m_nSex;                 		
    public static string    m_strNickName;				

    public static void Add(Packet packet)
    {
        packet.Add( m_nSex );
        packet.Add( m_strNickName );
    }

    public static void Set(short nSex, string strNickName)
    {
        m_nSex			= nSex;			
        m_strNickName	= strNickName;	
    }

    public static string GetInfoString()
    {
        string sInfo = "m_nSex:" + m_nSex + "\n" + "m_strNickName:" + m_strNickName + "\n";
        return sInfo;
    }
}
