/*
 * Holds the display text for a column reinforcement form as settable string properties. Most
 * properties get their starting value from a call on k.zv that runs each time an instance is
 * constructed. The block from VerticesCount to the end has no initializer, so those properties
 * stay null until a caller assigns them. Because every property is settable, a caller can replace
 * any starting value after construction.
 */
namespace TaldaTix.Models.Language.Tool_Form;

/// <summary>
/// Localized strings for the column rebar form.
/// </summary>
public class ColumnRebarFormModel
{
    /// <summary>
    /// Texts for switching between the advanced and the common mode of the form.
    /// </summary>
    public string AdvancedTitle { get; set; } = k.zv.non();
    public string UseAdvanced { get; set; } = k.zv.noo();
    public string UseCommon { get; set; } = k.zv.nop();

    /// <summary>
    /// Section labels the cross-section choice, and each of its three variants lines up with one
    /// bar-count label in the next group.
    /// </summary>
    public string Section { get; set; } = k.zv.nnu();
    public string SectionRectangle { get; set; } = k.zv.noq();
    public string SectionRound { get; set; } = k.zv.nor();
    public string SectionPolygon { get; set; } = k.zv.nos();

    public string RectangleBars { get; set; } = k.zv.nou();
    public string RoundBars { get; set; } = k.zv.nov();
    public string PolygonBars { get; set; } = k.zv.now();
    public string CornerBars { get; set; } = k.zv.nox();

    /// <summary>
    /// Field labels for bar counts and diameters, with separate corner and side diameters.
    /// </summary>
    public string BarsAlongH { get; set; } = k.zv.noy();
    public string BarsAlongB { get; set; } = k.zv.noz();
    public string BarCount { get; set; } = k.zv.npa();
    public string Diameter { get; set; } = k.zv.npb();
    public string CornerDiameter { get; set; } = k.zv.nox();
    public string SideDiameter { get; set; } = k.zv.npc();
    public string MaxSpacingMm { get; set; } = k.zv.npd();

    public string PolygonHint { get; set; } = k.zv.npe();

    /// <summary>
    /// Message texts for cases the form cannot handle: NotRebarHost, NoGeometry, UnsupportedShape
    /// and TooSmall.
    /// </summary>
    public string NotRebarHost { get; set; } = k.zv.nof();
    public string NoGeometry { get; set; } = k.zv.npf();
    public string UnsupportedShape { get; set; } = k.zv.npg();
    public string TooSmall { get; set; } = k.zv.nph();
    /// <summary>
    /// From here down there are no initializers, so on a new instance these read as null and stay
    /// that way until assigned.
    /// </summary>
    public string VerticesCount { get; set; }

    public string Name { get; set; }
    public string Create { get; set; }
    public string Cancel { get; set; }
    public string MainRebar { get; set; }
    public string StirrupRebar { get; set; }
    public string VisibilitySettings { get; set; }
    public string MainTies { get; set; }
    public string SupportTies { get; set; }
    public string StirrupType { get; set; }
    public string Type1Spacing { get; set; }
    public string Type2Spacing { get; set; }
    public string SolidInView { get; set; }
    public string UnobscuredInView { get; set; }
    public string TieColumn { get; set; }
    public string SpacingColumn { get; set; }
    public string Delete { get; set; }
}
