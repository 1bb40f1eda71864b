using System;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using TaldaTix.Controls;
using Autodesk.Revit.UI;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace TaldaTix.Tools.Gipsy
{
    // The docked Gipsy pane: a WebView2 pointed at the local server. Everything the page asks for
    // comes back on the pane's dispatcher - the browser's own objects must only be touched there.
    internal sealed class GipsyWebView : IDisposable
    {
        /// <summary>
        /// Shared by every pane, so all of them run on one environment and one user-data folder. It
        /// is rebuilt only when the previous attempt faulted or was cancelled.
        /// </summary>
        private static Task<CoreWebView2Environment> _environment;

        private readonly WebView2 _view;
        private readonly Dispatcher _dispatcher;
        private EventHandler _onTheme;

        public FrameworkElement View => _view;

        public void Dispose()
        {
            // The handler is detached by reference. The theme event would otherwise keep this
            // disposed pane reachable and keep posting to it.
            if (_onTheme != null) BsTheme.Changed -= _onTheme;
            _onTheme = null;
            // Dispose must not throw during shutdown, so any failure from the control is
            // swallowed.
            try { _view.Dispose(); }
            catch (Exception) { }
        }

        public GipsyWebView(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            _view = new WebView2
            {
                DefaultBackgroundColor = BsTheme.IsDark
                    ? System.Drawing.Color.FromArgb(11, 22, 26)    // the page's own default, so there is no flash before it draws
                    : System.Drawing.Color.FromArgb(244, 247, 246)
            };
        }

        // The Evergreen runtime's version, or null when nothing is installed. No window,
        // no processes, nothing left running - callers use this to gate the connect prompt.
        public static string RuntimeVersion()
        {
            PrepareLoader();
            // Finds the installed runtime without starting a browser and throws
            // WebView2RuntimeNotFoundException when there is none.
            try { return CoreWebView2Environment.GetAvailableBrowserVersionString(); }
            catch (WebView2RuntimeNotFoundException) { return null; }
        }

        private static void PrepareLoader()
        {
        }

        private static readonly string DataFolder = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaldaTix", "WebView2");

        // Start navigation. Throws on a missing runtime - callers catch and show
        // the install prompt.
        public async Task StartAsync(string url)
        {
            // Does nothing if the folder already exists. The environment needs the folder before
            // it can use it.
            System.IO.Directory.CreateDirectory(DataFolder);

            // A task that is still running is awaited again rather than replaced, so concurrent
            // starts share one creation.
            if (_environment == null || _environment.IsFaulted || _environment.IsCanceled)
                _environment = CoreWebView2Environment.CreateAsync(null, DataFolder);
            var env = await _environment;
            await _view.EnsureCoreWebView2Async(env);

            var core = _view.CoreWebView2;
            core.Settings.IsStatusBarEnabled = false;
            core.Settings.AreDevToolsEnabled = true;

            core.WebMessageReceived += OnWebMessage;
            // Fires on every completed navigation, including reloads, so the page always receives
            // the current theme.
            core.NavigationCompleted += (s, e) => PostTheme();

            core.ProcessFailed += (s, e) =>
            {
            };

            // Post only - never a synchronous call from another thread, which could deadlock
            _onTheme = (s, e) => _dispatcher.BeginInvoke(new Action(PostTheme));
            // Subscribed only once the core exists. Dispose removes it.
            BsTheme.Changed += _onTheme;

            // Set only after the core was created with the shared environment. Setting it earlier
            // would start the control's own initialization with a default environment.
            _view.Source = new Uri(url);
        }

        // The page's selection and diagnostics requests arrive here.
        // Revit objects are walked on the add-in thread and come back to this one's dispatcher.
        private void OnWebMessage(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            string kind;
            try
            {
                // Any message that is not an object with a string "type" throws here and is
                // dropped.
                using (var doc = JsonDocument.Parse(e.WebMessageAsJson))
                    kind = doc.RootElement.GetProperty("type").GetString();
            }
            catch (Exception)
            {
                return;   // not one of ours
            }

            // Unknown kinds get no reply.
            switch (kind)
            {
                case "selection":
                    // The callback is marshalled back to the pane's dispatcher before it touches
                    // the view.
                    GipsyRequestHandler.Instance.Run(ReadSelection, (result, error) =>
                    {
                        // Failures still reply with type "selection", so the page handles both
                        // shapes under one kind.
                        _dispatcher.BeginInvoke(new Action(() => Post(error == null ? result :
                            (object)new { type = "selection", ok = false, reason = error.Message })));
                    });
                    break;
                case "diagnostics":
                    Post(Diagnostics());
                    break;
            }
        }

        private static object ReadSelection(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            // With no open document, the reply carries ok = false and a reason instead of
            // throwing.
            if (uidoc == null)
                return new { type = "selection", ok = false, reason = "Open a model in Revit, then read the selection again." };

            return new
            {
                type = "selection",
                ok = true,
                count = uidoc.Selection.GetElementIds().Count,
                document = uidoc.Document.Title,
                view = uidoc.ActiveView?.Name
            };
        }

        // The real numbers behind the page's spec-sheet guesses: versions, install paths and
        // the WebView2's own process, sampled now - callers re-read it for a fresh reading.
        private object Diagnostics()
        {
            var core = _view.CoreWebView2;
            long rendererBytes = 0;
            // If the process can't be read, this stays 0.
            try { rendererBytes = System.Diagnostics.Process.GetProcessById((int)core.BrowserProcessId).WorkingSet64; }
            catch { }

            // Sizes are whole megabytes by integer division. For example, 1,610,612,736 bytes
            // gives 1536, and anything under 1 MB gives 0.
            return new
            {
                type = "diagnostics",
                revit = Application.RevitVersionNumber,
                runtime = System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription,
                webview = typeof(CoreWebView2).Assembly.GetName().Version?.ToString(),
                coreDll = typeof(CoreWebView2).Assembly.Location,
                wpfDll = typeof(WebView2).Assembly.Location,
                runtimeVersion = core.Environment.BrowserVersionString,
                userData = core.Environment.UserDataFolder,
                appMb = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1048576,
                rendererMb = rendererBytes / 1048576
            };
        }

        private void PostTheme() => Post(new { type = "theme", dark = BsTheme.IsDark });

        private void Post(object message)
        {
            // Anything posted before the core exists is dropped, not queued.
            if (_view.CoreWebView2 == null) return;
            _view.CoreWebView2.PostWebMessageAsJson(JsonSerializer.Serialize(message));
        }
    }
}
