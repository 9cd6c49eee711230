// Stand-in for the game's servers, one program on this machine: an HTTP proxy front on
// 127.0.0.1:<http-port> (the client's HTTP_PROXY names it; it answers requests in absolute form by
// their URL: the account service's pages first, else the download server's files) and the game
// server on 127.0.0.1:<game-port>. Each line of standard input is a packet line for the game server.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Dictionary<string, string> opts = new Dictionary<string, string>()
            {
                { "--http-port", "8080" },
                { "--game-port", "7001" },
                { "--replies", "stubs/Servers/replies/new-player.txt" },
                { "--game-id", "10001" },
                { "--game-key", "local-game-key" },
                { "--data", "002_UILogic/Resources" },
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!opts.ContainsKey(args[i]))
                {
                    Console.Error.WriteLine("unknown option " + args[i] + "; options: " + string.Join(" ", opts.Keys));
                    Environment.Exit(2);
                }
                opts[args[i]] = args[i + 1];
            }
            int httpPort = int.Parse(opts["--http-port"]);
            int gamePort = int.Parse(opts["--game-port"]);

            ProjectDataManager.Init();
            DownloadServer.Build(opts["--data"], gamePort);
            AccountService.Configure(opts["--game-id"], opts["--game-key"]);
            GameServer.Start(gamePort, opts["--replies"]);
            HttpListener listener = Listen(httpPort);
            Console.WriteLine("servers: HTTP proxy on 127.0.0.1:" + httpPort + ", game server on 127.0.0.1:" + gamePort);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                GameServer.Push(line);
            }
            // Input ended (or there was none): keep serving until the process is stopped.
            Thread.Sleep(Timeout.Infinite);
            listener.Stop();
        }

        /// <summary>
        /// Starts the HTTP front. The prefix is a wildcard so that requests for any host (the
        /// code's fixed addresses, sent in absolute form through the proxy) reach it; the wildcard
        /// listens on every address, so only requests from this machine are answered.
        /// </summary>
        public static HttpListener Listen(int httpPort)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + httpPort + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Task.Run(() => Answer(ctx));
                }
            });
            return listener;
        }

        private static void Answer(HttpListenerContext ctx)
        {
            if (!IPAddress.IsLoopback(ctx.Request.RemoteEndPoint.Address))
            {
                ctx.Response.StatusCode = 403;
                ctx.Response.Close();
                return;
            }
            try
            {
                if (!AccountService.TryAnswer(ctx))
                {
                    DownloadServer.Answer(ctx);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("servers: " + ctx.Request.Url + ": " + e.Message);
                try
                {
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
