// Stand-in for the game's server (not the real one): starts it on loopback and keeps it running.
// It validates nothing the client does not need.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Args: [httpPort] [tcpPort] [version], by default 18080, 18081 and 100 (the server info page's version). Runs until killed or until its
        /// standard input closes (an input that is already closed at start, such as /dev/null,
        /// is taken as none: then it runs until killed).
        /// </summary>
        public static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 18080;
            int tcpPort = args.Length > 1 ? int.Parse(args[1]) : 18081;
            var server = Server.Start(httpPort, tcpPort);
            server.Log = true;
            if (args.Length > 2) server.Version = int.Parse(args[2]);
            Console.WriteLine($"GameServer stand-in: http://127.0.0.1:{server.HttpPort}  tcp 127.0.0.1:{server.TcpPort}");
            var started = DateTime.UtcNow;
            while (Console.In.ReadLine() != null) { }
            if (DateTime.UtcNow - started < TimeSpan.FromSeconds(1)) Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
