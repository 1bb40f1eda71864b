namespace TaldaTix.Controls;

/// <summary>Keys of the theme's brushes and styles (Themes/Bs*.xaml) for controls built in code.</summary>
public static class ThemeResourceKeys
{
    public const string TextSecondaryBrushKey = "Bs.FgMuted";
    public const string TextMutedBrushKey = "Bs.FgFaint";
    public const string ButtonDefaultStyle = "BsButtonGhost";
    public const string ButtonAccentStyle = "BsButtonPrimary";
}
