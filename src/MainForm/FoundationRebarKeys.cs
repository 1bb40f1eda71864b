using TaldaTix.Models.Licensing;

namespace TaldaTix.Tools.FoundationRebar;

/// <summary>Key under which the foundation rebar command remembers how the user selected the foundations.</summary>
internal static class _31_21207802_tool
{
    public static string rb0000132 => "foundation_rebar_custom";
}

/// <summary>Key under which the pile rebar command remembers how the user selected the foundations.</summary>
internal static class _32_61081314_tool
{
    public static string rb0000187 => "pile_rebar_custom";
}

/// <summary>The product that covers the piles.</summary>
internal static class _31_41244802_tool
{
    public static string rb0000206 => ProductKeys.PileRebar;
}

/// <summary>Prefix of the pile section keys (FoundationRebarBuilder.SectionKey).</summary>
internal static class _31_82795802_tool
{
    public static string rb0000181 => "P:";
}

/// <summary>Prefix of the beam section keys (FoundationRebarBuilder.BeamSectionKey).</summary>
internal static class _32_61394218_tool
{
    public static string rb0000196 => "B:";
}
