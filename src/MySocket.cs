using System;
using System.Net.Sockets;

/// <summary>
/// One TCP connection of SocketManager, to the master or to the game server. Everything runs on
/// the main thread: Connect and SendPacket block, Receve is polled every frame and never blocks.
/// </summary>
public class MySocket
{
    const string TAG = "MySocket";

    Socket m_Socket;

    // Bytes received but not yet handed over: at most one unfinished frame stays here between calls.
    byte[] m_pRecvBuffer = new byte[CPacket.TCPIP_BUFFER_TOTAL_SIZE];
    int m_nRecvSize;

    public bool Connected
    {
        get { return null != m_Socket && m_Socket.Connected; }
    }

    /// <summary>
    /// A fresh OS socket is made on every call, so the object can connect again after Close.
    /// Exceptions are left to the caller, which checks Connected afterwards.
    /// </summary>
    public void Connect(string host, int port)
    {
        Close();

        m_Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
        m_Socket.NoDelay = true;
        m_Socket.Connect(host, port);

        GD.LOG(TAG, "Connect " + host + ":" + port);
    }

    /// <summary>
    /// Builds the request with SocketManager.MakeSendPacket, XORs its payload and sends exactly
    /// GetSize() bytes (GetTotalSize() is the buffer's capacity for an outgoing packet).
    /// </summary>
    public void SendPacket(COMM_MSG nID)
    {
        Packet packet = SocketManager.MakeSendPacket(nID);
        packet.Encrypt(GD.DF_PACKET_ENCRYPT_VARIABLE);

        try
        {
            int nSent = 0;
            while (nSent < packet.GetSize())
            {
                nSent += m_Socket.Send(packet.GetData(), nSent, packet.GetSize() - nSent, SocketFlags.None);
            }
        }
        catch (SocketException e)
        {
            // The connection is gone: Connected turns false, and SocketManager's next send exits.
            GD.LOG(TAG, "SendPacket " + nID + " : " + e.Message);
            Close();
        }
    }

    /// <summary>
    /// Reads what has arrived, then hands each whole frame (still XORed: Packet decrypts it) to
    /// SocketManager.ProcessReceiveData. An unfinished frame waits for the next call.
    /// </summary>
    public void Receve()
    {
        try
        {
            if (m_Socket.Poll(0, SelectMode.SelectRead))
            {
                int nRead = m_Socket.Receive(m_pRecvBuffer, m_nRecvSize, m_pRecvBuffer.Length - m_nRecvSize, SocketFlags.None);
                if (nRead <= 0)
                {
                    // The server closed the connection.
                    Close();
                    return;
                }
                m_nRecvSize += nRead;
            }
        }
        catch (SocketException e)
        {
            GD.LOG(TAG, "Receve : " + e.Message);
            Close();
            return;
        }

        while (m_nRecvSize >= CPacket.TCPIP_HEADER_SIZE)
        {
            short nSize = BitConverter.ToInt16(m_pRecvBuffer, 0);
            if (nSize < CPacket.TCPIP_HEADER_SIZE || nSize > CPacket.TCPIP_BUFFER_TOTAL_SIZE)
            {
                // No frame boundary can be found any more.
                GD.LOG(TAG, "Receve bad size " + nSize);
                Close();
                return;
            }
            if (m_nRecvSize < nSize)
                return;

            // The frame leaves the buffer before it is handled, so a handler that throws does not
            // see it again on the next frame.
            var pData = new byte[nSize];
            Buffer.BlockCopy(m_pRecvBuffer, 0, pData, 0, nSize);
            m_nRecvSize -= nSize;
            Buffer.BlockCopy(m_pRecvBuffer, nSize, m_pRecvBuffer, 0, m_nRecvSize);

            // false: the game list has just closed this socket and connected the game socket, so
            // whatever is left here belongs to a dead connection.
            if (!SocketManager.ProcessReceiveData(pData))
                return;
        }
    }

    /// <summary>
    /// Graceful shutdown before Close. It runs inside this socket's own Receve, so it never throws.
    /// </summary>
    public void Disconnect(bool bReuse)
    {
        if (null == m_Socket)
            return;

        try
        {
            m_Socket.Shutdown(SocketShutdown.Both);
            m_Socket.Disconnect(bReuse);
        }
        catch (Exception e)
        {
            GD.LOG(TAG, "Disconnect : " + e.Message);
        }
    }

    public void Close()
    {
        if (null != m_Socket)
        {
            m_Socket.Close();
            m_Socket = null;
        }
        m_nRecvSize = 0;
    }
}
