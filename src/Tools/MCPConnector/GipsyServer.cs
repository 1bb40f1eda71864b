using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TaldaTix.Tools.MCPConnector;
using BsSettings = TaldaTix.Properties.Settings;

namespace TaldaTix.Tools.Gipsy
{
    // Owns the local Gipsy process: starts it, gives Revit its WebSocket connection and the WebView2
    // pane its page, and kills the process when the add-in unloads - an orphaned process would keep
    // serving with a token Revit no longer knows.
    internal static class GipsyServer
    {
        public const int PreferredPort = 41300;
        public const int PreferredPreviewPort = 41301;   // Revit's preview pane = Gipsy's browser

        private const string ExeName  = "gipsy.exe";
        private const string ReadyLine = "GIPSY_READY";
        private static readonly TimeSpan ReadyTimeout = TimeSpan.FromSeconds(30);

        private static readonly object Gate = new object();
        private static Process _process;

        // Where the page is loaded from: the chosen port plus a per-run token. Any local process can reach
        // the port, so the token - handed over once via /launch, never written to disk - is what keeps them out.
        public static int Port { get; private set; }
        public static string Token { get; private set; }

        public static bool IsRunning
        {
            get { try { return _process != null && !_process.HasExited; } catch { return false; } }
        }

        public static bool IsSignedIn => !string.IsNullOrEmpty(BsSettings.Default.token);

        public static string BaseUrl   => $"http://127.0.0.1:{Port}";
        public static string LaunchUrl => BaseUrl + "/launch?token=" + Token;   // one-time exchange: sets the session cookie, redirects to /
        public static string HubUrl    => $"ws://127.0.0.1:{Port}/revit/ws?token={Token}";
        public static string McpUrl    => $"http://127.0.0.1:{PreferredPort}/mcp";   // the MCP endpoint never moves

        // Start if needed and open the WebSocket. Everything waits up to ~30 s, so callers
        // outside the pane's own Task.Run must not use this.
        public static void EnsureStarted()
        {
            lock (Gate)
                if (!IsRunning) Start();

            if (!WebSocketService.Instance.IsConnected)
            {
                bool connected = Task.Run(() => WebSocketService.Instance.ConnectAsync(HubUrl)).GetAwaiter().GetResult();

                if (!connected)
                    throw new InvalidOperationException("Gipsy started but Revit could not connect to it. Close and reopen the Gipsy pane.");
            }
        }

        private static void Start()
        {
            if (!IsSignedIn) throw new InvalidOperationException("Sign in to TaldaTix to use Gipsy: About Us > Login.");

            string exe = Path.Combine(Application.AddInFolder, ExeName);
            if (!File.Exists(exe)) throw new InvalidOperationException("gipsy.exe is missing from " + Application.AddInFolder + ". Reinstall TaldaTix.");

            string token = NewToken();
            int port = PortOrFree(PreferredPort);
            int previewPort = PortOrFree(PreferredPreviewPort, taken: port);

            var info = new ProcessStartInfo
            {
                FileName = exe,
                WorkingDirectory = Application.AddInFolder,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8
            };
            var env = info.EnvironmentVariables;
            env["APP_ENVIRONMENT"] = "release";
            env["HTTP_SERVER_HOST"] = "127.0.0.1";
            env["HTTP_SERVER_PORT"] = port.ToString();
            env["GIPSY_PREVIEW_PORT"] = previewPort.ToString();
            env["GIPSY_LAUNCH_TOKEN"] = token;
            env["GIPSY_OWNER_ID"] = OwnerId();
            env["GIPSY_OWNER_EMAIL"] = BsSettings.Default.email ?? "";
            env["GIPSY_OWNER_NAME"] = BsSettings.Default.username ?? "";
            env["GIPSY_PARENT_PID"] = Process.GetCurrentProcess().Id.ToString();

            var process = new Process { StartInfo = info, EnableRaisingEvents = true };
            var ready = new TaskCompletionSource<int>();
            var lastError = new StringBuilder();

            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                if (e.Data.StartsWith(ReadyLine, StringComparison.Ordinal)) ready.TrySetResult(ReadPort(e.Data.Substring(ReadyLine.Length)));
            };
            process.ErrorDataReceived += (s, e) => { if (!string.IsNullOrEmpty(e.Data)) lock (lastError) lastError.Clear().Append(e.Data); };
            process.Exited += (s, e) => ready.TrySetResult(0);

            try { process.Start(); }
            catch (Exception ex)
            {
                process.Dispose();
                throw new InvalidOperationException("Gipsy could not start: " + ex.Message);
            }
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            if (!ready.Task.Wait(ReadyTimeout) || ready.Task.Result <= 0)
            {
                string detail; lock (lastError) detail = lastError.ToString();
                Kill(process);
                throw new InvalidOperationException(string.IsNullOrEmpty(detail) ? "Gipsy did not start within 30 seconds. Restart Revit and open the Gipsy pane again." : "Gipsy could not start: " + detail);
            }

            _process = process;
            Token = token;
            Port = ready.Task.Result;
        }

        // Signed out: drop the connection and kill Gipsy together, so the next sign-in starts a
        // fresh process with a fresh token. An orphaned Gipsy would stay signed in.
        public static void OnSignedOut()
        {
            Views.frmGipsyDockablePanel.Current?.OnSignedOut();

            Process old;
            lock (Gate) { old = _process; _process = null; }
            if (old == null) return;

            Task.Run(() =>
            {
                try { WebSocketService.Instance.DisconnectAsync().Wait(TimeSpan.FromSeconds(3)); }
                catch { }
                Kill(old);
            });
        }

        public static void Stop()
        {
            try { Task.Run(() => WebSocketService.Instance.DisconnectAsync()).Wait(TimeSpan.FromSeconds(3)); }
            catch { }

            lock (Gate)
            {
                if (_process != null) Kill(_process);
                _process = null;
            }
        }

        private static void Kill(Process process)
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(3000);
                }
            }
            catch (Exception)            // never mask the real startup failure
            {
            }
            finally { process.Dispose(); }
        }

        private static int ReadPort(string json)
        {
            try
            {
                using (var doc = JsonDocument.Parse(json.Trim()))
                    return doc.RootElement.GetProperty("port").GetInt32();
            }
            catch
            {
                return 0;
            }
        }

        private static string NewToken()
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);

            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes) sb.Append(b.ToString("x2"));   // lowercase hex, unreserved in a query string
            return sb.ToString();
        }

        private static int PortOrFree(int preferred, int taken = 0)
        {
            if (preferred != taken && CanBind(preferred)) return preferred;

            // No admin needed to bind an OS-chosen free port on loopback.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool CanBind(int port)
        {
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;   // another Revit session may already own it; fall back to a free one
            }
        }

        // The stable server user id, falling back to the e-mail.
        private static string OwnerId()
        {
            string sub = JwtClaim(BsSettings.Default.token, "sub");
            if (!string.IsNullOrEmpty(sub)) return sub;

            string email = BsSettings.Default.email;
            return string.IsNullOrEmpty(email) ? "local" : email.Trim().ToLowerInvariant();
        }

        private static string JwtClaim(string jwt, string claim)
        {
            try
            {
                string[] parts = (jwt ?? "").Split('.');
                if (parts.Length < 2) return null;

                string payload = parts[1].Replace('-', '+').Replace('_', '/');
                switch (payload.Length % 4)
                {
                    case 2: payload += "=="; break;
                    case 3: payload += "="; break;
                }

                using (var doc = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload))))
                    return doc.RootElement.TryGetProperty(claim, out var value) ? value.ToString() : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
