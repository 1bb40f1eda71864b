/*
 * Revit dockable-pane page that shows the MCP connector's server state, config status and a
 * scrolling log feed. All of it is bound to the shared MCPDashboardViewModel singleton. The
 * constructor copies the running flag from MCPConnectorCommand. It subscribes to WebSocketService
 * connection changes and MCPCommandHandler command logs only if the server is already running.
 * StartServer adds those subscriptions after starting, writes client config files and launches a
 * health check. StopServer and Dispose remove the subscriptions. The event handlers turn service
 * events into localized log entries, each tagged with a LogLevel.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Tools.MCPConnector.Models;
using TaldaTix.Tools.MCPConnector.Services;
using static TaldaTix.Tools.MCPConnector.Localization.LocalizationManager;

namespace TaldaTix.Tools.MCPConnector.Views;

/// <summary>
/// Dashboard page for the MCP connector plugin, hosted as a Revit dockable pane.
/// </summary>
public partial class frmMCPDockablePanel : Page, IDisposable, IDockablePaneProvider
{
    /// <summary>
    /// Points at the process-wide Instance, not a per-page object, so log entries and status set
    /// here are shared by any other code that reads Instance.
    /// </summary>
    private readonly MCPDashboardViewModel _viewModel;

    public frmMCPDockablePanel()
    {
        _viewModel = MCPDashboardViewModel.Instance;
        _viewModel.applyLocalization();
        // Set before InitializeComponent so the XAML bindings resolve against the view model as
        // the elements are created.
        DataContext = _viewModel;
        BsTheme.Track(this);

        InitializeComponent();

        // Auto-scroll feed to bottom when new entries are added
        _viewModel.Logs.CollectionChanged += (s, a) =>
        {
            // Guard needed because Items[Count - 1] would throw on an empty list, which is what
            // the feed holds when Logs.Clear() raises CollectionChanged.
            if (FeedList.Items.Count > 0)
                FeedList.ScrollIntoView(FeedList.Items[FeedList.Items.Count - 1]);
        };

        // Set initial state from real service status
        _viewModel.IsServerRunning = MCPConnectorCommand.IsRunning;
        // Derived from the flag just copied, so the label and the toggle state start out
        // consistent.
        _viewModel.ServerStatus = _viewModel.IsServerRunning
            ? L("MCPConnector.UI.ServerStatus.Running")
            : L("MCPConnector.UI.ServerStatus.Stopped");

        // Wire up real event sources
        if (_viewModel.IsServerRunning)
        {
            // When the server is stopped at load, StartServer adds these handlers later instead.
            WebSocketService.Instance.ConnectionStateChanged += OnConnectionStateChanged;
            MCPCommandHandler.Instance.CommandLogged += OnCommandLogged;
        }

        // Kick off initial environment detection
        _viewModel.CheckConfigStatus();
        _viewModel.AddLog(L("MCPConnector.MCP.InitialDetection"), LogLevel.Info);
    }

    // ----------------------------------------------------------------
    // IDockablePaneProvider
    // ----------------------------------------------------------------

    public void SetupDockablePane(DockablePaneProviderData data)
    {
        data.FrameworkElement = this;
        // The pane docks on the right and stays hidden until the user shows it.
        data.InitialState = new DockablePaneState
        {
            DockPosition = DockPosition.Right
        };
        data.VisibleByDefault = false;
    }

    // ----------------------------------------------------------------
    // Button event handlers
    // ----------------------------------------------------------------

    private void OnToggleServerClick(object sender, RoutedEventArgs e)
    {
        // The toggle branches on the view model flag, not on MCPConnectorCommand.IsRunning, so the
        // two must be kept in sync by StartServer and StopServer.
        if (_viewModel.IsServerRunning)
            StopServer();
        else
            StartServer();
    }

    private void StartServer()
    {
        _viewModel.AddLog(L("MCPConnector.MCP.ToggleStart"), LogLevel.Info);

        try
        {
            // If Start throws, the lines below are skipped. IsServerRunning stays false, no
            // handlers are added, and the catch block sets the Error status.
            MCPConnectorCommand.Start(MCPConnectorCommand.UiApplication);
            _viewModel.IsServerRunning = true;
            _viewModel.ServerStatus = L("MCPConnector.UI.ServerStatus.Running");
            _viewModel.AddLog(L("MCPConnector.MCP.ServiceStarted"), LogLevel.Success);

            // Re-subscribe to events after (re)start
            WebSocketService.Instance.ConnectionStateChanged += OnConnectionStateChanged;
            // StopServer and Dispose remove these same two handlers.
            MCPCommandHandler.Instance.CommandLogged += OnCommandLogged;

            // AnyWritten false leads to the "already exists" entry even when errors occurred;
            // those errors are still logged by the loop below.
            var result = MCPConfigWriter.WriteAll();
            if (result.AnyWritten)
                _viewModel.AddLog(L("MCPConnector.MCP.ConfigAutoWritten"), LogLevel.Success);
            else
                _viewModel.AddLog(L("MCPConnector.MCP.ConfigAlreadyExists"), LogLevel.Info);

            foreach (var err in result.Errors)
                _viewModel.AddLog(L("MCPConnector.File.ConfigIoFailed") + err, LogLevel.Error);

            // Runs after WriteAll so the displayed config status reflects the files just written.
            _viewModel.CheckConfigStatus();

            // Trigger initial health check (non-blocking)
            _ = Task.Run<bool>(RunHealthCheckAsync);
        }
        catch (Exception ex)
        {
            // The exception message is appended directly to the localized prefix.
            _viewModel.AddLog(L("MCPConnector.Connection.Failed") + ex.Message, LogLevel.Error);
            _viewModel.ServerStatus = L("MCPConnector.UI.ServerStatus.Error");
        }
    }

    private void StopServer()
    {
        _viewModel.AddLog(L("MCPConnector.MCP.Stopping"), LogLevel.Info);

        try
        {
            // Unsubscribing before Stop means events raised while the service shuts down are not
            // logged here.
            WebSocketService.Instance.ConnectionStateChanged -= OnConnectionStateChanged;
            MCPCommandHandler.Instance.CommandLogged -= OnCommandLogged;

            MCPConnectorCommand.Stop();

            // Reached only if Stop returns normally; on an exception only the failure is logged
            // and the running state is left as it was.
            _viewModel.IsServerRunning = false;
            _viewModel.ServerStatus = L("MCPConnector.UI.ServerStatus.Stopped");
            // Health is reset because the last result no longer applies once the service is
            // stopped.
            _viewModel.HealthStatus = L("MCPConnector.UI.HealthStatus.Unknown");
            _viewModel.AddLog(L("MCPConnector.MCP.ServiceStopped"), LogLevel.Warning);
        }
        catch (Exception ex)
        {
            _viewModel.AddLog(L("MCPConnector.MCP.StopFailed") + ex.Message, LogLevel.Error);
        }
    }

    /// <summary>
    /// async void is the usual form for a WPF event handler; the start entry is logged before the
    /// awaited check.
    /// </summary>
    private async void OnHealthCheckClick(object sender, RoutedEventArgs e)
    {
        _viewModel.AddLog(L("MCPConnector.MCP.HealthCheckStart"), LogLevel.Info);
        await _viewModel.CheckHealthAsync();
    }

    private void OnDetectEnvironmentClick(object sender, RoutedEventArgs e)
    {
        _viewModel.AddLog(L("MCPConnector.MCP.DetectEnvironment"), LogLevel.Info);
        // Despite the button's purpose, this writes the config files, then reports each target
        // that WriteAll marks as written.
        var result = MCPConfigWriter.WriteAll();

        if (result.ClaudeCode)
            _viewModel.AddLog(L("MCPConnector.MCP.ClaudeCodeWritten"), LogLevel.Success);
        if (result.Msix)
            _viewModel.AddLog(L("MCPConnector.MCP.ClaudeMsixWritten"), LogLevel.Success);
        if (result.Traditional)
            _viewModel.AddLog(L("MCPConnector.MCP.AntigravityWritten"), LogLevel.Success);

        foreach (var err in result.Errors)
            _viewModel.AddLog(L("MCPConnector.File.ConfigIoFailed") + err, LogLevel.Error);

        // The "missing" entry appears only when nothing was written and no error was reported.
        if (!result.AnyWritten && result.Errors.Count == 0)
            _viewModel.AddLog(L("MCPConnector.UI.ConfigStatus.Missing"), LogLevel.Info);

        _viewModel.CheckConfigStatus();
    }

    private void OnRefreshConfigClick(object sender, RoutedEventArgs e)
    {
        _viewModel.CheckConfigStatus();
    }

    private void OnCopyLogClick(object sender, RoutedEventArgs e)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var entry in _viewModel.Logs)
            sb.AppendLine($"[{entry.FormattedTime}] [{entry.LevelTag}] {entry.Message}");

        // With an empty log the clipboard is left untouched. The "Copied" entry is added after the
        // text is built, so it is not part of the copied text.
        if (sb.Length > 0)
        {
            System.Windows.Clipboard.SetText(sb.ToString());
            _viewModel.AddLog(L("MCPConnector.Log.Copied"), LogLevel.Success);
        }
    }

    private void OnClearLogClick(object sender, RoutedEventArgs e)
    {
        // Clear triggers the scroll handler with zero items; the entry added next is then the only
        // one in the feed.
        _viewModel.Logs.Clear();
        _viewModel.AddLog(L("MCPConnector.MCP.LogCleared"), LogLevel.Info);
    }

    // ----------------------------------------------------------------
    // Event handlers for service state changes
    // ----------------------------------------------------------------

    private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
    {
        string stateText;
        // Any state outside the four listed falls to the default and shows the Unknown health
        // text.
        switch (e.State)
        {
            case ConnectionState.Connected:
                stateText = L("MCPConnector.Connection.Connected"); break;
            case ConnectionState.Disconnected:
                stateText = L("MCPConnector.Connection.Disconnected"); break;
            case ConnectionState.Connecting:
                stateText = L("MCPConnector.Connection.Connecting"); break;
            case ConnectionState.Reconnecting:
                stateText = L("MCPConnector.Connection.Reconnecting"); break;
            default:
                stateText = L("MCPConnector.UI.HealthStatus.Unknown"); break;
        }

        // For example, Connecting and Reconnecting both map to Info.
        LogLevel level = e.State == ConnectionState.Connected ? LogLevel.Success
                       : e.State == ConnectionState.Disconnected ? LogLevel.Warning
                       : LogLevel.Info;

        // The entry is built as prefix + state text + suffix + event message.
        _viewModel.AddLog(L("MCPConnector.Connection.WebSocket") + stateText + L("MCPConnector.Connection.Suffix") + e.Message, level);
    }

    private void OnCommandLogged(object sender, CommandLogEventArgs e)
    {
        // Only an exact "in" counts as incoming; every other Direction value takes the outgoing
        // branch.
        string dir = e.Direction == "in" ? L("MCPConnector.Command.ReceiveIn") : L("MCPConnector.Command.SendOut");
        // A Detail of "x" becomes " [x]"; a null or empty Detail adds nothing.
        string detail = !string.IsNullOrEmpty(e.Detail) ? $" [{e.Detail}]" : "";

        if (e.Direction == "in")
        {
            _viewModel.AddLog($"{dir} {e.Command}{detail}", LogLevel.Info);
        }
        else
        {
            // Only outgoing entries carry success or failure. For example, a failed send is logged
            // at Error level with the Failed text after the arrow.
            LogLevel level = e.Success ? LogLevel.Success : LogLevel.Error;
            _viewModel.AddLog($"{dir} {e.Command} -> {(e.Success ? L("MCPConnector.Command.Success") : L("MCPConnector.Command.Failed"))}{detail}", level);
        }
    }

    // ----------------------------------------------------------------
    // Health check
    // ----------------------------------------------------------------

    private async Task<bool> RunHealthCheckAsync()
    {
        // Wraps CheckHealthAsync as a Func<Task<bool>> so StartServer can pass it to
        // Task.Run<bool>.
        return await _viewModel.CheckHealthAsync();
    }

    public void Dispose()
    {
        // Removing a handler that was never added is a no-op for C# events, so this is harmless
        // even if the server was never started.
        WebSocketService.Instance.ConnectionStateChanged -= OnConnectionStateChanged;
        MCPCommandHandler.Instance.CommandLogged -= OnCommandLogged;
    }
}
