/// <summary>
/// Holds one shared static slot for each of bool, byte, short, int, long and string. Callers fill a
/// slot through the matching Set overload and then write it into a Packet with the matching Add
/// method, so Set must come first or the default is sent. A string that was never set is null, and
/// Packet.Add skips a null string after logging it. ReSet zeroes the numeric slots and empties the
/// string but does not touch m_bool.
/// </summary>
public class COMMON_PACKET
{
    public static bool m_bool = new bool();
    public static byte m_byte = new byte();
    public static short m_short = new short();
    public static int m_int = new int();   
    public static long m_long = new long();
    public static string m_String;

    public static void ReSet()
    {
        m_byte = 0;
        m_short = 0;
        m_int = 0;
        m_long = 0;
        m_String = string.Empty;
    }

    public static void Set(bool value)
    {
        m_bool = value;
    }

    public static void Set(byte value)
    {
        m_byte = value;
    }

    public static void Set(short value)
    {
        m_short = value;
    }

    public static void Set(int value)
    {
        m_int = value;
    }

    public static void Set(long value)
    {
        m_long = value;
    }

    public static void Set(string value)
    {
        m_String = value;
    }

    public static void AddBool(Packet packet)
    {
        packet.Add(m_bool);
    }

    public static void AddByte(Packet packet)
    {
        packet.Add(m_byte);
    }

    internal static void AddShort(Packet packet)
    {
        packet.Add(m_short);
    }

    internal static void AddInt(Packet packet)
    {
        packet.Add(m_int);
    }

    internal static void AddLong(Packet packet)
    {
        packet.Add(m_long);
    }

    internal static void AddString(Packet packet)
    {
        packet.Add(m_String);
    }
}
