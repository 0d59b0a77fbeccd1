using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The test's own peer stands on loopback; MySocket is driven through SocketManager as the program does.
public class SocketTests
{
    static byte[] Frame(COMM_MSG id, params byte[][] fields)
    {
        var payload = fields.SelectMany(f => f).Select(b => (byte)(b ^ 0x71)); // the header stays plain
        return BitConverter.GetBytes((short)(4 + fields.Sum(f => f.Length)))
            .Concat(BitConverter.GetBytes((short)id)).Concat(payload).ToArray();
    }

    static byte[] Read(NetworkStream s, int n)
    {
        var b = new byte[n];
        for (int r = 0; r < n; ) r += s.Read(b, r, n - r);
        return b;
    }

    static void Pump(Func<bool> done) // MainUIManager.Update calls SocketManager.Update once a frame
    {
        for (int i = 0; i < 500 && !done(); i++) { SocketManager.Update(); Thread.Sleep(2); }
        Assert.True(done());
    }

    static NetworkStream StartMaster(TcpListener master, out TcpClient peer)
    {
        master.Start();
        ServerInfo.MasterIP = "127.0.0.1";
        ServerInfo.MasterPort = ((IPEndPoint)master.LocalEndpoint).Port;
        ServerInfoLoader.m_bInited = true;
        Assert.True(SocketManager.SoketStart()); // connects the master socket and sends the ID check
        peer = master.AcceptTcpClient();
        return peer.GetStream();
    }

    static void Reset() // later tests load the server info themselves
    {
        SocketManager.Destroy();
        ServerInfoLoader.m_bInited = false;
        GD.g_PhotoUrl = string.Empty;
    }

    [Fact]
    public void RequestGoesOutFramedAndXoredAndRepliesAreSplitOnTheLengthField()
    {
        Harness.Stop(); // no program of an earlier test is running
        var master = new TcpListener(IPAddress.Loopback, 0);
        GD.g_PhotoUrl = "http://127.0.0.1/" + new string('p', 300) + ".png"; // a request past 255 bytes
        try
        {
            var s = StartMaster(master, out var peer);
            var head = Read(s, 4);
            Assert.Equal((short)COMM_MSG.CSR_AP_GLOBAL_CHECK_ID_PW, BitConverter.ToInt16(head, 2));
            var body = Read(s, BitConverter.ToInt16(head, 0) - 4).Select(b => (byte)(b ^ 0x71)).ToArray();
            Assert.Equal(Encoding.UTF8.GetBytes(GD.GetSerial() + "\0" + GD.g_PhotoUrl + "\0").Append((byte)GD.g_eLoginType), body);
            Thread.Sleep(50);
            Assert.Equal(0, peer.Available); // exactly GetSize() bytes, not the packet's buffer

            LoginInfo.nCash = 0;
            LoginInfo.GameMoney = 0;
            var third = Frame(COMM_MSG.SCA_CP_DIA_COUNT, BitConverter.GetBytes(200L));
            s.Write(Frame(COMM_MSG.SCA_CP_DIA_COUNT, BitConverter.GetBytes(100L))
                .Concat(Frame(COMM_MSG.SCA_CP_GAME_MONEY_SYNC, BitConverter.GetBytes((short)0), BitConverter.GetBytes(5000L)))
                .Concat(third.Take(6)).ToArray());
            Pump(() => LoginInfo.GameMoney == 5000);
            Assert.Equal(100, LoginInfo.nCash);
            s.Write(third.Skip(6).ToArray());
            Pump(() => LoginInfo.nCash == 200);

            peer.Close(); // a remote close leaves the socket not connected
            Pump(() => !SocketManager.masterSocket.Connected);
        }
        finally { Reset(); master.Stop(); }
    }

    [Fact]
    public void GameListSwitchesToTheGameSocketAndDropsTheRestOfTheMasterStream()
    {
        Harness.Stop(); // no program of an earlier test is running
        var master = new TcpListener(IPAddress.Loopback, 0);
        TcpListener game = null; // the game list carries the port as a short
        for (int p = 20000 + Environment.ProcessId % 10000; game == null; p++)
            try { game = new TcpListener(IPAddress.Loopback, p); game.Start(); } catch (SocketException) { game = null; }
        try
        {
            var s = StartMaster(master, out var peer);
            Read(s, BitConverter.ToInt16(Read(s, 2), 0) - 2);
            LoginInfo.nCash = 0;
            s.Write(Frame(COMM_MSG.SCA_LP_GAME_LIST, new byte[] { 1 }, Encoding.UTF8.GetBytes(GD.g_GameCode + "\0127.0.0.1\0"),
                    BitConverter.GetBytes((short)((IPEndPoint)game.LocalEndpoint).Port))
                .Concat(Frame(COMM_MSG.SCA_CP_DIA_COUNT, BitConverter.GetBytes(100L))).ToArray());
            Pump(() => SocketManager.masterSocket == null);

            var g = game.AcceptTcpClient().GetStream();
            Assert.Equal((short)COMM_MSG.CSR_AP_GLOBAL_CHECK_LOGIN, BitConverter.ToInt16(Read(g, 4), 2));
            SocketManager.Update();
            Assert.Equal(0, LoginInfo.nCash);
        }
        finally { Reset(); master.Stop(); game.Stop(); }
    }
}
