// Plain stand-in for the game's web server: content archives, jokes and unlock files, score posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServerStandIn {
    public class GameServer : IDisposable {
        const string Auth = "Basic ZWxlY3Rpb253YXJ6OnpvbWJpZXo=";
        static readonly string[] Folders = { "heroes/Donkey", "heroes/Elephant", "heroes/Eagle", "heroes/Bison", "levels/world1", "levels/world2" };
        static readonly string[] Heroes = { "Donkey", "Elephant", "Eagle", "Bison" };
        static readonly string[] Zombies = { "Walker", "Jumper", "BushMan", "Flyer", "Troll", "Shoop" };
        static readonly string[] Intros = { "Brains! Vote!", "{0} ate the ballot box.", "Polls close at midnight, {0} opens at midnight.", "Vote {1}!", "A {0} asked for a recount of its fingers." };
        static readonly string[] Outros = { "Recount!", "{1} won by a head.", "The {0} conceded. Its arm fell off first.", "No brains, no votes.", "Even a {0} votes more often than you." };
        readonly HttpListener listener = new HttpListener();
        readonly List<Dictionary<string, string>> posts = new List<Dictionary<string, string>>();
        readonly byte[] zip512, zip1024, jokes, unlocks;

        public int Port { get; }
        public string JokesXml { get; }
        public IReadOnlyList<Dictionary<string, string>> ScorePosts { get { lock (posts) return posts.ToArray(); } }

        public GameServer(int port) {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            zip512 = Zip(Png(512));
            zip1024 = Zip(Png(1024));
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">\n<dict>\n");
            for (int l = 1; l <= 20; l++) {
                sb.Append("\t<key>Level" + l + "</key>\n\t<dict>\n");
                for (int h = 0; h < 4; h++) {
                    int n = (l - 1) * 4 + h;
                    string z = Zombies[n % 6];
                    sb.Append("\t\t<key>" + Heroes[h] + "</key>\n\t\t<dict>\n\t\t\t<key>Zombie</key><string>" + z + "</string>\n");
                    sb.Append("\t\t\t<key>Intro</key><string>" + string.Format(Intros[n % 5], z, Heroes[h]) + "</string>\n");
                    sb.Append("\t\t\t<key>Outro</key><string>" + string.Format(Outros[(n + l) % 5], z, Heroes[h]) + "</string>\n\t\t</dict>\n");
                }
                sb.Append("\t</dict>\n");
            }
            JokesXml = sb.Append("</dict>\n</plist>\n").ToString();
            jokes = Encoding.UTF8.GetBytes(JokesXml);
            unlocks = Encoding.UTF8.GetBytes("<plist version=\"1.0\"><dict><key>UnlockedLevels</key><integer>4</integer><key>UnlockAllPrice</key><string></string></dict></plist>");
        }

        public void Start() {
            listener.Start();
            new Thread(() => {
                while (listener.IsListening) {
                    try {
                        var c = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(c));
                    } catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { if (listener.IsListening) listener.Stop(); }
        public void Dispose() { Stop(); listener.Close(); }

        void Handle(HttpListenerContext c) {
            var rq = c.Request;
            string path = rq.Url.AbsolutePath, extra = "";
            int code = 200;
            byte[] body = null;
            string type = "text/xml";
            if (rq.HttpMethod == "GET") {
                type = "application/zip";
                if (path == "/content/content_512.zip") body = zip512;
                else if (path == "/content/content.zip" || path == "/content/content_1024.zip") body = zip1024;
                else { type = "text/xml"; body = path == "/zombiez/jokes.xml" ? jokes : path == "/zombiez/unlocks.xml" ? unlocks : null; }
            } else if (rq.HttpMethod == "POST" && path == "/zombiez/score") {
                type = "text/plain";
                string text = new StreamReader(rq.InputStream, Encoding.UTF8).ReadToEnd();
                if (rq.Headers["Authorization"] != Auth) { code = 401; body = Encoding.UTF8.GetBytes("Unauthorized"); } else {
                    var f = new Dictionary<string, string>();
                    foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                        int i = pair.IndexOf('=');
                        string k = i < 0 ? pair : pair.Substring(0, i), v = i < 0 ? "" : pair.Substring(i + 1);
                        f[Un(k)] = Un(v);
                        extra += " " + Un(k) + "=" + Un(v);
                    }
                    lock (posts) posts.Add(f);
                    body = Encoding.UTF8.GetBytes("OK");
                }
            }
            if (body == null) { code = 404; type = "text/plain"; body = Encoding.UTF8.GetBytes("Not found"); }
            Console.WriteLine("[server] " + rq.HttpMethod + " " + path + " " + code + extra);
            try {
                c.Response.StatusCode = code;
                c.Response.ContentType = type;
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            } catch (Exception) { }
        }

        static string Un(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        static byte[] Zip(byte[] png) {
            var ms = new MemoryStream();
            using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var f in Folders)
                    for (int i = 0; i < 4; i++)
                        using (var s = z.CreateEntry(f + "/frame" + i + ".png").Open()) s.Write(png, 0, png.Length);
            return ms.ToArray();
        }

        static byte[] Png(int size) {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
                var row = new byte[size * 4 + 1];
                for (int y = 0; y < size; y++) z.Write(row, 0, row.Length);
            }
            var ihdr = new byte[13];
            Be(ihdr, 0, size); Be(ihdr, 4, size);
            ihdr[8] = 8; ihdr[9] = 6;
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", raw.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static void Be(byte[] b, int at, uint v) { for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i)); }
        static void Be(byte[] b, int at, int v) { Be(b, at, (uint)v); }

        static readonly uint[] Crcs = MakeCrcs();
        static uint[] MakeCrcs() {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++) {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        static void Chunk(Stream o, string type, byte[] data) {
            var b = new byte[data.Length + 12];
            Be(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++) crc = Crcs[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            Be(b, b.Length - 4, ~crc);
            o.Write(b, 0, b.Length);
        }
    }
}
