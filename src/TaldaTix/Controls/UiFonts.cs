namespace TaldaTix.Controls;

/// <summary>Resource keys of the theme's font families.</summary>
public static class UiFonts
{
    public const string MonoFamilyKey = "BsFontMono";
}
