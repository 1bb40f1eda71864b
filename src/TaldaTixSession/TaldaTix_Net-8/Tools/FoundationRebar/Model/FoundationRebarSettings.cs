/*
 * Holds the foundation rebar options for footings, strips, foundation beams, piles and slabs as
 * one object, and each part starts from the defaults in its field initializers. The top-level
 * class owns one settings object per foundation kind plus shared view flags, and SlabSettings
 * copies those flags onto the slab mesh settings before handing them out. Every value is a plain
 * get/set property, so a JSON round trip keeps all the numbers. Range checks are not done here;
 * the view model checks only the kinds it shows before anything is saved or used.
 */
using TaldaTix.Tools.MeshRebar.Model;

namespace TaldaTix.Tools.FoundationRebar.Model;

public class FoundationRebarSettings
{
    private FootingRebarSettings footing = new();
    private StripRebarSettings strip = new();
    private FoundationBeamRebarSettings beam = new();
    private PileRebarSettings pile = new();
    private MeshRebarSettings slab = new();
    /// <summary>
    /// Keyed by section key; each inner list is one cross-tie group of bar keys, so a section can
    /// carry several groups.
    /// </summary>
    private Dictionary<string, List<List<string>>> sectionTies = new();
    private bool solidInView;
    /// <summary>
    /// Bars start unobscured and not solid; SlabSettings passes both flags to the slab.
    /// </summary>
    private bool unobscuredInView = true;

    public FootingRebarSettings Footing { get => footing; set => footing = value; }

    public StripRebarSettings Strip { get => strip; set => strip = value; }

    public FoundationBeamRebarSettings Beam { get => beam; set => beam = value; }

    public PileRebarSettings Pile { get => pile; set => pile = value; }

    public MeshRebarSettings Slab { get => slab; set => slab = value; }

    /// <summary>Cross tie groups (bar keys) per section key.</summary>
    public Dictionary<string, List<List<string>>> SectionTies { get => sectionTies; set => sectionTies = value; }

    public bool SolidInView { get => solidInView; set => solidInView = value; }

    public bool UnobscuredInView { get => unobscuredInView; set => unobscuredInView = value; }

    /// <summary>The slab mesh settings, shown in the view as the other foundation bars.</summary>
    public MeshRebarSettings SlabSettings()
    {
        slab.UnobscuredInView = unobscuredInView;
        slab.SolidInView = solidInView;
        return slab;
    }
}

public class FootingRebarSettings
{
    /// <summary>
    /// Both bottom directions default to 16 mm bars at 150 mm spacing, and their Active flag is
    /// left at the MeshDirectionSettings default.
    /// </summary>
    private MeshDirectionSettings bottomLong = new()
        { DiameterMm = 16, SpacingMm = 150 };
    private MeshDirectionSettings bottomShort = new()
        { DiameterMm = 16, SpacingMm = 150 };
    /// <summary>
    /// Bottom bars get a 300 mm leg by default, while the top leg (TopLegMm) starts at 0; the view
    /// model rejects only negative legs.
    /// </summary>
    private double bottomLegMm = 300;
    /// <summary>
    /// The top layer is switched off by default (12 mm at 200 mm), so a fresh footing gets bottom
    /// bars only.
    /// </summary>
    private MeshDirectionSettings topLong = new()
        { Active = false, DiameterMm = 12, SpacingMm = 200 };
    private MeshDirectionSettings topShort = new()
        { Active = false, DiameterMm = 12, SpacingMm = 200 };
    private double topLegMm;
    /// <summary>
    /// Side ties are off by default; SideTieCount is range-checked (1 to 20) only while they are
    /// active.
    /// </summary>
    private bool sideTiesActive;
    private int sideTieDiameterMm = 10;
    private int sideTieCount = 2;

    public MeshDirectionSettings BottomLong { get => bottomLong; set => bottomLong = value; }

    public MeshDirectionSettings BottomShort { get => bottomShort; set => bottomShort = value; }

    public double BottomLegMm { get => bottomLegMm; set => bottomLegMm = value; }

    public MeshDirectionSettings TopLong { get => topLong; set => topLong = value; }

    public MeshDirectionSettings TopShort { get => topShort; set => topShort = value; }

    public double TopLegMm { get => topLegMm; set => topLegMm = value; }

    public bool SideTiesActive { get => sideTiesActive; set => sideTiesActive = value; }

    public int SideTieDiameterMm { get => sideTieDiameterMm; set => sideTieDiameterMm = value; }

