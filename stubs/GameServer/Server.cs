// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. This file is the HttpListener on 127.0.0.1 and the public API that the
// Player and the tests use.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private static readonly string[] modules = { "", "", "Login", "Role", "World", "Corps", "Store", "Mail", "Mission", "Prop" };
        private readonly Game game;
        private HttpListener listener;

        public Server(string dataDir)
        {
            game = new Game(new Config(dataDir));
            game.Log = Console.WriteLine;
        }

        public int Port { get; private set; }

        public string Url { get { return "http://127.0.0.1:" + Port + "/option.ashx"; } }

        /// <summary>Listens on http://127.0.0.1:port/ (any path); port 0 picks a free port.</summary>
        public void Start(int port)
        {
            for (int attempt = 0; listener == null; attempt++)
            {
                int p = port > 0 ? port : FreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (port > 0 || attempt >= 9) throw;
                    continue;
                }
                listener = l;
                Port = p;
            }
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
        }

        /// <summary>The time income and power grow with: the real clock by default; a host whose game time is
        /// simulated hands in its own clock.</summary>
        public Func<DateTime> Clock { set { lock (game) game.Clock = value; } }

        /// <summary>TEST-ONLY: marks the account's real-money payments as paid and credits its balance (Game.PaidCredit).</summary>
        public void SetPaid(string account, bool paid) { lock (game) game.SetPaid(account, paid); }

        /// <summary>The code that the SMS stand-in issued to a phone, or null.</summary>
        public string LastPhoneCode(string phone) { lock (game) return game.PhoneCode(phone); }

        private static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        private void Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { break; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            string text, reply;
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
            Request req = null;
            int err = 0;
            try
            {
                req = Request.Parse(text);
                lock (game) reply = Reply.Write(0, req.Module, req.Opt, game.Handle(req));
            }
            catch (Exception e)
            {
                err = e is OpError ? ((OpError)e).Code : Err.System;
                if (!(e is OpError)) Console.WriteLine("GameServer: " + e);
                reply = Reply.Write(err, req == null ? 0 : req.Module, req == null ? 0 : req.Opt, null);
            }
            string name = req == null ? "?" : req.Module == 999 ? "BeatHeart" : req.Module >= 2 && req.Module < modules.Length ? modules[req.Module] : req.Module.ToString();
            Console.WriteLine("GameServer: " + name + " opt " + (req == null ? 0 : req.Opt) + " -> ErrID " + err);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            try
            {
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }
}
