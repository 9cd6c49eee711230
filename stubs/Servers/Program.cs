// The stand-in servers' program: the account service behind an HTTP proxy on 127.0.0.1 and the game server.
using System;
using System.Net;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int httpPort = 8080;
            int gamePort = 7001;
            string replies = "stubs/Servers/replies/new-player.txt";
            string gameId = "10001";
            string gameKey = "local-game-key";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--game-port": gamePort = int.Parse(args[i + 1]); break;
                    case "--replies": replies = args[i + 1]; break;
                    case "--game-id": gameId = args[i + 1]; break;
                    case "--game-key": gameKey = args[i + 1]; break;
                }
            }
            AccountService.Configure(gameId, gameKey);
            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://*:" + httpPort + "/");
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = http.GetContext();
                    if (!AccountService.TryAnswer(ctx))
                    {
                        ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                    }
                }
            }) { IsBackground = true }.Start();
            GameServer.Start(gamePort, replies);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                GameServer.Push(line);
            }
        }
    }
}
