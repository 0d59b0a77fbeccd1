/// <summary>
/// Sizes of the TCP frame shared by Packet, PacketHeader and MySocket. Every frame starts with a
/// 4-byte header: the total length (header included) and the message ID, two shorts each.
/// </summary>
public class CPacket
{
    // A constant, because Packet assigns it to its byte and short offsets.
    public const int TCPIP_HEADER_SIZE = GD.DF_PACKET_HEADER_SIZE;

    /// <summary>
    /// The largest frame a received Packet holds, and the size of MySocket's receive buffer.
    /// </summary>
    public const int TCPIP_BUFFER_TOTAL_SIZE = GD.DF_DEFAULT_BUFFER_SIZE;
}
