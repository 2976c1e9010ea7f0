// Stand-in for the game server, which is not part of this project: a plain HttpListener server that
// plays the moon landing by the start/stav protocol that both Moon classes call, so that the GUI and
// the autopilot can run. Usage: MoonServer [port, default 8000] [seed for the random starts].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace MoonServer
{
    class Game
    {
        public double X, Y = 150, Vx, Vy, P = 100, L, R;
        // null while flying, then "Zdar!" or "Krach!"
        public string konec;
    }

    class Program
    {
        const double dt = 0.02;

        static readonly Dictionary<int, Game> games = new Dictionary<int, Game>();
        static Random random = new Random();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8000;
            if (args.Length > 1)
                random = new Random(int.Parse(args[1]));

            var listener = new HttpListener();
            // Mono answers 400 to a Host header that no prefix names, so both names are listed.
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("MoonServer listening on http://localhost:" + port + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string odpoved = Answer(context.Request);
                if (odpoved == null)
                {
                    context.Response.StatusCode = 404;
                    odpoved = "";
                }
                context.Response.ContentType = "text/plain; charset=utf-8";
                // One write with a known length: a chunked reply ends in a second small packet,
                // which waits on the client's delayed ACK.
                context.Response.Close(Encoding.UTF8.GetBytes(odpoved), false);
            }
        }

        static string Answer(HttpListenerRequest request)
        {
            if (request.Url.AbsolutePath == "/start")
            {
                var game = new Game();
                game.L = 30 + random.NextDouble() * 120;
                game.R = game.L + 50;
                game.X = game.L - 20 + random.NextDouble() * 90;
                int id = games.Count + 1;
                games[id] = game;
                return Telemetry(id, game);
            }

            int gameId;
            Game g;
            if (request.Url.AbsolutePath != "/stav" || !int.TryParse(request.QueryString["id"], out gameId) || !games.TryGetValue(gameId, out g))
                return null;

            if (g.konec == null)
            {
                bool fuel = g.P > 0;
                bool up = fuel && request.QueryString["nahoru"] == "1";
                bool left = fuel && request.QueryString["doleva"] == "1";
                bool right = fuel && request.QueryString["doprava"] == "1";

                g.X += g.Vx * dt;
                g.Y += g.Vy * dt;
                g.Vx += ((right ? 2 : 0) - (left ? 2 : 0)) * dt;
                g.Vy += (-2 + (up ? 7 : 0)) * dt;
                g.P = Math.Max(0, g.P - ((up ? 5 : 0) + (left ? 2 : 0) + (right ? 2 : 0)) * dt);

                if (g.Y <= 10)
                    g.konec = g.L <= g.X && g.X <= g.R && Math.Abs(g.Vy) <= 5 && Math.Abs(g.Vx) <= 2 ? "Zdar!" : "Krach!";
            }
            return g.konec != null ? g.konec + "\n" : Telemetry(gameId, g);
        }

        static string Telemetry(int id, Game g)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}\n{1} {2}\n{3} {4}\n{5}\n{6} {7}\n", id, g.X, g.Y, g.Vx, g.Vy, g.P, g.L, g.R);
        }
    }
}
