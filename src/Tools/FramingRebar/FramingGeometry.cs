/*
 * Derives a beam's cross-section and span layout from a Revit framing element that must be a valid
 * rebar host. Read checks the host and its location curve, takes the largest solid as the section
 * source, and handles two cases: a straight beam gets its section from the extrusion base, and a
 * curved beam gets it from a cut at the arc midpoint. Both cases pass one planar loop to
 * ComputeGeometry, which sets Up and Side, measures height, web width and flanges, and returns the
 * web centre. That point is then swept along the axis or arc and intersected with every solid to
 * build ordered Spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;

namespace TaldaTix.Tools.FramingRebar;

public class FramingGeometry
{
    /// <summary>
    /// Tolerance shared by volume filtering, parallelism tests and coordinate comparisons, in Revit
    /// internal feet.
    /// </summary>
    private const double ZeroToFt = 1E-06;

    /// <summary>
    /// Intersection segments of 50 mm or less are dropped from Spans.
    /// </summary>
    private static readonly double MinCutterLengthFt = UnitBaseUtils.MmToFt(50.0);

    /// <summary>
    /// Direction of a straight beam, or the tangent at the arc midpoint for a curved one.
    /// </summary>
    public XYZ Axis { get; private set; }

    /// <summary>
    /// The most upward direction found among the outline edges and their in-section perpendiculars;
    /// Side is Axis × Up.
    /// </summary>
    public XYZ Up { get; private set; }

    public XYZ Side { get; private set; }

    /// <summary>
    /// Web width measured along Side; H is the full section height along Up.
    /// </summary>
    public double B { get; private set; }

    public double H { get; private set; }

    /// <summary>
    /// Pieces of the web-centre line or arc inside the solids, ordered along the axis or by
    /// increasing angle.
    /// </summary>
    public List<Curve> Spans { get; private set; }

    public bool IsArc { get; private set; }

    public bool IsFlanged { get; private set; }

    /// <summary>
    /// Start point of each outline edge, in a Side/Up frame whose origin is the first edge's start.
    /// </summary>
    public List<UV> Outline { get; private set; }

    /// <summary>
    /// Web edges, in the same frame as Outline.
    /// </summary>
    public double WebLeft { get; private set; }

    public double WebRight { get; private set; }

    /// <summary>
    /// Lowest and highest Up coordinates in that frame, so Top - Bottom equals H.
    /// </summary>
    public double Bottom { get; private set; }

    public double Top { get; private set; }

    /// <summary>
    /// Throws InvalidOperationException with a localized message if the element cannot host rebar,
    /// its curve is neither line nor arc, it has no solid with volume, or its section is
    /// unsupported.
    /// </summary>
    public static FramingGeometry Read(FamilyInstance beam, RebarLog log = null)
    {
        var framingForm = Language.LanguageModel.Instance.ToolForm.FramingRebarForm;
        if (!RebarHostData.IsValidHost(beam))
        {
            throw new InvalidOperationException(framingForm.NotRebarHost);
        }

        var curve = (beam.Location as LocationCurve)?.Curve;
        if (curve is not Line && curve is not Arc)
        {
            throw new InvalidOperationException(Language.LanguageModel.Instance.RevitCommandErrorCode
                .ONLY_WORK_WITH_STRAIGHT_FRAME);
        }

        var solids = GeometryBaseUtils.GetSolid(beam.Document, beam)
            .Where(s => s.Volume > ZeroToFt).ToList();
        if (log != null)
        {
            // 0.0283168 converts cubic feet to cubic metres for the log.
            log.Write($"{solids.Count} Outlines: {string.Join(Constant.NEW_LINE,
                solids.Select(s => $"{s.Volume * 0.0283168:0.000} {Language.LanguageModel.Instance.MeshEntity.cu_m} {s.Faces.Size} Faces"))}");
        }

        if (!solids.Any())
        {
            throw new InvalidOperationException(framingForm.NoGeometry);
        }

        // Only the largest solid supplies the section outline, but all solids still cut the spans.
        var solid = solids.OrderByDescending(s => s.Volume).First();

        var geometry = curve is Arc arc ? Read(arc, solids, solid, log) : Read((Line)curve, solids, solid, log);
        if (log != null)
        {
            log.Write($"""
                       {Language.LanguageModel.Instance.MeshEntity.Connected}
                       {(geometry.IsArc ? Language.LanguageModel.Instance.MeshEntity.Bending_Beam : Language.LanguageModel.Instance.MeshEntity.Straight_)}:
                       {RebarLog.Mm(geometry.B)} x {RebarLog.Mm(geometry.H)}, {Language.LanguageModel.Instance.MeshEntity.Flanged}: {geometry.IsFlanged}
                       {Language.LanguageModel.Instance.MeshEntity.Up}: {RebarLog.Vector(geometry.Up)}, {Language.LanguageModel.Instance.MeshEntity.Side}: {RebarLog.Vector(geometry.Side)}
                       {Language.LanguageModel.Instance.MeshEntity.Spans}: {geometry.Spans.Count} Item ({string.Join(Constant.NEW_LINE, geometry.Spans.Select(c => RebarLog.Mm(c.Length)))}).
                       """);
        }

        return geometry;
    }

    private static FramingGeometry Read(Line curve, List<Solid> cutters, Solid solid,
        RebarLog log)
    {
        var axis = curve.Direction;
        var basePoint = curve.GetEndPoint(0);
        // Each tessellated edge point of every solid is projected onto the axis from the line
        // start, which gives the beam's extent; points at 0.2 and 9.8 ft give a span line from
        // 0.19 to 9.81 ft.
        var distances = cutters
            .SelectMany(CutterCenter)
            .Select(p => (p - basePoint).DotProduct(axis))
            .ToList();

        var geometry = new FramingGeometry { Axis = axis };
        var loop = GetOutline(solid, basePoint, axis, log);
        log?.Loops($"{Language.LanguageModel.Instance.MeshEntity.Outline}:", [loop]);
        var normal = geometry.ComputeGeometry(loop, log);

        // The line passes through the web centre and is padded by 0.01 ft, so it reaches past the
        // solids' ends.
        var spanLine = Line.CreateBound(
            normal + axis * (distances.Min() - 0.01),
            normal + axis * (distances.Max() + 0.01));
        geometry.Spans = GetSpans(cutters, spanLine)
            .OrderBy(c => (c.GetEndPoint(0) - basePoint).DotProduct(axis)).ToList();
        if (!geometry.Spans.Any())
        {
            log?.Write(
                $"Geometry intersection : {RebarLog.Point(spanLine.GetEndPoint(0))} - {RebarLog.Point(spanLine.GetEndPoint(1))}");
            throw new InvalidOperationException(Language.LanguageModel.Instance.ToolForm.FramingRebarForm.NoGeometry);
        }

        return geometry;
    }

    private static FramingGeometry Read(Arc curve, List<Solid> cutters, Solid solid,
        RebarLog log)
    {
        var framingForm = Language.LanguageModel.Instance.ToolForm.FramingRebarForm;
        // The arc must lie in a horizontal plane, so its normal has to be vertical within
        // tolerance.
        if (Math.Abs(Math.Abs(curve.Normal.Z) - 1) > ZeroToFt)
        {
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        // Cutting the solid with the plane through the midpoint, normal to the tangent there,
        // exposes the section as a planar face.
        var mid = curve.Evaluate(0.5, true);
        var tangent = curve.ComputeDerivatives(0.5, true).BasisX.Normalize();
        var plane = Plane.CreateByNormalAndOrigin(tangent, mid);

        Solid sub;
        try
        {
            sub = BooleanOperationsUtils.CutWithHalfSpace(solid, plane);
        }
        catch (Autodesk.Revit.Exceptions.ApplicationException e)
        {
            log?.Write(e.GetType().Name + Constant.COLON + e.Message);
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        // The section face is the one lying on the cut plane: its normal is ±tangent and its
        // origin is on the plane.
        var face = sub?.Faces.OfType<PlanarFace>().FirstOrDefault(face =>
            Math.Abs(Math.Abs(face.FaceNormal.DotProduct(tangent)) - 1) < ZeroToFt &&
            Math.Abs((face.Origin - mid).DotProduct(tangent)) < ZeroToFt);
        var loops = face?.GetEdgesAsCurveLoops();
        if (loops != null)
        {
            log?.Loops($"{Language.LanguageModel.Instance.MeshEntity.Outline}:", loops);
        }

        if (loops == null || loops.Count != 1)
        {
            log?.Write(
                $"{Language.LanguageModel.Instance.MeshEntity.Outline}: {(face != null ? $"{loops!.Count} Loops" : Language.LanguageModel.Instance.MeshEntity.Null)}");
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        var geometry = new FramingGeometry { Axis = tangent, IsArc = true };
        var normal = geometry.ComputeGeometry(loops[0], log);

        // Arc frame: the centre sits at the web-centre height, and angle zero points toward the
        // midpoint. The radius is the horizontal distance to the web centre, so the span arc
        // follows the web.
        var center = new XYZ(curve.Center.X, curve.Center.Y, normal.Z);
        var xAxis = new XYZ(mid.X - curve.Center.X, mid.Y - curve.Center.Y, 0).Normalize();
        var yAxis = XYZ.BasisZ.CrossProduct(xAxis);
        var radius = new XYZ(normal.X - curve.Center.X, normal.Y - curve.Center.Y, 0).GetLength();

        // Each solid point becomes an angle in (-π, π] in that frame, so the 0.01 padding below is
        // in radians.
        var distances = cutters.SelectMany(CutterCenter)
            .Select(p => GrowLine(p, center, xAxis, yAxis)).ToList();

        var arcLine = Arc.Create(center, radius, distances.Min() - 0.01,
            distances.Max() + 0.01, xAxis, yAxis);
        geometry.Spans = GetSpans(cutters, arcLine)
            .OrderBy(c => GrowLine(c.GetEndPoint(0), center, xAxis, yAxis)).ToList();
        if (!geometry.Spans.Any())
        {
            throw new InvalidOperationException(framingForm.NoGeometry);
        }

        return geometry;
    }

    /// <summary>
    /// Gets a list all intersected <see cref="Curve"/>
    /// </summary>
    /// <param name="cutters">The list of <see cref="Solid"/>'s</param>
    /// <param name="curve">The <see cref="Curve"/>.</param>
    /// <returns>The list of intersected <see cref="Curve"/></returns>
    private static List<Curve> GetSpans(List<Solid> cutters, Curve curve)
    {
        // Keeps only the curve parts inside each solid. Results from all solids are concatenated
        // without sorting, and callers order them.
        var options = new SolidCurveIntersectionOptions { ResultType = SolidCurveIntersectionMode.CurveSegmentsInside };
        return cutters.SelectMany(c => c.IntersectWithCurve(curve, options).Cast<Curve>()).Where(s => s.Length > MinCutterLengthFt).ToList();
    }

    private XYZ ComputeGeometry(CurveLoop loop, RebarLog log)
    {
        var framingForm = Language.LanguageModel.Instance.ToolForm.FramingRebarForm;
        var edges = loop.ToList();
        if (edges.Count < 4 || edges.Any(e => e is not Line))
        {
            log?.Write("Outline (6-point polygon) found.");
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        // Each edge direction gives four candidates: itself, its reverse, and both perpendiculars
        // Axis × e. The one with the largest Z becomes Up, so a rectangle with a vertical edge
        // gives (0,0,1).
        Up = edges.Select(c => ((Line)c).Direction).SelectMany(Directions).OrderByDescending(a => a.Z).First();

        Side = Axis.CrossProduct(Up);

        var basePoint = edges[0].GetEndPoint(0);
        // Coordinates are measured from the first edge's start, with x along Side and y along Up.
        var pts = edges.Select(c => (
            x1: (c.GetEndPoint(0) - basePoint).DotProduct(Side),
            y1: (c.GetEndPoint(0) - basePoint).DotProduct(Up),
            x2: (c.GetEndPoint(1) - basePoint).DotProduct(Side),
            y2: (c.GetEndPoint(1) - basePoint).DotProduct(Up))).ToList();

        var bottom = pts.Min(e => Math.Min(e.y1, e.y2));
        var top = pts.Max(e => Math.Max(e.y1, e.y2));

        H = top - bottom;
        Outline = pts.Select(e => new UV(e.x1, e.y1)).ToList();

        Bottom = bottom;
        Top = top;

        // The sorted distinct vertex x positions split the section into vertical strips, and
        // neighbours closer than ZeroToFt are merged.
        var x2 = pts.SelectMany(e => new[] { e.x1, e.x2 })
            .OrderBy(a => a).ToList();
        x2 = x2.Where((a, i) => i == 0 || a - x2[i - 1] > ZeroToFt).ToList();
        var (start, end) = (0.0, 0.0);
        var tmp = double.NaN;
        // A strip is web when its filled height equals H at both inset ends and the middle; the
        // longest run of adjacent web strips wins. A flange from 0 to 1 ft over a web from 0.35 to
        // 0.65 ft gives B = 0.3.
        for (var i = 0; i < x2.Count - 1; i++)
        {
            var (a, b) = (x2[i], x2[i + 1]);
            var c = (b - a) * 0.001;
            var isWeb = new[] { a + c, (a + b) / 2, b - c }.All(it => Math.Abs(SumEdges(pts, it) - H) < 0.0001);

            // tmp holds the start of the current run of web strips and is reset to NaN when a
            // strip fails.
            if (isWeb && double.IsNaN(tmp))
            {
                tmp = x2[i];
            }

            if (isWeb && x2[i + 1] - tmp > end - start)
            {
                (start, end) = (tmp, x2[i + 1]);
            }

            if (!isWeb)
            {
                tmp = double.NaN;
            }
        }

        // The section is rejected when no strip reaches full height.
        if (end - start <= ZeroToFt)
        {
            log?.Write("Width: not found.");
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        B = end - start;
        WebLeft = start;
        WebRight = end;

        // In the example above the width exceeds the web by 0.7 ft, so the section counts as
        // flanged; a plain rectangle does not.
        IsFlanged = x2.Last() - x2.First() - B > 0.0001;

        // Web centre in model coordinates, halfway across the web and halfway up.
        return basePoint + Side * ((start + end) / 2) + Up * ((bottom + top) / 2);

        IEnumerable<XYZ> Directions(XYZ e)
        {
            return [e, e.Negate(), Axis.CrossProduct(e), Axis.CrossProduct(e).Negate()];
        }
    }

    /// <summary>
    /// Filled polygon height at x: the crossings of edges strictly spanning x are sorted and paired
    /// in/out, and each pair's gap is summed. The strict bounds skip vertical edges and so avoid
    /// dividing by zero.
    /// </summary>
    private static double SumEdges(List<(double x1, double y1, double x2, double y2)> edges, double x)
    {
        var y = edges.Where(e => Math.Min(e.x1, e.x2) < x && Math.Max(e.x1, e.x2) > x)
            .Select(e => e.y1 + ((e.y2 - e.y1) * (x - e.x1) / (e.x2 - e.x1))).OrderBy(n => n).ToList();
        var height = 0.0;
        for (var i = 0; i + 1 < y.Count; i += 2)
        {
            height += y[i + 1] - y[i];
        }

        return height;
    }

    private static CurveLoop GetOutline(Solid solid, XYZ basePoint, XYZ axis,
        RebarLog log)
    {
        var framingForm = Language.LanguageModel.Instance.ToolForm.FramingRebarForm;
        Face face;
        try
        {
            // Projects the solid along the axis onto the plane at the line start; a base face with
            // more than one loop, such as a hollow section, is rejected.
            face = ExtrusionAnalyzer.Create(solid, Plane.CreateByNormalAndOrigin(axis, basePoint), axis)
                .GetExtrusionBase();
        }
        catch (Autodesk.Revit.Exceptions.ApplicationException e)
        {
            log?.Write(Language.LanguageModel.Instance.MeshEntity.Extrusion_analysis_api_ + e.GetType().Name + Constant.COLON + e.Message);
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        var loops = face?.GetEdgesAsCurveLoops();
        if (loops == null || loops.Count != 1)
        {
            if (loops != null)
            {
                log?.Loops($"{Language.LanguageModel.Instance.MeshEntity.Outline}:", loops);
            }

            log?.Write(
                $"Extrusion base: {(face != null ? $"{loops!.Count} Loops" : Language.LanguageModel.Instance.MeshEntity.Null)}");
            throw new InvalidOperationException(framingForm.UnsupportedShape);
        }

        return loops[0];
    }

    private static double GrowLine(XYZ pt, XYZ center, XYZ xAxis, XYZ yAxis)
    {
        // Angle of pt about center in the xAxis/yAxis frame; height is ignored because both axes
        // are horizontal.
        return Math.Atan2((pt - center).DotProduct(yAxis), (pt - center).DotProduct(xAxis));
    }

    /// <summary>
    /// Yields every point from tessellating each edge; callers use only their extremes along the
    /// axis or arc.
    /// </summary>
    private static IEnumerable<XYZ> CutterCenter(Solid solid)
    {
        foreach (Edge edge in solid.Edges)
        {
            var pts = edge.Tessellate();
            foreach (var pt in pts)
            {
                yield return pt;
            }
        }
    }
}
