// Plain stand-in for Unity's WWW and WWWForm (UnityEngine): real HTTP through HttpClient; the GAME_SERVER setting sends every address to a local server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string err;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            task = Task.Run(() => Fetch(url, server, postData, headers));
        }

        async Task Fetch(string url, string server, byte[] post, Dictionary<string, string> headers) {
            try {
                if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (post != null) req.Content = new ByteArrayContent(post);
                if (headers != null) foreach (var h in headers) {
                    if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    else req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var res = await client.SendAsync(req);
                data = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + (res.ReasonPhrase ?? res.StatusCode.ToString());
            } catch (Exception e) {
                err = e.Message;
            }
        }

        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Only 0 or 1, unlike Unity, which reports partial download progress.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone && data != null ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Does nothing and the request runs on, unlike Unity, where Dispose aborts it.
        /// </summary>
        public void Dispose() { }
        internal void WaitUntilDone() => task.Wait();
    }

    public class WWWForm {
        readonly StringBuilder body = new StringBuilder();
        public void AddField(string fieldName, string value) {
            if (body.Length > 0) body.Append('&');
            body.Append(Escape(fieldName)).Append('=').Append(Escape(value));
        }
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        static string Escape(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
