/*
 * Keeps the connector's fixed texts in one place, with no state and no setup. The connection
 * messages are methods and the dashboard texts are constants. Some of them are only halves of a
 * message, and callers must put a value between the two halves.
 */
namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// The MCP connector's texts: the WebSocket's connection messages and the dashboard's labels,
    /// log lines, config file names and MCP keys.
    /// </summary>
    internal static class Strings
    {
        // WebSocketService
        public static string bca() => "Connecting to Gipsy...";
        public static string bcb() => "Connected to Gipsy";
        /// <summary>
        /// Ends in a colon and a space, so a reason can follow it directly.
        /// </summary>
        public static string bcc() => "Connection failed: ";
        public static string bcd() => "Revit closed the connection";
        public static string bce() => "Disconnected";
        public static string bcf() => "Gipsy closed the connection";
        /// <summary>
        /// The 3 is written into the text and does not follow any retry setting.
        /// </summary>
        public static string bcg() => "Could not reconnect after 3 attempts";
        /// <summary>
        /// This only reads as a sentence when an attempt number goes between it and bci, e.g. bch()
        /// + 2 + bci() gives "Reconnecting (attempt 2 of 3)...".
        /// </summary>
        public static string bch() => "Reconnecting (attempt ";
        public static string bci() => " of 3)...";

        // Dashboard
        public const string Format_TimeHMS = "HH:mm:ss";
        public const string Tag_OK = "OK";
        public const string Tag_WARN = "WARN";
        public const string Tag_ERR = "ERR";
        public const string Tag_INFO = "INFO";

        public const string Dashboard_ServerOffline = "Offline";
        public const string Dashboard_HealthNotChecked = "Not checked";
        public const string Dashboard_StartBridge = "Start";
        public const string Dashboard_StopBridge = "Stop";
        /// <summary>
        /// The prefix ends in a colon, so a port number goes between it and Url_BridgeSuffix to
        /// form a loopback WebSocket URL.
        /// </summary>
        public const string Url_BridgePrefix = "ws://127.0.0.1:";
        public const string Url_BridgeSuffix = "/revit/ws";

        public const string Config_ClaudeDesktop = "Claude Desktop";
        public const string Config_Cursor = "Cursor";
        public const string Config_ClaudeCode = "Claude Code";
        /// <summary>
        /// Holds the same text as Mcp_ServersKey.
        /// </summary>
        public const string Config_McpCursorKey = "mcpServers";
        public const string Config_NotInstalled = "Not installed";
        public const string Config_Registered = "Registered";
        public const string Config_NotRegistered = "Not registered";
        public const string Config_ReadError = "Cannot read the file";

        public const string Mcp_ServersKey = "mcpServers";
        public const string Mcp_AppName = "taldatix-revit";
        public const string Mime_Json = "application/json";

        public const string Log_StatusRefreshed = "Configuration status refreshed.";
        public const string Log_NotFound = "(not found)";
        /// <summary>
        /// A tool count goes between this and Log_HealthCheckSuffix, e.g. 12 gives "Health check
        /// passed: 12 tools available.".
        /// </summary>
        public const string Log_HealthCheckPrefix = "Health check passed: ";
        public const string Log_HealthCheckSuffix = " tools available.";
        /// <summary>
        /// Ends in "HTTP " so that a status code number follows, as in "Health check failed: HTTP
        /// 500".
        /// </summary>
        public const string Log_HealthCheckStatusHttp = "Health check failed: HTTP ";
        public const string Log_HealthCheckErrorPrefix = "Health check failed: ";

        /// <summary>
        /// With a count between this and Health_OkSuffix, 12 gives "OK (12 tools)".
        /// </summary>
        public const string Health_OkPrefix = "OK (";
        public const string Health_OkSuffix = " tools)";
        public const string Health_InitFailedPrefix = "Initialize failed: HTTP ";
        public const string Health_Failed = "Failed";

        /// <summary>
        /// A verbatim string, so the backslash is literal. It has no drive or root, so it only
        /// means something once it is joined to a base directory.
        /// </summary>
        public const string Path_ClaudeProfileDir = @"AppData\Roaming\Claude";
        public const string Path_ClaudeJson = "claude_desktop_config.json";
        public const string Path_CursorRoot = "Programs";
        /// <summary>
        /// A search pattern in which * matches any run of characters after the prefix.
        /// </summary>
        public const string Path_CursorWildcard = "cursor*";
        public const string Path_CursorUserDir = "data";
        public const string Path_CursorDataDir = "user-data";
        public const string Path_CursorGlobalStorage = @"User\globalStorage";
        public const string Path_CursorStateDb = "state.vscdb";
    }
}
