namespace TaldaTix.Controls.Icons;

/// <summary>Names of the icons a <see cref="BsIcon"/> draws (its Kind).</summary>
public static class BsIconKind
{
    public const string Info = "info";
    public const string Warn = "alert";
    public const string Check = "ok";
    public const string Copy = "copy";

    /// <summary>Resource key of the geometry drawn for an icon name or alias; null when none.</summary>
    public static string GeometryKey(string kind)
    {
        if (string.IsNullOrEmpty(kind)) return null;
        if (BsIconCatalog.Aliases.TryGetValue(kind, out var name)) kind = name;
        return BsIconCatalog.Geometries.TryGetValue(kind, out var key) ? key : null;
    }
}
