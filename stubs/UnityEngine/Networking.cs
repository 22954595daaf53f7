// Stand-in for Unity's engine (not available here): UnityWebRequest, WWW and WWWForm over HttpClient. GAME_SERVER_URL, when
// set, receives every request (its base + the request's path and query); unset, requests fail as without network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebResult
    {
        public byte[] data = new byte[0];
        public string error;
        public bool network;
    }

    // Requests run on HttpClient; the frame after one is sent, the frame loop waits for it and completes it.
    internal static class Web
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<(int frame, Task<WebResult> task, Action<WebResult> done)> s_Pending = new List<(int, Task<WebResult>, Action<WebResult>)>();

        internal static void Send(string method, string url, byte[] body, int timeout, Action<WebResult> done) =>
            s_Pending.Add((Time.frameCount, Run(method, url, body, timeout), done));

        static Task<WebResult> Run(string method, string url, byte[] body, int timeout)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var path = Uri.UnescapeDataString(url.Substring(7));
                if (path.StartsWith("//")) path = path.Substring(1);
                return Task.FromResult(File.Exists(path) ? new WebResult { data = File.ReadAllBytes(path) }
                    : new WebResult { error = "Cannot connect to destination host", network = true });
            }
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return Task.FromResult(new WebResult { error = "Cannot resolve destination host", network = true });
            return Http(method, server.TrimEnd('/') + uri.PathAndQuery, body, timeout);
        }

        // Bodies are always url-encoded forms (WWWForm).
        static async Task<WebResult> Http(string method, string url, byte[] body, int timeout)
        {
            // Unity treats a timeout of 0 as no timeout at all; here a timeout of 0 or less
            // becomes 30 seconds, and when it runs out the request fails as a network error.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using var resp = await s_Client.SendAsync(msg, cts.Token).ConfigureAwait(false);
                var r = new WebResult { data = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false) };
                if ((int)resp.StatusCode >= 400) r.error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                return r;
            }
            catch (OperationCanceledException) { return new WebResult { error = "Request timeout", network = true }; }
            catch (Exception) { return new WebResult { error = "Cannot connect to destination host", network = true }; }
        }

        internal static void Poll()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (p.frame >= Time.frameCount) continue;
                s_Pending.Remove(p);
                // The callback runs no earlier than the frame after the request was sent, and
                // GetResult blocks the frame loop until the request ends, whereas Unity keeps
                // running frames while a request is in flight.
                p.done(p.task.GetAwaiter().GetResult());
            }
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data = new byte[0];
        public byte[] data => m_Data;
        public string text => Encoding.UTF8.GetString(m_Data);
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url, m_Method;
        byte[] m_Body;
        AsyncOperation m_Op;

        UnityWebRequest(string url, string method)
        {
            m_Url = url;
            m_Method = method;
        }

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isError { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        /// <summary>
        /// Unity gives this request a texture download handler; here it only fetches raw bytes into
        /// the plain downloadHandler.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri) => Get(uri);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST") { m_Body = formData.data };

        public AsyncOperation Send()
        {
            if (m_Op != null) return m_Op;
            m_Op = new AsyncOperation();
            Web.Send(m_Method, m_Url, m_Body, timeout, r =>
            {
                error = r.error;
                isError = r.network;
                downloadHandler.m_Data = r.data;
                m_Op.m_Done = true;
            });
            return m_Op;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder m_Data = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_Data.Length > 0) m_Data.Append('&');
            m_Data.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(m_Data.ToString());
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        Networking.WebResult m_Result;

        public WWW(string url) => Networking.Web.Send("GET", url, null, 0, r => m_Result = r);
        public WWW(string url, WWWForm form) => Networking.Web.Send("POST", url, form.data, 0, r => m_Result = r);

        public override bool keepWaiting => m_Result == null;
        public string error => m_Result?.error;
        byte[] bytes => m_Result?.data ?? new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public void Dispose() { }
    }
}
