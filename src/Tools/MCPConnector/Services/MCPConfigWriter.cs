namespace TaldaTix.Tools.MCPConnector.Services
{
    /// <summary>
    /// Registers Revit's MCP endpoint with the AI apps found on this computer (Claude Code, Claude
    /// Desktop from the Microsoft Store and the installed one); ClaudeDesktopConfig does the writing.
    /// </summary>
    internal static class MCPConfigWriter
    {
        public static ConfigWriteResults WriteAll()
        {
            return ClaudeDesktopConfig.EnsureConfiguredDetailed();
        }
    }
}
