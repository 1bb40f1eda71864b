using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using TaldaTix.Tools.PlasterPreview;

namespace TaldaTix.Tools.WallPlaster;

/// <summary>
/// Geometric core of the WallPlaster tool: room boundary segments are
/// collinear-merged and offset by half the wall width (or an explicit offset),
/// each resulting curve becomes a free-standing wall candidate, and every
/// candidate carries a swept box mesh for the visual review step.
/// </summary>
public static class WallPlasterGeometry
{
    private const double FtToMm = 304.8;

    public static WallType GetWallType(Document doc, string name) =>
        new FilteredElementCollector(doc)
            .OfClass(typeof(WallType))
            .Cast<WallType>()
            .FirstOrDefault(wt => wt.FamilyName + " : " + wt.Name == name);

    public static double GetWidth(WallType wallType)
    {
        double w = wallType?.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM)?.AsDouble() ?? 0;
        return w > 0 ? w : 200.0 / FtToMm;
    }

    // ---- geometry for preview / creation ------------------------------------

    public static List<WallPlasterCandidate> Compute(
        Document doc, WallPlasterSettings settings, WallType wallType, List<string> problems)
    {
        var candidates = new List<WallPlasterCandidate>();
        double wallWidthFt = GetWidth(wallType);
        // WallOffset = 0 means auto: offset by half the wall width.
        double offsetFt = settings.WallOffset == 0 ? wallWidthFt / 2.0 : settings.WallOffset / FtToMm;

        var opt = new SpatialElementBoundaryOptions();
        foreach (var item in settings.Rooms)
        {
            string label = string.IsNullOrEmpty(item.RoomNumber)
                ? item.RoomName : item.RoomNumber + "_" + item.RoomName;
            try
            {
                var room = doc.GetElement(item.RoomId) as Room;
                var level = room?.Level;
                var loops = room?.GetBoundarySegments(opt);
                if (level == null || loops == null || loops.Count == 0)
                { problems.Add(label + " — no boundary. Re-place the room."); continue; }

                double floorZ = level.ProjectElevation + settings.OffsetFromBase / FtToMm;
                double faceTopZ = floorZ + settings.WallHeight / FtToMm;

                for (int li = 0; li < loops.Count; li++)
                {
                    // Merge collinear adjacent segments into a single long edge
                    // so the offset doesn't leave notches at every corner.
                    var raw = loops[li].Select(s => s.GetCurve()).ToList();
                    var merged = MergeCollinear(raw);

                    var loop = new CurveLoop();
                    foreach (var c in merged) loop.Append(c);

                    CurveLoop faceLoop;
                    try
                    {
                        faceLoop = CurveLoop.CreateViaOffset(loop, li == 0 ? -offsetFt : offsetFt,
                                                             XYZ.BasisZ);
                    }
                    catch (Exception) { problems.Add(label + " — offset failed (narrow corners)."); continue; }

                    int index = 0;
                    foreach (var curve in faceLoop)
                        candidates.Add(new WallPlasterCandidate
                        {
                            Key = item.RoomId + "_" + li + "_" + index++,
                            Group = item.RoomId.ToString(),
                            Label = label,
                            RoomId = item.RoomId,
                            LevelId = level.Id,
                            Curve = curve,
                            LengthMm = curve.Length * FtToMm,
                            Triangles = WallSweep(curve, wallWidthFt, floorZ, faceTopZ),
                        });
                }
            }
            catch (Exception ex) { problems.Add(label + " — " + ex.Message); }
        }
        return candidates;
    }

    /// <summary>
    /// Merges chains of flat, collinear, end-to-end lines into a single line
    /// spanning the whole chain. Returns the list unchanged if it has fewer than two curves.
    /// </summary>
    public static List<Curve> MergeCollinear(List<Curve> curves)
    {
        if (curves.Count < 2) return curves;
        var result = new List<Curve>();
        foreach (var c in curves)
        {
            if (result.Count > 0 && TryMergeLines(result[^1], c, out var merged))
                result[^1] = merged;
            else result.Add(c);
        }
        // Wrap around: close the loop by merging the last with the first.
        if (result.Count > 2 && TryMergeLines(result[^1], result[0], out var wrap))
        {
            result[0] = wrap;
            result.RemoveAt(result.Count - 1);
        }
        return result;
    }

    private static bool TryMergeLines(Curve a, Curve b, out Curve merged)
    {
        merged = null;
        if (a is not Line la || b is not Line lb) return false;
        if (!la.GetEndPoint(1).IsAlmostEqualTo(lb.GetEndPoint(0))) return false;
        if (!la.Direction.IsAlmostEqualTo(lb.Direction)) return false;
        var p0 = la.GetEndPoint(0);
        var p1 = lb.GetEndPoint(1);
        if (p0.DistanceTo(p1) < 1e-6) return false;
        merged = Line.CreateBound(p0, p1);
        return true;
    }

    private static List<XYZ> WallSweep(Curve curve, double widthFt, double fromZ, double toZ)
    {
        var tris = new List<XYZ>();
        IList<XYZ> pts = curve.Tessellate();
        double half = widthFt / 2.0;
        for (int i = 0; i + 1 < pts.Count; i++)
        {
            var a0 = new XYZ(pts[i].X, pts[i].Y, 0);
            var b0 = new XYZ(pts[i + 1].X, pts[i + 1].Y, 0);
            if (a0.DistanceTo(b0) < 1e-9) continue;
            var dir = (b0 - a0).Normalize();
            var n = new XYZ(-dir.Y, dir.X, 0) * half; // normal to the frontage
            var corners = new[] { a0 + n, b0 + n, b0 - n, a0 - n };
            PlasterPreviewScene.AddQuad(tris, Up(corners[0], fromZ), Up(corners[1], fromZ), Up(corners[2], fromZ), Up(corners[3], fromZ));
            PlasterPreviewScene.AddQuad(tris, Up(corners[0], toZ), Up(corners[1], toZ), Up(corners[2], toZ), Up(corners[3], toZ));
            for (int k = 0; k < 4; k++)
            {
                var p = corners[k]; var q = corners[(k + 1) % 4];
                PlasterPreviewScene.AddQuad(tris,
                    Up(p, fromZ), Up(q, fromZ), Up(q, toZ), Up(p, toZ));
            }
        }
        return tris;
    }

    private static XYZ Up(XYZ p, double z) => new(p.X, p.Y, z);
}
