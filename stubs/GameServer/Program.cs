// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. Runs the server alone: GameServer [port] [dataDir].
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string data = args.Length > 1 ? args[1] : FindData();
            Server server = new Server(data);
            server.Start(port);
            Console.WriteLine("GameServer: serving " + server.Url + " (data " + Path.GetFullPath(data) + "); Ctrl+C or end of input stops it");
            ManualResetEventSlim done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { try { while (Console.In.ReadLine() != null) { } } catch (Exception) { } done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }

        /// <summary>Data/ beside SelneRo.sln, found by walking up from the current folder.</summary>
        private static string FindData()
        {
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "SelneRo.sln"))) return Path.Combine(d.FullName, "Data");
            return "Data";
        }
    }
}
