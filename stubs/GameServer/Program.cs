// Stand-in for the game's own server: console start (dotnet run --project stubs/GameServer [--port N] [--bind IP] [--redirect IP] [--heartbeat SECONDS]), one command a line on standard input.
using System;
using System.Globalization;
using System.Net;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 3168;
            string redirect = null;
            IPAddress bind = IPAddress.Loopback;
            double heartbeat = 20;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--bind") bind = IPAddress.Parse(args[i + 1]);
                if (args[i] == "--redirect") redirect = args[i + 1];
                if (args[i] == "--heartbeat") heartbeat = double.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            Server server = new Server(port) { Bind = bind, RedirectTo = redirect, HeartbeatSeconds = heartbeat };
            server.Start();
            Console.WriteLine("heartbeat every " + heartbeat + " s, " + server.ItemCount + " item counts in role data"
                + (redirect != null ? ", first login of each account redirected to " + redirect : "") + "; Ctrl+C stops");
            Console.WriteLine("commands: mail ID KIND PROPS NUMBER TITLE | task ID TASK TYPE MAX SCORE | lunch ID FIELD | event ID ACT STATE | kick ID [REASON]");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (w.Length == 0) continue;
                    uint id = uint.Parse(w[1]);
                    if (server.Find(id) == null) Console.WriteLine("no player " + id);
                    else if (w[0] == "mail") server.SendMail(id, byte.Parse(w[2]), uint.Parse(w[3]), uint.Parse(w[4]), ushort.Parse(w[5]));
                    else if (w[0] == "task") server.AssignTask(id, ushort.Parse(w[2]), byte.Parse(w[3]), uint.Parse(w[4]), byte.Parse(w[5]));
                    else if (w[0] == "lunch") server.SendLunchTaken(id, byte.Parse(w[2]));
                    else if (w[0] == "event") server.SendEventState(id, ushort.Parse(w[2]), byte.Parse(w[3]));
                    else if (w[0] == "kick") server.Kick(id, w.Length > 2 ? byte.Parse(w[2]) : Server.DisconnectSomeoneElseLogin);
                    else Console.WriteLine("unknown command " + w[0]);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    Console.WriteLine("bad command: " + line);
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
