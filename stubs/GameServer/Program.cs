// Plain stand-in for the game's web server: console entry point (port from args[0] or GAME_SERVER_PORT).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServerStandIn {
    public static class Program {
        public static void Main(string[] args) {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(p) ? 8765 : int.Parse(p);
            var done = new ManualResetEvent(false);
            Action<PosixSignalContext> quit = c => { c.Cancel = true; done.Set(); };
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, quit);
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, quit);
            using var server = new GameServer(port);
            server.Start();
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + " (Ctrl+C to stop)");
            done.WaitOne();
        }
    }
}
