/*
 * Holds the dashboard's view-model layer: log and config-status row models, plus a singleton view
 * model that keeps bridge state, a log list and a list of client config statuses. Property
 * notifications and collection changes are marshalled to the dispatcher captured at construction
 * or by SetDispatcher, so AddLog, CheckConfigStatus and CheckHealthAsync can run off the UI
 * thread. CheckConfigStatus clears the status list, then adds one row per client by resolving a
 * config path, parsing it as JSON and looking for the server's entry. CheckHealthAsync posts an
 * MCP init request, carries the returned session header into a tools list request, and reports the
 * tool count in HealthStatus and the log.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Threading;
using TaldaTix.Tools.MCPConnector;
using TaldaTix.Tools.MCPConnector.Localization;

namespace TaldaTix.Tools.MCPConnector.Views;

// ─── Log / status item models ─────────────────────────────────────────────────

public class LogEntry
{
    public DateTime Timestamp { get; set; }
    public string   Message   { get; set; }
    public LogLevel Level     { get; set; }

    /// <summary>
    /// The time text is formatted with a localized pattern, so its layout follows the resource
    /// string rather than the culture default.
    /// </summary>
    public string FormattedTime => Timestamp.ToString(Strings.Format_TimeHMS);
    /// <summary>
    /// Any level other than Success, Warning or Error, Info included, falls through to the info
    /// tag.
    /// </summary>
    public string LevelTag => Level switch
    {
        LogLevel.Success => Strings.Tag_OK,
        LogLevel.Warning => Strings.Tag_WARN,
        LogLevel.Error   => Strings.Tag_ERR,
        _                => Strings.Tag_INFO,
    };
    /// <summary>
    /// Uses the same mapping as LevelTag, so a row's tag and colour always agree.
    /// </summary>
    public string LevelColor => Level switch
    {
        LogLevel.Success => Colors.Success,
        LogLevel.Warning => Colors.Warning,
        LogLevel.Error   => Colors.Error,
        _                => Colors.Info,
    };
}

/// <summary>
/// Only Status and StatusColor raise change events. Label and Path must therefore be set before the
/// item is shown, which AddConfig does in the initializer. Events fire on the calling thread.
/// </summary>
public class ConfigStatusItem : INotifyPropertyChanged
{
    private string _status, _statusColor;

    public string Label    { get; set; }
    public string Path     { get; set; }

    public string Status
    {
        get => _status;
        set { _status = value; OnPropertyChanged(); }
    }

    public string StatusColor
    {
        get => _statusColor;
        set { _statusColor = value; OnPropertyChanged(); }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged([CallerMemberName] string name = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

// ─── Dashboard ViewModel ──────────────────────────────────────────────────────

public class MCPDashboardViewModel : INotifyPropertyChanged
{
    private static MCPDashboardViewModel _instance;
    /// <summary>
    /// The first access creates the instance, and its constructor binds to that thread's
    /// dispatcher. First access should happen on the UI thread, or SetDispatcher should be called
    /// there afterwards.
    /// </summary>
    public static MCPDashboardViewModel Instance => _instance ??= new MCPDashboardViewModel();

    private bool   _isServerRunning;
    private string _serverStatus   = Strings.Dashboard_ServerOffline;
    private string _healthStatus   = Strings.Dashboard_HealthNotChecked;
    /// <summary>
    /// Read once from the current settings at construction; later settings changes reach the health
    /// check only if ServerAddress is set.
    /// </summary>
    private string _serverAddress  = McpSettingsStore.Current.McpUrl;
    /// <summary>
    /// Built from the prefix, the preferred bridge port and the suffix.
    /// </summary>
    private string _wsAddress      = Strings.Url_BridgePrefix + Gipsy.GipsyServer.PreferredPort + Strings.Url_BridgeSuffix;

    private Dispatcher                          _dispatcher;
    private readonly ObservableCollection<LogEntry>         _logs;
    private readonly ObservableCollection<ConfigStatusItem> _configStatuses;

    private MCPDashboardViewModel()
    {
        // CurrentDispatcher creates a dispatcher for a thread that has none, so building on a
        // worker thread would tie every notification to that thread.
        _dispatcher     = Dispatcher.CurrentDispatcher;
        _logs           = new ObservableCollection<LogEntry>();
        _configStatuses = new ObservableCollection<ConfigStatusItem>();
    }

    internal void SetDispatcher()
    {
        // Rebinds marshalling to the caller's thread; call it from the thread that owns the bound
        // controls.
        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    // ── Properties ───────────────────────────────────────────────────────────

    public bool IsServerRunning
    {
        get => _isServerRunning;
        // ToggleButtonText and CanCheckHealth are computed from this flag and have no setters, so
        // their change events are raised here.
        set { _isServerRunning = value; OnPropertyChanged(); OnPropertyChanged(nameof(ToggleButtonText)); OnPropertyChanged(nameof(CanCheckHealth)); }
    }

    public string ServerStatus
    {
        get => _serverStatus;
        set { _serverStatus = value; OnPropertyChanged(); }
    }

    public string HealthStatus
    {
        get => _healthStatus;
        set { _healthStatus = value; OnPropertyChanged(); }
    }

    public string ServerAddress
    {
        get => _serverAddress;
        set { _serverAddress = value; OnPropertyChanged(); }
    }

    public string WsAddress
    {
        get => _wsAddress;
        set { _wsAddress = value; OnPropertyChanged(); }
    }

    public string ToggleButtonText => IsServerRunning ? Strings.Dashboard_StopBridge : Strings.Dashboard_StartBridge;
    public bool   CanCheckHealth   => IsServerRunning;

    public ObservableCollection<LogEntry>         Logs           => _logs;
    public ObservableCollection<ConfigStatusItem> ConfigStatuses => _configStatuses;

    // ── Localization ─────────────────────────────────────────────────────────

    public void applyLocalization()
    {
        // HealthStatus is reset to unknown even after a successful check, so a language switch
        // hides the last result.
        ServerStatus = LocalizationManager.L(IsServerRunning ? "MCPConnector.UI.ServerStatus.Running" : "MCPConnector.UI.ServerStatus.Stopped");
        HealthStatus = LocalizationManager.L("MCPConnector.UI.HealthStatus.Unknown");
    }

    // ── Log methods ──────────────────────────────────────────────────────────

    public void AddLog(string message, LogLevel level = LogLevel.Info)
    {
        var entry = new LogEntry { Timestamp = DateTime.Now, Message = message, Level = level };

        // Bound ObservableCollections must change on their dispatcher thread. Invoke is
        // synchronous, so a background caller waits until the entry is added.
        if (_dispatcher.CheckAccess())
            Logs.Add(entry);
        else
            _dispatcher.Invoke(() => Logs.Add(entry));
    }

    // ── Config status scanning ───────────────────────────────────────────────

    public void CheckConfigStatus()
    {
        // Runs synchronously so the old rows are gone before any new row is added. Each AddConfig
        // also uses Invoke, so the rows keep the call order: desktop, Cursor, code.
        _dispatcher.Invoke(() => ConfigStatuses.Clear());

        // Claude Desktop
        AddConfig(Strings.Config_ClaudeDesktop, GetClaudeConfigPath(), "mcpServers");

        // Cursor
        AddConfig(Strings.Config_Cursor, GetCursorConfigPath(), Strings.Config_McpCursorKey);

        // Claude Code
        AddConfig(Strings.Config_ClaudeCode, GetClaudeCodeConfigPath(), Strings.Config_McpCursorKey);

        AddLog(Strings.Log_StatusRefreshed, LogLevel.Info);
    }

    private void AddConfig(string label, string path, string mcpKey)
    {
        // A null path is shown as the not-found text in the row.
        var item = new ConfigStatusItem { Label = label, Path = path ?? Strings.Log_NotFound };

        // A missing path or file is reported as not installed, in the error colour.
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            item.Status      = Strings.Config_NotInstalled;
            item.StatusColor = Colors.Error;
        }
        else
        {
            try
            {
                var json = File.ReadAllText(path);
                var node = JsonNode.Parse(json);
                // Counts as registered only if the servers object holds a non-null entry under the
                // app name; a JSON null value reads as not registered.
                bool registered = node?[Strings.Mcp_ServersKey]?[Strings.Mcp_AppName] != null;
                item.Status      = registered ? Strings.Config_Registered : Strings.Config_NotRegistered;
                item.StatusColor = registered ? Colors.Success : Colors.Warning;
            }
            catch
            {
                // Any read or parse failure, such as a file that is not JSON, lands here instead
                // of aborting the whole scan.
                item.Status      = Strings.Config_ReadError;
                item.StatusColor = Colors.Error;
            }
        }

        _dispatcher.Invoke(() => ConfigStatuses.Add(item));
    }

    // ── Health check ─────────────────────────────────────────────────────────

    public async Task<bool> CheckHealthAsync()
    {
        try
        {
            // Each check uses a new client with a five-second timeout. A timeout throws, and the
            // catch below turns it into a failed status.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

            // Step 1 — initialise a temporary MCP session
            var initContent = new StringContent(
                Json.MinimalMcpInit,
                Encoding.UTF8,
                Strings.Mime_Json);

            var initResponse = await client.PostAsync(_serverAddress, initContent);
            if (!initResponse.IsSuccessStatusCode)
            {
                // Shows the numeric HTTP code, for example 404, after the init-failed prefix.
                HealthStatus = Strings.Health_InitFailedPrefix + (int)initResponse.StatusCode;
                AddLog(Strings.Log_HealthCheckStatusHttp + (int)initResponse.StatusCode, LogLevel.Error);
                return false;
            }

            // Takes the first value of the session header, or null when the server sends none.
            var sessionId = initResponse.Headers.TryGetValues(McpSettingsStore.SESSION_HEADER, out var vals)
                            ? vals.FirstOrDefault()
                            : null;

            // Step 2 — list tools with the session id
            var listContent = new StringContent(
                Json.McpToolsListReq,
                Encoding.UTF8,
                Strings.Mime_Json);

            // The header is attached only when a session id exists, so servers that do not issue
            // sessions still receive the list request.
            if (sessionId != null)
                listContent.Headers.Add(McpSettingsStore.SESSION_HEADER, sessionId);

            var listResponse = await client.PostAsync(_serverAddress, listContent);
            if (!listResponse.IsSuccessStatusCode)
            {
                HealthStatus = Strings.Health_Failed;
                AddLog(Strings.Log_HealthCheckStatusHttp + (int)listResponse.StatusCode, LogLevel.Error);
                return false;
            }
            var body         = await listResponse.Content.ReadAsStringAsync();

            var root  = JsonNode.Parse(body);
            // Counts the array at result, then the tools key. Any missing level gives 0; a result
            // holding three tools gives 3. A non-array value throws and is caught below.
            int count = root?[McpSettingsStore.RESULT_KEY]?[McpSettingsStore.TOOLS_LIST_KEY]?.AsArray()?.Count ?? 0;

            HealthStatus = Strings.Health_OkPrefix + count + Strings.Health_OkSuffix;
            AddLog(Strings.Log_HealthCheckPrefix + count + Strings.Log_HealthCheckSuffix, LogLevel.Success);
            return true;
        }
        catch (Exception ex)
        {
            // Covers timeouts, connection errors and unparsable bodies alike; the exception
            // message goes to the log.
            HealthStatus = Strings.Health_Failed;
            AddLog(Strings.Log_HealthCheckErrorPrefix + ex.Message, LogLevel.Error);
            return false;
        }
    }

    // ── Helpers ──────────────────────────────────────────────────────────────

    private static string GetClaudeConfigPath()
        => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            Strings.Path_ClaudeProfileDir,
            Strings.Path_ClaudeJson);

    /// <summary>
    /// Takes the first subdirectory matching the wildcard under the local app-data root, then
    /// appends fixed segments. It returns null if the root or a match is missing, or on any
    /// exception, and AddConfig shows null as not installed.
    /// </summary>
    private static string GetCursorConfigPath()
    {
        try
        {
            var devDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Strings.Path_CursorRoot);
            if (!Directory.Exists(devDir)) return null;
            var userDir = Directory.GetDirectories(devDir, Strings.Path_CursorWildcard).FirstOrDefault();
            if (userDir == null) return null;
            return Path.Combine(
                userDir,
                Strings.Path_CursorUserDir,
                Strings.Path_CursorDataDir,
                Strings.Path_CursorGlobalStorage,
                Strings.Path_CursorStateDb);
        }
        catch { return null; }
    }

    /// <summary>
    /// Built from the roaming app-data folder plus the same storage and state-file segments that
    /// the Cursor path uses.
    /// </summary>
    private static string GetClaudeCodeConfigPath()
        => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            Strings.Path_CursorGlobalStorage,
            Strings.Path_CursorStateDb);

    // ── INotifyPropertyChanged ────────────────────────────────────────────────

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string name = null)
    {
        // Same marshalling as AddLog: it raises the event directly on the dispatcher thread,
        // otherwise through a blocking Invoke.
        if (_dispatcher.CheckAccess())
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        else
            _dispatcher.Invoke(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
