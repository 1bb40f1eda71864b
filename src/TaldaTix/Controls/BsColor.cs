namespace TaldaTix.Controls;

/// <summary>Colours of the TaldaTix palette as text, for view models that bind a background by its colour.</summary>
public static class BsColor
{
    public const string BsBlue180 = "#DDF4FF";
    public const string BsBase150 = "#F6F8FA";
}
