/*
 * Generates reinforcement for pad footings, strip (wall) foundations, foundation beams and piles
 * in a Revit document. When a preview recorder is supplied, it instead records each bar's
 * tessellated path for a 3D preview and changes nothing in the document. Each public Reinforce
 * method reads the host's clear covers and lays bars out in the part's local (u, v, z) frame
 * through FoundationPart.At. Every bar then passes through PlaceLayer, PlaceStandardBars or
 * PlaceBarsAlong, which branch on the recorder. Problems that only drop some bars are collected in
 * a returned list of messages, while layouts that cannot work at all throw
 * InvalidOperationException. Cross ties are looked up by a section key that DescribeSection also
 * produces for the editing canvas, so both paths must build the key the same way.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Tools.RebarCanvas;
using TaldaTix.Tools.RebarPreview;
using Point = System.Windows.Point;

namespace TaldaTix.Tools.FoundationRebar;

/// <summary>
///     設定値に従ってリボーを生成し、記録したバー配置を3Dプレビューに見せる。
/// </summary>
public class FoundationRebarBuilder
{
    /// <summary>
    /// Straight segments per full turn when a real spiral falls back to a polyline. The preview
    /// path uses 24 instead.
    /// </summary>
    private const int PolylineSegmentsPerTurn = 16;

    private readonly Document _doc;
    private readonly FoundationRebarSettings _settings;
    /// <summary>
    /// When non-null, every placement method records geometry and returns without creating rebar.
    /// The side-tie and pile-tie catch filters only apply when this is null, so in preview mode
    /// those exceptions propagate.
    /// </summary>
    private readonly MeshPreviewRecorder? _recorder;

    /// <param name="recorder">
    ///     非<c>null</c>なら実体を作らずバー配置をプレビュー用に記録する。
    /// </param>
    public FoundationRebarBuilder(Document doc, FoundationRebarSettings settings, MeshPreviewRecorder? recorder = null)
    {
        _doc = doc;
        _settings = settings;
        _recorder = recorder;
    }

    /// <summary>
    /// Settings hold millimetres, while Revit geometry works in feet. Every length from settings
    /// passes through here before it is combined with model coordinates.
    /// </summary>
    private static double Ft(double mm)
    {
        return UnitBaseUtils.MmToFt(mm);
    }

    /// <summary>有効な方向筋の径(フィート)。無効なら0。</summary>
    private static double Ft(MeshDirectionSettings dir)
    {
        // An inactive direction yields 0 so callers can add its diameter into depth stacks
        // unconditionally. For example, with the short bottom bars off, the bottom mesh height is
        // just cover plus the long-bar diameter.
        if (!dir.Active)
            return 0;
        return Ft(dir.DiameterMm);
    }

    /// <summary>
    /// Read on each access, so messages follow whatever language the shared model holds at that
    /// moment.
    /// </summary>
    private static FoundationRebarFormModel Strings => LanguageModel.Instance.ToolForm.FoundationRebarForm;

    /// <summary>基礎の種類に応じて配筋する。</summary>
    public List<string> ReinforcePart(Element host, FoundationPart part)
    {
        // Any kind other than Beam or Pile is treated as a pad. Strip foundations are not
        // dispatched here; ReinforceStrip takes a WallFoundation directly.
        switch (part.Kind)
        {
            case FoundationKind.Beam:
                return ReinforceBeam(host, part);
            case FoundationKind.Pile:
                return ReinforcePile(host, part);
            default:
                return ReinforcePad(host, part);
        }
    }

    #region フットリボー

    /// <summary>
    ///     底盤にフットリボー(底面の2方向筋+頂面の2方向筋+側面横つなぎ筋)を発生させる。
    /// </summary>
    /// <returns>うまく配筋できなかった箇所の説明</returns>
    public List<string> ReinforcePad(Element host, FoundationPart part)
    {
        FootingRebarSettings s = _settings.Footing;
        // A pad needs flat bottom loops; otherwise it fails before any bar is created.
        if (!part.BottomLoops.Any())
            throw new InvalidOperationException(Strings.BottomNotFlat);
        RebarCover cover = RebarCover.FromHost(host);
        List<string> skipped = [];

        // ---- 底面 -------------------------------------------------------
        // 2方向筋の配筋範囲は横つなぎ筋の径だけ内側に寄せる。
        double sideTie = s.SideTiesActive ? UnitBaseUtils.MmToFt(s.SideTieDiameterMm) : 0;
        // The mesh range is inset by side cover plus the side-tie diameter, so the mesh bars sit
        // inside the perimeter ties.
        PlanRegion bounds = new(part.BottomLoops, cover.Side + sideTie, part.ToPlan);
        if (bounds.IsEmpty)
            throw new InvalidOperationException(Strings.TooSmallForBars);

        // 長辺筋を主筋(major)とし、短辺筋を従筋(minor)とする。下端では主筋を外側に置く。
        double leg = UnitBaseUtils.MmToFt(s.BottomLegMm);
        double legTop = UnitBaseUtils.MmToFt(s.TopLegMm);
        double diaLong = Ft(s.BottomLong);
        double diaShort = Ft(s.BottomShort);
        // These flags record whether each bottom layer gets upturned legs. When it does, the other
        // layers are pulled in by that bar's diameter (railAcross or railAlong) so they do not run
        // into those legs.
        bool longLegUp = s.BottomLong.Active && leg > 0;
        bool shortLegUp = s.BottomShort.Active && leg > 0;
        // This is the height of the top of the bottom mesh above the base. For example, 50 mm
        // cover with D16 and D13 gives 79 mm. Top-layer legs stop here, and side ties start above
        // it.
        double lower = cover.Bottom + diaLong + diaShort;
        if (s.BottomLong.Active)
        {
            // The long bars form the lowest layer, with their centre one half-diameter above the
            // bottom cover. Their leg may rise until it reaches the top cover at the edge, as
            // trimmed by Leg.
            double depth = cover.Bottom + diaLong / 2;
            PlaceLayer(PreviewBarKind.Layer2Major, host, part, bounds, true, s.BottomLong,
                part.Bottom + depth, 0, shortLegUp ? diaShort : 0, Leg(leg, part.EdgeHeight - cover.Top - diaLong / 2 - depth, diaLong, skipped), true, skipped);
        }

        if (s.BottomShort.Active)
        {
            // The short bars rest directly on the long bars, so their centre adds the full
            // long-bar diameter.
            double depth = cover.Bottom + diaLong + diaShort / 2;
            PlaceLayer(PreviewBarKind.Layer2Minor, host, part, bounds, false, s.BottomShort,
                part.Bottom + depth, 0, longLegUp ? diaLong : 0, Leg(leg, part.EdgeHeight - cover.Top - diaShort / 2 - depth, diaShort, skipped), true, skipped);
        }

        // ---- 頂面 -------------------------------------------------------
        bool wantTop = s.TopLong.Active || s.TopShort.Active;
        double topLong = Ft(s.TopLong);
        double topShort = Ft(s.TopShort);
        // Top bars need a plateau face. Without one, they are reported and skipped, and clearing
        // wantTop also stops the side ties from reserving room for them.
        if (wantTop && !part.PlateauLoops.Any())
        {
            skipped.Add(Strings.TopBarsSkipped);
            wantTop = false;
        }

        if (wantTop)
        {
            PlanRegion bounds2 = new(part.PlateauLoops, cover.Side + sideTie, part.ToPlan);
            // This is the plateau height measured from the bottom, so the top-layer depths below
            // are relative to part.Bottom.
            double baseDepth = part.PlateauZ - part.Bottom;
            bool shortLegDown = s.TopShort.Active && legTop > 0;
            bool longLegDown = s.TopLong.Active && legTop > 0;
            if (s.TopLong.Active)
            {
                // The top long bars are the uppermost layer. Their ends are pulled in by the
                // bottom long-bar diameter when those bars have upturned legs. Their downward leg
                // may reach the top of the bottom mesh (lower).
                double depth = baseDepth - cover.Top - topLong / 2;
                PlaceLayer(PreviewBarKind.Layer1Major, host, part, bounds2, true, s.TopLong,
                    part.Bottom + depth, longLegUp ? diaLong : 0, (shortLegUp ? diaShort : 0) + (shortLegDown ? topShort : 0),
                    Leg(legTop, depth - lower - topLong / 2, topLong, skipped), false, skipped);
            }

            if (s.TopShort.Active)
            {
                // The top short bars lie just under the top long bars, offset by the full top
                // long-bar diameter.
                double depth = baseDepth - cover.Top - topLong - topShort / 2;
                PlaceLayer(PreviewBarKind.Layer1Minor, host, part, bounds2, false, s.TopShort,
                    part.Bottom + depth, shortLegUp ? diaShort : 0, (longLegUp ? diaLong : 0) + (longLegDown ? topLong : 0),
                    Leg(legTop, depth - lower - topShort / 2, topShort, skipped), false, skipped);
            }
        }

        // ---- 側面横つなぎ筋 ----------------------------------------------
        // 下端筋の上から頂面筋の下までの間に設ける
        if (s.SideTiesActive)
        {
            // Side ties span from just above the bottom mesh to just under the top cover. They are
            // lowered further by both top-bar diameters only when top bars exist and the part is
            // prismatic.
            double yBottom = lower + sideTie / 2;
            double yTop = part.EdgeHeight - cover.Top - sideTie / 2 - (wantTop && part.IsPrismatic ? topLong + topShort : 0);
            // If the two ends cross, the footing is too shallow for side ties, so they are
            // reported rather than placed.
            if (yTop < yBottom)
            {
                skipped.Add(Strings.SideTiesSkipped);
            }
            else
            {
                // At least one tie is placed even if the configured count is zero or negative.
                int legs = Math.Max(1, s.SideTieCount);
                // 外周に沿わせる。かぶり+横つなぎ筋径の半分だけ内側
                foreach (CurveLoop outer in new PlanRegion(part.BottomLoops, cover.Side + sideTie / 2, part.ToPlan).OuterLoops)
                {
                    // Each outer loop is tried on its own, so a failure on one loop in a real run
                    // is reported and the remaining loops are still tied.
                    try
                    {
                        PlaceSideTies(host, outer, s.SideTieDiameterMm, legs, part.Bottom + yBottom, part.Bottom + yTop);
                    }
                    catch (Exception ex) when (_recorder == null)
                    {
                        skipped.Add(Strings.SideTiesSkipped + ": " + ex.Message);
                    }
                }
            }
        }

        return skipped;
    }

    #endregion

    #region そで壁フットリボー

    /// <summary>
    ///     布基礎に横筋・縦筋・天端筋を発生させる。
    /// </summary>
    public List<string> ReinforceStrip(WallFoundation host)
    {
        StripRebarSettings s = _settings.Strip;
        // Only a wall whose location curve is a straight Line gives an axis. A curved or missing
        // wall throws.
        Line? axis = (_doc.GetElement(host.WallId) as Wall)?.Location is LocationCurve curve ? curve.Curve as Line : null;
        if (axis == null)
            throw new InvalidOperationException(Strings.StripNotStraight);

        // The wall direction orients the part's local frame, so u/v in PlaceLayer run along and
        // across the wall.
        FoundationPart part = FoundationGeometry.GetStripPart(host, axis.Direction);
        if (!part.BottomLoops.Any())
            throw new InvalidOperationException(Strings.BottomNotFlat);

        RebarCover cover = RebarCover.FromHost(host);
        List<string> skipped = [];
        // Unlike pads, the strip inset uses only side cover, because no perimeter ties are placed
        // here.
        PlanRegion bounds = new(part.BottomLoops, cover.Side, part.ToPlan);
        if (bounds.IsEmpty)
            throw new InvalidOperationException(Strings.TooSmallForBars);

        double diaTransverse = Ft(s.Transverse);
        double diaLongitudinal = Ft(s.Longitudinal);

        double leg = UnitBaseUtils.MmToFt(s.TransverseLegMm);
        bool legUp = s.Transverse.Active && leg > 0;

        if (s.Transverse.Active)
        {
            double depth = cover.Bottom + diaTransverse / 2;
            // The transverse bars are the lowest layer with optional upturned legs; acrossV is
            // false, so they run across the wall.
            PlaceLayer(PreviewBarKind.Layer2Major, host, part, bounds, false, s.Transverse,
                part.Bottom + depth, 0, 0, Leg(leg, part.EdgeHeight - cover.Top - diaTransverse / 2 - depth, diaTransverse, skipped),
                true, skipped);
        }

        if (s.Longitudinal.Active)
        {
            double depth = cover.Bottom + diaTransverse + diaLongitudinal / 2;
            // The longitudinal bars sit on the transverse bars and have no legs. The outermost
            // ones are pulled in by the transverse diameter when transverse legs exist.
            PlaceLayer(PreviewBarKind.Layer2Minor, host, part, bounds, true, s.Longitudinal,
                part.Bottom + depth, 0, legUp ? diaTransverse : 0, 0, true, skipped);
        }

        // 天端筋
        if (s.TopLongitudinal.Active)
        {
            if (!part.PlateauLoops.Any())
            {
                skipped.Add(Strings.TopBarsSkipped);
            }
            else
            {
                double dia = Ft(s.TopLongitudinal);
                PlanRegion topBounds = new(part.PlateauLoops, cover.Side, part.ToPlan);
                // The depth here is the absolute elevation, measured from PlateauZ rather than
                // from part.Bottom.
                PlaceLayer(PreviewBarKind.Layer1Major, host, part, topBounds, true, s.TopLongitudinal,
                    part.PlateauZ - cover.Top - dia / 2, 0, legUp ? diaTransverse : 0, 0, false, skipped);
            }
        }

        return skipped;
    }

    #endregion

    /// <summary>
    ///     L形筋の折り曲げ長さ。使える高さに収まる分だけとし、
    ///     筋径の4倍に満たなければ折り曲げない。
    /// </summary>
    private static double Leg(double leg, double available, double diameter, List<string> skipped)
    {
        // This returns the leg actually used. For example, a 300 mm request with 200 mm of room
        // and D13 gives 200 mm, but 40 mm of room is below 4×13 = 52 mm, so the result is 0 and a
        // message is added. Each call can add its own copy of that message.
        if (leg <= 0)
            return 0;
        double fit = Math.Min(leg, available);
        if (fit < 4 * diameter)
        {
            skipped.Add(Strings.LegsTooShort);
            return 0;
        }

        return fit;
    }

    /// <summary>
    ///     <see cref="MeshDirectionSettings" />の筋を<paramref name="region" />の片方向に並べ、
    ///     <paramref name="depth" />の高さに置く。
    /// </summary>
    private void PlaceLayer(PreviewBarKind kind, Element host, FoundationPart part, PlanRegion region, bool acrossV,
        MeshDirectionSettings dir, double depth, double railAlong, double railAcross, double leg, bool legUp, List<string> skipped)
    {
        // An empty region adds a message and places nothing rather than throwing, so the other
        // layers still go ahead.
        if (region.IsEmpty)
        {
            skipped.Add(Strings.TooSmallForBars);
            return;
        }

        double diameter = Ft(dir.DiameterMm);
        double pitch = Ft(dir.SpacingMm);

        // 端部の筋は範囲の端に置き、その間を設定ピッチ以下で等分する
        var (lowEdge, highEdge) = region.Across(acrossV);
        // The first and last bar centres sit half a diameter inside the edges, and further inside
        // by railAcross when another layer's legs occupy the edge.
        double first = lowEdge + railAcross + diameter / 2;
        double last = highEdge - railAcross - diameter / 2;
        if (last < first)
        {
            skipped.Add(Strings.TooSmallForBars);
            return;
        }

        // The segment count is the span divided by pitch, rounded up, so the real step never
        // exceeds the pitch. For example, 1000 mm at 200 gives 5 steps of 200 mm, while 1010 mm
        // gives 6 steps of about 168 mm. The 1e-9 stops an exact multiple from gaining an extra
        // step through rounding error. A span under 1e-6 gives a single bar.
        int segments = last - first < 1e-6 ? 0 : Math.Max(1, (int)Math.Ceiling((last - first) / pitch - 1e-9));
        double step = segments == 0 ? 0 : (last - first) / segments;

        // スキャンラインごとに区間を求め、連続して同じ区間に並ぶ筋を1組にまとめる
        List<RailGroup> groups = [];
        // Each scan line can return several intervals, for example on either side of a hole or
        // notch. Each interval is handled separately.
        for (int n = 0; n <= segments; n++)
        {
            foreach ((double low, double high) in region.Scan(first + n * step, acrossV))
            {
                double lo = low + railAlong + diameter / 2;
                double hi = high - railAlong - diameter / 2;
                // An interval shorter than four bar diameters after the insets gets no bar on that
                // scan line.
                if (hi - lo < 4 * diameter)
                    continue; // 区間が狭すぎて筋を置けない
                // A bar joins an existing group only if that group's last bar was on the previous
                // scan line and both ends match within 1e-4 ft. Each run of identical bars
                // therefore becomes one rebar set with a count.
                RailGroup? existing = groups.FirstOrDefault(x => x.First + x.Count == n
                                                                 && Math.Abs(x.Lower - lo) < 1e-4
                                                                 && Math.Abs(x.Upper - hi) < 1e-4);
                if (existing != null)
                    existing.Count++;
                else
                    groups.Add(new RailGroup { First = n, Count = 1, Lower = lo, Upper = hi });
            }
        }

        if (!groups.Any())
        {
            skipped.Add(Strings.TooSmallForBars);
            return;
        }

        // Copies of a group's bar are spread across the bar direction: along AxisY for bars
        // running in u, otherwise along AxisX.
        XYZ across = acrossV ? part.AxisY : part.AxisX;
        foreach (RailGroup group in groups)
        {
            double zig = first + group.First * step;
            // With acrossV true, bars run along u at fixed v = zig. Otherwise they run along v at
            // fixed u.
            XYZ from = acrossV ? part.At(group.Lower, zig, depth) : part.At(zig, group.Lower, depth);
            XYZ to = acrossV ? part.At(group.Upper, zig, depth) : part.At(zig, group.Upper, depth);
            List<Curve> soup = [];
            if (leg > 0)
            {
                // 折り曲げは下端筋なら上向き、頂面筋なら下向き
                XYZ drop = XYZ.BasisZ * (legUp ? leg : -leg);
                // The curves are ordered leg tip to bar to leg tip, so the three lines form one
                // continuous chain for the rebar shape.
                soup.Add(Line.CreateBound(from + drop, from));
                soup.Add(Line.CreateBound(from, to));
                soup.Add(Line.CreateBound(to, to + drop));
            }
            else
            {
                soup.Add(Line.CreateBound(from, to));
            }

            // One set is placed per group, with the group's bar count at the uniform scan step.
            PlaceStandardBars(kind, host, dir.DiameterMm, soup, across, group.Count, step, false);
        }
    }

    /// <summary>
    ///     外周に沿って<paramref name="legs" />本の横つなぎ筋を一定間隔で並べる。1本なら中間の高さに置く。
    /// </summary>
    private void PlaceSideTies(Element host, CurveLoop outer, int diameterMm, int legs, double from, double to)
    {
        // A single tie goes at mid-height. Otherwise ties run from the bottom at equal spacing;
        // for example, 0.3 to 0.9 ft with 3 ties gives 0.3, 0.6 and 0.9.
        List<Curve> loop = ShiftLoopTo(outer, legs == 1 ? (from + to) / 2 : from);
        PlaceStandardBars(PreviewBarKind.EdgeBar, host, diameterMm, loop, XYZ.BasisZ, legs, legs > 1 ? (to - from) / (legs - 1) : 0, true);
    }

    #region 基礎梁

    /// <summary>基礎梁の帯筋範囲と主筋位置を求める。</summary>
    private BeamLayout LayoutBeam(Element host, FoundationPart part)
    {
        // In this layout, u runs along the beam, v across its width and z up. The bounds are the
        // concrete extents minus clear cover on every face.
        FoundationBeamRebarSettings s = _settings.Beam;
        RebarCover cover = RebarCover.FromHost(host);
        double stirrup = Ft(s.StirrupDiameterMm);
        double bottom = Ft(s.BottomDiameterMm);
        double top = Ft(s.TopDiameterMm);
        BeamLayout layout = new()
        {
            MinU = part.MinU + cover.Side,
            MaxU = part.MaxU - cover.Side,
            MinV = part.MinV + cover.Side,
            MaxV = part.MaxV - cover.Side,
            MinZ = part.Bottom + cover.Bottom,
            MaxZ = part.Top - cover.Top,
            StirrupDiameter = stirrup
        };
        // The beam must fit two stirrup legs plus the larger main bar across its width, two
        // stirrups plus both bar layers in its height, and four stirrup diameters along its
        // length. Otherwise it throws.
        if (layout.MaxV - layout.MinV < 2 * stirrup + Math.Max(bottom, top)
            || layout.MaxZ - layout.MinZ < 2 * stirrup + bottom + top
            || layout.MaxU - layout.MinU < 4 * stirrup)
            throw new InvalidOperationException(Strings.TooSmallForBars);

        // The bottom and top layers get keys B0, B1, … and T0, T1, …. These keys are what saved
        // cross-tie groups refer to. Each layer's centre height is just inside the stirrup.
        foreach ((string prefix, int count, int diameterMm, double z) in new[]
                 {
                     ("B", s.BottomCount, s.BottomDiameterMm, layout.MinZ + stirrup + bottom / 2),
                     ("T", s.TopCount, s.TopDiameterMm, layout.MaxZ - stirrup - top / 2)
                 })
        {
            // The bars are spread across the width inside the stirrup legs.
            List<double> positions = Distribute(count, Ft(diameterMm), layout.MinV + stirrup, layout.MaxV - stirrup);
            for (int i = 0; i < positions.Count; i++)
                layout.Bars.Add((prefix + i, positions[i], z, diameterMm));
        }

        return layout;
    }

    /// <summary>
    ///     基礎梁に帯筋・下端筋・上端筋・中子筋を発生させる。
    /// </summary>
    public List<string> ReinforceBeam(Element host, FoundationPart part)
    {
        FoundationBeamRebarSettings s = _settings.Beam;
        BeamLayout layout = LayoutBeam(host, part);
        double stirrup = layout.StirrupDiameter;
        // The hoop sits at the start of the beam, with its corners on the stirrup centreline (half
        // a stirrup diameter inside the layout bounds).
        double u = layout.MinU + stirrup / 2;
        XYZ p0 = part.At(u, layout.MinV + stirrup / 2, layout.MinZ + stirrup / 2);
        XYZ p1 = part.At(u, layout.MaxV - stirrup / 2, layout.MinZ + stirrup / 2);
        XYZ p2 = part.At(u, layout.MaxV - stirrup / 2, layout.MaxZ - stirrup / 2);
        XYZ p3 = part.At(u, layout.MinV + stirrup / 2, layout.MaxZ - stirrup / 2);
        List<Curve> hoop = [Line.CreateBound(p0, p1), Line.CreateBound(p1, p2), Line.CreateBound(p2, p3), Line.CreateBound(p3, p0)];
        double length = layout.MaxU - layout.MinU - stirrup;
        // The hoop is repeated along the beam axis over the remaining length with a maximum
        // spacing, and includes a final hoop at the far end.
        PlaceBarsAlong(PreviewBarKind.Stirrup, host, s.StirrupDiameterMm, hoop, part.AxisX, length, Ft(s.StirrupSpacingMm), true, true);

        // The prefix letter of each key picks the bars of each layer.
        PlaceBeamLayer(PreviewBarKind.Layer2Major, host, part, s.BottomCount, s.BottomDiameterMm,
            layout.Bars.Where(x => x.Key[0] == 'B').ToList(), layout.MinU, layout.MaxU);
        PlaceBeamLayer(PreviewBarKind.Layer1Major, host, part, s.TopCount, s.TopDiameterMm,
            layout.Bars.Where(x => x.Key[0] == 'T').ToList(), layout.MinU, layout.MaxU);

        List<string> skipped = [];
        // Bar centres are taken at the hoop's u, so the cross ties are built in the same plane as
        // the hoop and repeated with the same spacing.
        Dictionary<string, (XYZ Point, double Diameter)> bars = layout.Bars.ToDictionary(x => x.Key, x => (part.At(u, x.V, x.Z), Ft(x.DiameterMm)));
        foreach (List<Curve> tie in CrossTies(BeamSectionKey(part), bars, part.AxisX, Ft(s.StirrupDiameterMm), skipped))
            PlaceBarsAlong(PreviewBarKind.Stirrup, host, s.StirrupDiameterMm, tie, part.AxisX, length, Ft(s.StirrupSpacingMm), true, true);
        return skipped;
    }

    /// <summary>梁の主筋1段を、先頭の筋を基準に同じ間隔で並べる。</summary>
    private void PlaceBeamLayer(PreviewBarKind kind, Element host, FoundationPart part, int count, int diameterMm,
        List<(string Key, double V, double Z, int DiameterMm)> bars, double minU, double maxU)
    {
        if (count < 1 || !bars.Any())
            return;
        double diameter = Ft(diameterMm);
        // The pitch is taken from the first two bars. This relies on Distribute giving equal
        // spacing. Only bars.Count decides how many bars are placed; count is used only for the
        // early exit.
        double pitch = bars.Count > 1 ? bars[1].V - bars[0].V : 0;
        // One bar is drawn at the first position over the full inset length and then copied across
        // the width along AxisY.
        List<Curve> soup = [Line.CreateBound(part.At(minU + diameter / 2, bars[0].V, bars[0].Z), part.At(maxU - diameter / 2, bars[0].V, bars[0].Z))];
        PlaceStandardBars(kind, host, diameterMm, soup, part.AxisY, bars.Count, pitch, false);
    }

    /// <summary><paramref name="count" />本の筋心を範囲内に等間隔で割り付ける。1本なら中央。</summary>
    private static List<double> Distribute(int count, double diameter, double low, double high)
    {
        // For example, 3 bars of 0.1 ft between 0 and 1 give centres 0.05, 0.5 and 0.95. A single
        // bar goes midway between the end centres.
        if (count < 1)
            return [];
        double first = low + diameter / 2;
        double last = high - diameter / 2;
        if (count == 1)
            return [(first + last) / 2];
        return Enumerable.Range(0, count).Select(i => first + i * (last - first) / (count - 1)).ToList();
    }

    #endregion

    #region 杭

    /// <summary>杭の主筋範囲と主筋位置を求める。細い杭は中心1本の小径杭として扱う。</summary>
    private PileLayout LayoutPile(Element host, FoundationPart part)
    {
        PileRebarSettings s = _settings.Pile;
        // A pile needs a horizontal section outline; without one, it throws.
        if (!part.SectionLoops.Any())
            throw new InvalidOperationException(Strings.PileSectionNotFound);
        RebarCover cover = RebarCover.FromHost(host);
        double bar = Ft(s.BarDiameterMm);
        double tie = Ft(s.TieDiameterMm);
        PileLayout layout = new()
        {
            BarBottom = part.CageBottom + cover.Bottom,
            BarTop = part.Top - cover.Top,
            Section = new PlanRegion(part.SectionLoops, 0, part.ToPlan)
        };
        // A usable bar length shorter than four bar diameters throws.
        if (layout.BarTop - layout.BarBottom < 4 * bar)
            throw new InvalidOperationException(Strings.TooSmallForBars);
        layout.BarEnd = layout.BarTop + Ft(s.ProjectionMm);

        // Only non-hole polygons form the outline whose bounding extent is measured.
        List<UV> outline = layout.Section.Polygons.Where((_, i) => !layout.Section.IsHole[i]).SelectMany(x => x).ToList();
        // A solid section whose larger bounding extent is within the micropile limit returns
        // early. TieRegion then stays unset and Bars stays empty, so callers check IsMicropile
        // first.
        if (Math.Max(outline.Max(x => x.U) - outline.Min(x => x.U), outline.Max(x => x.V) - outline.Min(x => x.V)) <= Ft(s.MicropileMaxMm)
            && !layout.Section.IsHole.Any(x => x))
        {
            layout.IsMicropile = true;
            return layout;
        }

        // Bar centres lie on a loop inset by cover, tie diameter and half a bar. Tie centrelines
        // lie on a loop inset by cover plus half a tie.
        PlanRegion barRegion = new(part.SectionLoops, cover.Side + tie + bar / 2, part.ToPlan);
        layout.TieRegion = new PlanRegion(part.SectionLoops, cover.Side + tie / 2, part.ToPlan);
        if (barRegion.IsEmpty || layout.TieRegion.IsEmpty)
            throw new InvalidOperationException(Strings.TooSmallForBars);

        for (int j = 0; j < barRegion.Loops.Count; j++)
        {
            // Keys have the form "loop-index" and "point-index". DescribeSection shows these same
            // keys, and saved cross-tie groups refer to them.
            List<XYZ> points = PointsAlong(barRegion.Loops[j], Ft(s.BarSpacingMm), Math.Max(1, s.MinBarCount));
            for (int n = 0; n < points.Count; n++)
                layout.Bars.Add(($"{j}-{n}", points[n]));
        }

        return layout;
    }

    /// <summary>
    ///     杭に主筋・帯筋(円形ならスパイラル)・中子筋を発生させる。
    /// </summary>
    public List<string> ReinforcePile(Element host, FoundationPart part)
    {
        PileRebarSettings s = _settings.Pile;
        PileLayout layout = LayoutPile(host, part);
        List<string> skipped = [];
        double tie = Ft(s.TieDiameterMm);

        if (layout.IsMicropile)
        {
            // A micropile gets one bar at the centre of the outline's bounding box, running from
            // half its diameter above the bar bottom up to the projected end.
            List<UV> outline = layout.Section.Polygons.Where((_, i) => !layout.Section.IsHole[i]).SelectMany(x => x).ToList();
            double u = (outline.Max(x => x.U) + outline.Min(x => x.U)) / 2;
            double v = (outline.Max(x => x.V) + outline.Min(x => x.V)) / 2;
            double micro = Ft(s.MicropileBarDiameterMm);
            List<Curve> axis = [Line.CreateBound(part.At(u, v, layout.BarBottom + micro / 2), part.At(u, v, layout.BarEnd))];
            PlaceStandardBars(PreviewBarKind.MainBar, host, s.MicropileBarDiameterMm, axis, part.AxisX, 1, 0, false);
            return skipped;
        }

        foreach ((_, XYZ point) in layout.Bars)
        {
            // Each main bar is a separate vertical set. Only the X and Y of the layout point are
            // used; its height comes from BarBottom and BarEnd.
            List<Curve> bar = [Line.CreateBound(new XYZ(point.X, point.Y, layout.BarBottom), new XYZ(point.X, point.Y, layout.BarEnd))];
            PlaceStandardBars(PreviewBarKind.MainBar, host, s.BarDiameterMm, bar, part.AxisX, 1, 0, false);
        }

        double low = layout.BarBottom + tie / 2;
        double high = layout.BarTop - tie / 2;
        // The head zone starts HeadZoneMm below the top tie. It is clamped to the bottom, so a
        // short pile is entirely head zone.
        double headStart = Math.Max(low, high - Ft(s.HeadZoneMm));

        // 一般部と杭頭部で帯筋のピッチを変える
        void PlaceTies(Func<double, List<Curve>> atHeight)
        {
            try
            {
                // The general zone leaves out its last tie, because the head zone starts with a
                // tie at that same height. The general zone is skipped entirely when the head zone
                // covers the whole pile.
                if (headStart > low + 1e-6)
                    PlaceBarsAlong(PreviewBarKind.Stirrup, host, s.TieDiameterMm, atHeight(low), XYZ.BasisZ, headStart - low, Ft(s.TieSpacingMm), true, false);
                PlaceBarsAlong(PreviewBarKind.Stirrup, host, s.TieDiameterMm, atHeight(headStart), XYZ.BasisZ, high - headStart, Ft(s.HeadTieSpacingMm), true, true);
            }
            catch (Exception ex) when (_recorder == null)
            {
                skipped.Add(Strings.TiesSkipped + ": " + ex.Message);
            }
        }

        foreach (CurveLoop loop in layout.TieRegion.Loops)
        {
            // Circular loops get a spiral when possible. Any other loop, or a spiral that failed
            // both ways, gets separate ties through PlaceTies.
            if (!PlaceSpiral(host, loop, low, headStart, high, skipped))
                PlaceTies(z => ShiftLoopTo(loop, z));
        }

        double barDiameter = Ft(s.BarDiameterMm);
        // Bar centres are flattened to z = 0, so each cross tie is built once and then lifted to
        // each tie height by translation.
        Dictionary<string, (XYZ Point, double Diameter)> bars = layout.Bars.ToDictionary(x => x.Key, x => (new XYZ(x.Point.X, x.Point.Y, 0), barDiameter));
        foreach (List<Curve> crossTie in CrossTies(SectionKey(part, layout.Section), bars, XYZ.BasisZ, tie, skipped))
            PlaceTies(z => crossTie.Select(c => c.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * z))).ToList());
        return skipped;
    }

    /// <summary>
    ///     周上に主筋位置を割り付ける。直線だけの周は各辺を始点から等分し、
    ///     曲線を含む周は全周を最低本数以上で等分する。
    /// </summary>
    private static List<XYZ> PointsAlong(CurveLoop loop, double spacing, int minCount)
    {
        List<Curve> curves = loop.ToList();
        List<XYZ> points = [];
        // For a polygon, each side gets ceil(length/spacing) points, starting at its start point
        // and excluding its end, which is the next side's start. For example, a 1000 mm side at
        // 300 mm spacing gets points at 0, 250, 500 and 750 mm. minCount does not apply to this
        // branch.
        if (curves.All(x => x is Line))
        {
            foreach (Curve curve in curves)
            {
                int n = Math.Max(1, (int)Math.Ceiling(curve.Length / spacing - 1e-9));
                for (int i = 0; i < n; i++)
                    points.Add(curve.Evaluate((double)i / n, true));
            }

            return points;
        }

        double total = curves.Sum(x => x.Length);
        // For a loop with curves, the count is the larger of minCount and ceil(perimeter/spacing),
        // and the points lie at equal arc-length steps.
        int count = Math.Max(minCount, (int)Math.Ceiling(total / spacing - 1e-9));
        for (int i = 0; i < count; i++)
        {
            double along = i * total / count;
            // This walks the curves, subtracting each one's length until the remaining distance
            // falls on the current curve. It then evaluates that curve at the matching normalized
            // parameter.
            foreach (Curve curve in curves)
            {
                if (along <= curve.Length + 1e-9)
                {
                    points.Add(curve.Evaluate(Math.Min(1, along / curve.Length), true));
                    break;
                }

                along -= curve.Length;
            }
        }

        return points;
    }

    /// <summary>周を高さ<paramref name="z" />へ平行移動した曲線群。</summary>
    private static List<Curve> ShiftLoopTo(CurveLoop loop, double z)
    {
        // The loop's height is read from the first curve's start point, so this assumes a flat,
        // horizontal loop.
        double current = loop.First().GetEndPoint(0).Z;
        Transform move = Transform.CreateTranslation(XYZ.BasisZ * (z - current));
        return loop.Select(x => x.CreateTransformed(move)).ToList();
    }

    /// <summary>周が同心同径の円弧だけでできていれば、その中心と半径を返す。</summary>
    private static bool TryGetCircle(CurveLoop loop, out XYZ? center, out double radius)
    {
        center = null;
        radius = 0;
        List<Arc?> arcs = loop.Select(x => x as Arc).ToList();
        // A loop containing any non-arc curve, or no curves at all, is not a circle.
        if (!arcs.Any() || arcs.Any(x => x == null))
            return false;
        center = arcs[0]!.Center;
        radius = arcs[0]!.Radius;
        XYZ c = center;
        double r = radius;
        // All arcs must share the first arc's centre and radius within 1e-4 ft.
        return arcs.All(x => x!.Center.IsAlmostEqualTo(c, 1e-4) && Math.Abs(x.Radius - r) < 1e-4);
    }

    /// <summary>
    ///     円形の帯筋周ならスパイラル筋を作る。螺旋で作れなければ折れ線で作り直し、
    ///     どちらも失敗したら通常の帯筋に任せる。
    /// </summary>
    private bool PlaceSpiral(Element host, CurveLoop loop, double low, double headStart, double high, List<string> skipped)
    {
        PileRebarSettings s = _settings.Pile;
        // A spiral is attempted only when RoundTies holds its default value and the loop is a
        // circle.
        if (s.RoundTies != default || !TryGetCircle(loop, out XYZ? center, out double radius))
            return false;

        SpiralSpec spec = new()
        {
            Center = center!,
            Radius = radius,
            Bottom = low,
            HeadStart = headStart,
            Top = high,
            Pitch = Ft(s.TieSpacingMm),
            HeadPitch = Ft(s.HeadTieSpacingMm),
            FinishingTurns = Math.Max(0, Math.Min(5, s.SpiralFinishingTurns)),
            TieDiameter = Ft(s.TieDiameterMm)
        };
        if (_recorder != null)
        {
            // The preview draws a 24-segment polyline and reports success without touching the
            // document.
            RecordLocal(PreviewBarKind.Stirrup, SpiralPolyline(spec, 24), Ft(s.TieDiameterMm), XYZ.Zero);
            return true;
        }

        RebarBarType type = RebarTypeUtils.GetOrCreateBarType(_doc, s.TieDiameterMm);
        List<string> errors = [];
        (string Name, Func<SpiralSpec, List<Curve>> Build)[] attempts =
        [
            ("helix", SpiralHelix),
            ("polyline", x => SpiralPolyline(x, PolylineSegmentsPerTurn))
        ];
        // The helix is tried first and the polyline second; the first attempt that builds a rebar
        // wins. Each failure message is kept for the combined fallback report.
        foreach ((string name, Func<SpiralSpec, List<Curve>> build) in attempts)
        {
            try
            {
                CurveLoop path = new();
                foreach (Curve curve in build(spec))
                    path.Append(curve);
                Rebar rebar = RebarTypeUtils.CreateFreeFormBars(_doc, type, host, new List<CurveLoop> { path }, true);
                Track(rebar);
                return true;
            }
            catch (Exception ex)
            {
                errors.Add(name + ": " + ex.Message);
            }
        }

        // When both attempts fail, returning false makes ReinforcePile place ordinary ties on this
        // loop instead.
        skipped.Add(string.Format(Strings.SpiralFallback, string.Join("; ", errors)));
        return false;
    }

    /// <summary>区間ごとの円筒螺旋をつないだスパイラル。</summary>
    private static List<Curve> SpiralHelix(SpiralSpec spec)
    {
        List<Curve> curves = [];
        double angle = 0;
        foreach ((double from, double to, double pitch) in spec.Segments())
        {
            // The sweep angle is the number of turns times 2π. For example, 1.0 ft at 0.25 ft
            // pitch gives 4 turns, or 8π.
            double sweep = 2 * Math.PI * (to - from) / pitch;
            curves.Add(CylindricalHelix.Create(new XYZ(spec.Center.X, spec.Center.Y, from), spec.Radius,
                new XYZ(Math.Cos(angle), Math.Sin(angle), 0), XYZ.BasisZ, pitch, 0, sweep));
            // The angle accumulates, so each helix starts at the phase where the previous one
            // ended and the spiral stays continuous between zones.
            angle += sweep;
        }

        return curves;
    }

    /// <summary>1周を<paramref name="segmentsPerTurn" />分割した折れ線で近似したスパイラル。</summary>
    private static List<Curve> SpiralPolyline(SpiralSpec spec, int segmentsPerTurn)
    {
        double step = 2 * Math.PI / segmentsPerTurn;
        double angle = 0;
        // The polyline starts at angle 0 at the spiral's bottom, matching where the first segment
        // begins.
        List<XYZ> points = [new XYZ(spec.Center.X + spec.Radius, spec.Center.Y, spec.Bottom)];
        foreach ((double from, double to, double pitch) in spec.Segments())
        {
            double sweep = 2 * Math.PI * (to - from) / pitch;
            // Each zone is split into at least one step of at most one segment angle. For example,
            // 4 turns at 16 segments per turn gives 64 segments. Height rises linearly with angle
            // within the zone.
            int n = Math.Max(1, (int)Math.Ceiling(sweep / step));
            double start = angle;
            for (int i = 1; i <= n; i++)
            {
                double t = (double)i / n;
                angle = start + sweep * t;
                points.Add(new XYZ(spec.Center.X + spec.Radius * Math.Cos(angle), spec.Center.Y + spec.Radius * Math.Sin(angle), from + (to - from) * t));
            }
        }

        return Enumerable.Range(0, points.Count - 1).Select(i => (Curve)Line.CreateBound(points[i], points[i + 1])).ToList();
    }

    #endregion

    #region 断面

    private static long RoundToTen(double feet)
    {
        // Converts feet to millimetres rounded to the nearest 10; for example, 0.984 ft (about
        // 299.9 mm) gives 300. Small geometric noise therefore does not change a section key.
        return (long)Math.Round(UnitBaseUtils.FtToMm(feet) / 10) * 10;
    }

    private static bool IsRound(FoundationPart part)
    {
        return part.SectionLoops.Any(loop => loop.Any(x => x is not Line));
    }

    /// <summary>梁断面(幅×せい)を表す中子筋設定のキー。</summary>
    public static string BeamSectionKey(FoundationPart part)
    {
        // Every beam with the same rounded width and depth shares one set of saved cross ties.
        return $"B:{RoundToTen(part.MaxV - part.MinV)}x{RoundToTen(part.Top - part.Bottom)}";
    }

    /// <summary>杭断面を表す中子筋設定のキー。</summary>
    private static string SectionKey(FoundationPart part, PlanRegion section)
    {
        List<UV> points = section.Polygons.SelectMany(x => x).ToList();
        // The key combines the rounded bounding size (holes included), the polygon count, a
        // round/non-round flag and the total vertex count. Piles that match on all of these share
        // saved cross ties.
        return $"P:{RoundToTen(points.Max(x => x.U) - points.Min(x => x.U))}x{RoundToTen(points.Max(x => x.V) - points.Min(x => x.V))}-{section.Polygons.Count}-{(IsRound(part) ? "R" : "N")}{points.Count}";
    }

    /// <summary>中子筋を編集するための断面図を作る。対象外なら<c>null</c>。</summary>
    public TieSection? DescribeSection(Element host, FoundationPart part)
    {
        FoundationRebarFormModel text = Strings;
        if (part.Kind == FoundationKind.Pile)
        {
            PileLayout layout = LayoutPile(host, part);
            if (layout.IsMicropile)
                return null;
            List<UV> outline = layout.Section.Polygons.SelectMany(x => x).ToList();
            double minU = outline.Min(x => x.U);
            double maxV = outline.Max(x => x.V);
            double width = outline.Max(x => x.U) - minU;
            double height = maxV - outline.Min(x => x.V);
            // Canvas coordinates are millimetres from the outline's minimum U and maximum V, with
            // Y flipped so that larger V is drawn higher.
            Point ToPileCanvas(UV p) => new(UnitBaseUtils.FtToMm(p.U - minU), UnitBaseUtils.FtToMm(maxV - p.V));
            return new TieSection
            {
                Key = SectionKey(part, layout.Section),
                Label = IsRound(part)
                    ? string.Format(text.SectionRoundPile, Math.Round(UnitBaseUtils.FtToMm(width)))
                    : string.Format(text.SectionPile, Math.Round(UnitBaseUtils.FtToMm(width)), Math.Round(UnitBaseUtils.FtToMm(height))),
                WidthMm = UnitBaseUtils.FtToMm(width),
                HeightMm = UnitBaseUtils.FtToMm(height),
                StirrupDiameterMm = _settings.Pile.TieDiameterMm,
                Outline = layout.Section.Polygons.Select(x => x.Select(ToPileCanvas).ToList()).ToList(),
                Stirrups = layout.TieRegion.Polygons.Select(x => x.Select(ToPileCanvas).ToList()).ToList(),
                Bars = layout.Bars.Select(x => (x.Key, Plan: part.ToPlan(x.Point)))
                    .Select(x => new SectionBar
                    {
                        Key = x.Key,
                        X = ToPileCanvas(x.Plan).X,
                        Y = ToPileCanvas(x.Plan).Y,
                        DiameterMm = _settings.Pile.BarDiameterMm
                    }).ToList()
            };
        }

        if (part.Kind == FoundationKind.Beam)
        {
            // Both layout calls can throw for sections that are too small, just as they do during
            // reinforcement.
            BeamLayout layout = LayoutBeam(host, part);
            // Beam canvas X is measured across the width from MinV, and Y runs downward from the
            // beam top.
            Point ToBeamCanvas(double v, double z) => new(UnitBaseUtils.FtToMm(v - part.MinV), UnitBaseUtils.FtToMm(part.Top - z));
            double half = layout.StirrupDiameter / 2;
            return new TieSection
            {
                Key = BeamSectionKey(part),
                Label = string.Format(text.SectionBeam, Math.Round(UnitBaseUtils.FtToMm(part.MaxV - part.MinV)), Math.Round(UnitBaseUtils.FtToMm(part.Top - part.Bottom))),
                WidthMm = UnitBaseUtils.FtToMm(part.MaxV - part.MinV),
                HeightMm = UnitBaseUtils.FtToMm(part.Top - part.Bottom),
                StirrupDiameterMm = _settings.Beam.StirrupDiameterMm,
                Stirrups =
                [
                    [
                        ToBeamCanvas(layout.MinV + half, layout.MinZ + half),
                        ToBeamCanvas(layout.MaxV - half, layout.MinZ + half),
                        ToBeamCanvas(layout.MaxV - half, layout.MaxZ - half),
                        ToBeamCanvas(layout.MinV + half, layout.MaxZ - half)
                    ]
                ],
                Bars = layout.Bars.Select(x => new SectionBar
                {
                    Key = x.Key,
                    X = ToBeamCanvas(x.V, x.Z).X,
                    Y = ToBeamCanvas(x.V, x.Z).Y,
                    DiameterMm = x.DiameterMm
                }).ToList()
            };
        }

        // Pads and any other kinds have no cross-tie section.
        return null;
    }

    /// <summary>
    ///     断面キーに保存された中子筋の組(2〜4本)ごとに、筋を囲む形状を作る。作れなかった組の数は報告する。
    /// </summary>
    private List<List<Curve>> CrossTies(string key, Dictionary<string, (XYZ Point, double Diameter)> bars, XYZ normal, double tieDiameter, List<string> skipped)
    {
        List<List<Curve>> ties = [];
        // A section with no saved groups gets no cross ties and no message.
        if (!_settings.SectionTies.TryGetValue(key, out var groups))
            return ties;

        int failed = 0;
        foreach (List<string> group in groups)
        {
            // A group is rejected if it has fewer than 2 or more than 4 keys, contains a duplicate
            // key, or names a bar that does not exist in this layout.
            if (group.Count < 2 || group.Count > 4 || group.Distinct().Count() != group.Count || !group.All(bars.ContainsKey))
            {
                failed++;
            }
            else
            {
                // The tie centreline is offset by the largest bar radius plus the tie radius, so
                // the tie wraps around the outside of the bars.
                double offset = group.Max(x => bars[x].Diameter) / 2 + tieDiameter / 2;
                List<Curve>? tie = CrossTieGeometry.Around(group.Select(x => bars[x].Point).ToList(), offset, normal);
                if (tie == null)
                    failed++;
                else
                    ties.Add(tie);
            }
        }

        // All failures are reported as one message carrying their count.
        if (failed > 0)
            skipped.Add(string.Format(Strings.CrossTiesSkipped, failed));
        return ties;
    }

    #endregion

    /// <summary>最大ピッチ指定で筋を<paramref name="length" />の範囲に並べる。</summary>
    private void PlaceBarsAlong(PreviewBarKind kind, Element host, int diameterMm, IList<Curve> soup, XYZ across,
        double length, double pitch, bool stirrup, bool includeLast)
    {
        // A length at or below the application's short-curve tolerance is treated as a single bar,
        // with no layout along it.
        bool ranged = length > _doc.Application.ShortCurveTolerance;
        if (_recorder != null)
        {
            // In preview, the length is split into ceil(length/pitch) equal steps. For example,
            // 1.0 ft at 0.3 ft gives 4 steps and copies at 0, 0.25, 0.5, 0.75 and 1.0, with the
            // last copy dropped when includeLast is false.
            int n = ranged ? Math.Max(1, (int)Math.Ceiling(length / pitch - 1e-9)) : 0;
            for (int i = 0; i <= n; i++)
            {
                if (includeLast || n <= 0 || i != n)
                    RecordLocal(kind, soup, Ft(diameterMm), across * (n == 0 ? 0 : i * length / n));
            }

            return;
        }

        Rebar rebar = NewBar(host, diameterMm, soup, across, stirrup);
        // A real run creates one rebar and lays it out with maximum spacing over the length, so
        // Revit decides the count.
        if (ranged)
            rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(pitch, length, true, true, includeLast);
        Track(rebar);
    }

    /// <summary>本数指定で筋を一定ピッチに並べる。</summary>
    private void PlaceStandardBars(PreviewBarKind kind, Element host, int diameterMm, IList<Curve> soup, XYZ across, int count, double pitch, bool stirrup)
    {
        if (_recorder != null)
        {
            // The preview records count copies, each offset by pitch along across.
            for (int i = 0; i < count; i++)
                RecordLocal(kind, soup, Ft(diameterMm), across * (i * pitch));
            return;
        }

        Rebar rebar = NewBar(host, diameterMm, soup, across, stirrup);
        if (count > 1)
            rebar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(count, (count - 1) * pitch, true, true, true);
        Track(rebar);
    }

    /// <summary>曲線群から1本の筋を作る(帯筋なら帯筋形状で作る)。</summary>
    private Rebar NewBar(Element host, int diameterMm, IList<Curve> soup, XYZ across, bool stirrup)
    {
        // The bar type is looked up or created by diameter in millimetres.
        RebarBarType type = RebarTypeUtils.GetOrCreateBarType(_doc, diameterMm);
        return stirrup
            ? RebarTypeUtils.CreateStirrupFromCurves(_doc, type, host, across, soup)
            : RebarTypeUtils.CreateStandardBarFromCurves(_doc, type, host, across, soup);
    }

    /// <summary>バー配置をプレビュー用に記録する。</summary>
    private void RecordLocal(PreviewBarKind kind, IEnumerable<Curve> soup, double diameter, XYZ shift)
    {
        List<XYZ> points = [];
        foreach (Curve curve in soup)
        {
            IList<XYZ> t = curve.Tessellate();
            // Every curve after the first drops its first tessellated point, because it repeats
            // the previous curve's end. This gives one polyline without duplicated joints.
            points.AddRange((points.Any() ? t.Skip(1) : t).Select(x => x + shift));
        }

        // Only reached when a recorder exists, because every caller checks _recorder first.
        _recorder!.Add(kind, points, diameter);
    }

    /// <summary>アクティブビューでの表示設定を適用する。</summary>
    private void Track(Rebar rebar)
    {
        // Nothing is changed in the view unless at least one display option is enabled.
        if (!_settings.UnobscuredInView && !_settings.SolidInView)
            return;
        RebarTypeUtils.ApplyVisibility(rebar, _doc.ActiveView, _settings.UnobscuredInView, _settings.SolidInView);
    }

    private sealed class RebarCover
    {
        public double Top { get; init; }
        public double Bottom { get; init; }
        public double Side { get; init; }

        /// <summary>
        /// Covers are read from the host's top, bottom and other-face clear-cover parameters once
        /// per element.
        /// </summary>
        public static RebarCover FromHost(Element host)
        {
            return new RebarCover
            {
                Top = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_TOP),
                Bottom = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_BOTTOM),
                Side = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_OTHER)
            };
        }
    }

    /// <summary>
    /// A run of identical bars: First is the index of its first scan line, Count is the number of
    /// consecutive scan lines, and Lower/Upper are the bar's end coordinates along its length.
    /// </summary>
    private sealed class RailGroup
    {
        public int First { get; init; }
        public int Count { get; set; }
        public double Lower { get; init; }
        public double Upper { get; init; }
    }

    /// <summary>
    /// Beam bounds are already inset by cover. Bars holds each main bar's key, its v and z centre,
    /// and its diameter in millimetres.
    /// </summary>
    private sealed class BeamLayout
    {
        public double MinU { get; init; }
        public double MaxU { get; init; }
        public double MinV { get; init; }
        public double MaxV { get; init; }
        public double MinZ { get; init; }
        public double MaxZ { get; init; }
        public double StirrupDiameter { get; init; }
        public List<(string Key, double V, double Z, int DiameterMm)> Bars { get; } = [];
    }

    /// <summary>
    /// BarEnd and TieRegion are set after construction. For a micropile, TieRegion stays unset and
    /// Bars stays empty.
    /// </summary>
    private sealed class PileLayout
    {
        public bool IsMicropile { get; set; }
        public double BarBottom { get; init; }
        public double BarTop { get; init; }
        public double BarEnd { get; set; }
        public PlanRegion Section { get; init; } = null!;
        public PlanRegion TieRegion { get; set; } = null!;
        public List<(string Key, XYZ Point)> Bars { get; } = [];
    }

    private sealed class SpiralSpec
    {
        public XYZ Center { get; init; } = null!;
        public double Radius { get; init; }
        public double Bottom { get; init; }
        public double HeadStart { get; init; }
        public double Top { get; init; }
        public double Pitch { get; init; }
        public double HeadPitch { get; init; }
        public double TieDiameter { get; init; }
        public int FinishingTurns { get; init; }

        /// <summary>下端の巻き止め・一般部・杭頭部・上端の巻き止めの各区間(始点, 終点, ピッチ)。</summary>
        public List<(double From, double To, double Pitch)> Segments()
        {
            // The finishing turns use a close pitch of 1.1 tie diameters. Each finishing zone is
            // the turn count times that pitch, capped at a quarter of the spiral height. For
            // example, a 10 mm tie with 3 turns gives 33 mm at each end.
            double closePitch = 1.1 * TieDiameter;
            double finish = Math.Min(FinishingTurns * closePitch, (Top - Bottom) / 4);
            double lower = Bottom + finish;
            double upper = Top - finish;
            // The head-zone start is clamped between the two finishing zones, so the four zones
            // never overlap. Zones of near-zero length are dropped.
            double head = Math.Min(Math.Max(HeadStart, lower), upper);
            return new List<(double From, double To, double Pitch)>
                {
                    (Bottom, lower, closePitch),
                    (lower, head, Pitch),
                    (head, upper, HeadPitch),
                    (upper, Top, closePitch)
                }
                .Where(x => x.To - x.From > 1e-6)
                .ToList();
        }
    }
}