    public int SideTieCount { get => sideTieCount; set => sideTieCount = value; }
}

public class StripRebarSettings
{
    private MeshDirectionSettings transverse = new()
        { DiameterMm = 12, SpacingMm = 200 };
    /// <summary>
    /// Transverse bars get a 200 mm leg by default; the two longitudinal layers have no leg
    /// setting.
    /// </summary>
    private double transverseLegMm = 200;
    private MeshDirectionSettings longitudinal = new()
        { DiameterMm = 12, SpacingMm = 200 };
    /// <summary>
    /// Off by default, so a new strip has a bottom longitudinal layer only; it uses the same 12 mm
    /// at 200 mm values as the others.
    /// </summary>
    private MeshDirectionSettings topLongitudinal = new()
        { Active = false, DiameterMm = 12, SpacingMm = 200 };

    public MeshDirectionSettings Transverse { get => transverse; set => transverse = value; }

    public double TransverseLegMm { get => transverseLegMm; set => transverseLegMm = value; }

    public MeshDirectionSettings Longitudinal { get => longitudinal; set => longitudinal = value; }

    public MeshDirectionSettings TopLongitudinal { get => topLongitudinal; set => topLongitudinal = value; }
}

public class FoundationBeamRebarSettings
{
    /// <summary>
    /// Defaults give three 16 mm bars at the bottom and at the top, with 10 mm stirrups at 200 mm.
    /// </summary>
    private int bottomCount = 3;
    private int bottomDiameterMm = 16;
    private int topCount = 3;
    private int topDiameterMm = 16;
    private int stirrupDiameterMm = 10;
    private double stirrupSpacingMm = 200;

    public int BottomCount { get => bottomCount; set => bottomCount = value; }

    public int BottomDiameterMm { get => bottomDiameterMm; set => bottomDiameterMm = value; }

    public int TopCount { get => topCount; set => topCount = value; }

    public int TopDiameterMm { get => topDiameterMm; set => topDiameterMm = value; }

    public int StirrupDiameterMm { get => stirrupDiameterMm; set => stirrupDiameterMm = value; }

    public double StirrupSpacingMm { get => stirrupSpacingMm; set => stirrupSpacingMm = value; }
}

public class PileRebarSettings
{
    /// <summary>
    /// Starts at 0 mm, and the view model allows zero but not negative values.
    /// </summary>
    private double projectionMm;

    /// <summary>
    /// Left at the enum's default value until a user picks a style.
    /// </summary>
    private PileTieStyle roundTies;

    private int barDiameterMm = 16;
    private double barSpacingMm = 150;
    /// <summary>
    /// The view model accepts 1 to 60 bars.
    /// </summary>
    private int minBarCount = 6;
    private int tieDiameterMm = 8;
    private double tieSpacingMm = 200;
    /// <summary>
    /// Ties inside the 1500 mm head zone default to 100 mm spacing, half the 200 mm used for the
    /// rest of the pile.
    /// </summary>
    private double headZoneMm = 1500;
    private double headTieSpacingMm = 100;
    /// <summary>
    /// Defaults to 300 mm, with its own 32 mm bar diameter kept apart from the 16 mm BarDiameterMm.
    /// </summary>
    private double micropileMaxMm = 300;
    /// <summary>
    /// The view model accepts 0 to 5 turns.
    /// </summary>
    private int spiralFinishingTurns = 1;
    private int micropileBarDiameterMm = 32;

    public int BarDiameterMm { get => barDiameterMm; set => barDiameterMm = value; }

    public double BarSpacingMm { get => barSpacingMm; set => barSpacingMm = value; }

    public int MinBarCount { get => minBarCount; set => minBarCount = value; }

    public int TieDiameterMm { get => tieDiameterMm; set => tieDiameterMm = value; }

    public double TieSpacingMm { get => tieSpacingMm; set => tieSpacingMm = value; }

    public double HeadZoneMm { get => headZoneMm; set => headZoneMm = value; }

    public double HeadTieSpacingMm { get => headTieSpacingMm; set => headTieSpacingMm = value; }

    public double ProjectionMm { get => projectionMm; set => projectionMm = value; }

    public double MicropileMaxMm { get => micropileMaxMm; set => micropileMaxMm = value; }

    public PileTieStyle RoundTies { get => roundTies; set => roundTies = value; }

    public int SpiralFinishingTurns { get => spiralFinishingTurns; set => spiralFinishingTurns = value; }

    public int MicropileBarDiameterMm { get => micropileBarDiameterMm; set => micropileBarDiameterMm = value; }
}
