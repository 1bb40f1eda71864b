namespace TaldaTix.Models.Licensing;

/// <summary>
/// String keys that correspond to licensable product modules.
/// </summary>
public static class ProductKeys
{
    /// <summary>Formwork module.</summary>
    public const string Formwork = "FORMWORK";

    /// <summary>Advanced framing rebar module.</summary>
    public const string AdvancedFramingRebar = "ADV_FRAMING_REBAR";

    /// <summary>Advanced column rebar module.</summary>
    public const string AdvancedColumnRebar = "ADV_COLUMN_REBAR";

    /// <summary>Pile rebar module.</summary>
    public const string PileRebar = "PILE_REBAR";
}
