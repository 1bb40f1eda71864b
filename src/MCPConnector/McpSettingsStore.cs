namespace TaldaTix.Tools.MCPConnector;

/// <summary>
/// Where the AI clients reach Revit: Gipsy's MCP endpoint, which never moves, and the MCP
/// protocol's session header and result keys.
/// </summary>
public class McpSettingsStore
{
    public const string SESSION_HEADER = "Mcp-Session-Id";
    public const string RESULT_KEY = "result";
    public const string TOOLS_LIST_KEY = "tools";

    public static McpSettingsStore Current { get; } = new McpSettingsStore();

    public string McpUrl { get; } = "http://127.0.0.1:41300/mcp";
}
