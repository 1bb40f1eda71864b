namespace TaldaTix.Tools.FramingRebar;

/// <summary>
/// Keys under which the framing rebar commands remember how the user selected the beams.
/// </summary>
internal static class Resources
{
    public const string FramingRebar = "framing_rebar_custom";
    public const string AdvancedFramingRebar = "advanced_framing_rebar_custom";
}
