/*
 * Runs a loopback HTTP server for tests: the constructor picks a free port, starts an HttpListener
 * and launches Serve on a background task. Serve records each request in Seen, then asks the
 * Answer delegate for a status and text, which it sends back labelled as JSON. Dispose closes the
 * listener, which ends the loop. TestLanguage deserializes the English language model from an
 * embedded resource into LanguageModel.Instance when none is set, and reuses it afterwards.
 */
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using TaldaTix.Language;

namespace TaldaTix.Tests
{
    /// <summary>A server on 127.0.0.1 that records each request and answers as the test says.</summary>
    internal sealed class TestServer : IDisposable
    {
        public record Request(string Method, string Path, string PathAndQuery, NameValueCollection Query, NameValueCollection Headers, string Body, NameValueCollection Form)
        {
            /// <summary>"METHOD /path?query"</summary>
            public string Line => $"{Method} {PathAndQuery}";
        }

        private readonly HttpListener listener = new HttpListener();
        public readonly List<Request> Seen = new List<Request>();
        /// <summary>
        /// Called on the serving task for every request; until a test replaces it, each request
        /// gets 404 with an empty body.
        /// </summary>
        public Func<Request, (int, string)> Answer = r => (404, "");
        public readonly string Url;

        public TestServer()
        {
            Url = $"http://127.0.0.1:{FreePort()}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // Not awaited, so the constructor returns while Serve keeps accepting requests in the
            // background.
            Task.Run(Serve);
        }

        public static int FreePort()
        {
            // Port 0 lets the OS choose an unused port; the probe is stopped so the HttpListener
            // can bind that port next.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, the pending wait throws and the loop exits.
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var request = new Request(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.PathAndQuery,
                    context.Request.QueryString, context.Request.Headers, body, System.Web.HttpUtility.ParseQueryString(body));
                // Seen is filled on the serving task while the test thread may read it, so access
                // goes through this lock.
                lock (Seen) Seen.Add(request);
                var (status, text) = Answer(request);
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    internal static class TestLanguage
    {
        /// <summary>English, as Application.OnStartup loads it; loaded once for the run.</summary>
        public static LanguageModel English()
        {
            if (LanguageModel.Instance == null)
            {
                using var stream = typeof(LanguageModel).Assembly.GetManifestResourceStream(Env.EN_language_path);
                LanguageModel.Instance = JsonSerializer.Deserialize<LanguageModel>(stream);
            }
            return LanguageModel.Instance;
        }
    }
}
