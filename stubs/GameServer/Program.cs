// Stand-in for the game's own server: console start (dotnet run --project stubs/GameServer [--port N] [--redirect IP] [--heartbeat SECONDS]).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 3168;
            string redirect = null;
            double heartbeat = 20;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--redirect") redirect = args[i + 1];
                if (args[i] == "--heartbeat") heartbeat = double.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            Server server = new Server(port) { RedirectTo = redirect, HeartbeatSeconds = heartbeat };
            server.Start();
            Console.WriteLine("heartbeat every " + heartbeat + " s, " + server.ItemCount + " item counts in role data"
                + (redirect != null ? ", first login of each account redirected to " + redirect : "") + "; Ctrl+C stops");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
