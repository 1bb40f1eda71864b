namespace TaldaTix.Tools.MCPConnector;

/// <summary>The JSON-RPC requests of the dashboard's health check (MCP Streamable HTTP).</summary>
public static class Json
{
    public const string MinimalMcpInit =
        "{\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"initialize\",\"params\":{\"protocolVersion\":\"2025-03-26\",\"capabilities\":{},\"clientInfo\":{\"name\":\"taldatix-health\",\"version\":\"1.0\"}}}";

    public const string McpToolsListReq =
        "{\"jsonrpc\":\"2.0\",\"id\":2,\"method\":\"tools/list\",\"params\":{}}";
}
