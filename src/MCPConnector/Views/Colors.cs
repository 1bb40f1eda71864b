namespace TaldaTix.Tools.MCPConnector.Views;

/// <summary>The dashboard's status colours (log levels and config states).</summary>
public static class Colors
{
    public const string Success = "#2E7D32";
    public const string Warning = "#ED6C02";
    public const string Error   = "#D32F2F";
    public const string Info    = "#0288D1";
}
