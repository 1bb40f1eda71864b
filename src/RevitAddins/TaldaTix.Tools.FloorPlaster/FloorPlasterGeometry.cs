/*
 * Turns the rooms in the settings into floor plaster preview candidates. Each room's boundary
 * loops are moved to the level elevation plus the base offset, extruded downward by the floor
 * type's thickness, and the solid's faces are triangulated into a flat vertex list. Rooms that
 * fail, or that lack a level or boundary, are written as text to the caller's problems list and
 * the loop moves on. If the extrusion with holes fails, only the outer loop is extruded, and if
 * that also fails the candidate gets no triangles.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using TaldaTix.Tools.PlasterPreview;

namespace TaldaTix.Tools.FloorPlaster;

public class FloorPlasterCandidate : PlasterCandidate
{
    public ElementId RoomId { get; set; }
    public ElementId LevelId { get; set; }
    /// <summary>Outer loop first, then inner loops (holes).</summary>
    public List<List<Curve>> Loops { get; set; }
    public string AreaText { get; set; }
}

public static class FloorPlasterGeometry
{
    /// <summary>
    /// Millimetres per foot; Revit lengths are in feet, so millimetre values are divided by this.
    /// </summary>
    private const double MmToFtFactor = 304.8;

    public static FloorType GetFloorType(Document doc, string name)
    {
        // Matches the exact, case-sensitive name and returns null when no floor type has it.
        return new FilteredElementCollector(doc)
            .OfClass(typeof(FloorType))
            .Cast<FloorType>()
            .FirstOrDefault(x => x.Name == name);
    }

    public static double GetThickness(FloorType floorType)
    {
        double t = floorType?.get_Parameter(BuiltInParameter.FLOOR_ATTR_DEFAULT_THICKNESS_PARAM)?.AsDouble() ?? 0;
        // Falls back to 50 mm (about 0.164 ft) when the type is null or its default thickness is
        // missing or not positive.
        return t > 0 ? t : 50.0 / MmToFtFactor;
    }

    public static List<FloorPlasterCandidate> Compute(Document doc, FloorPlasterSettings settings,
        FloorType floorType, List<string> problems)
    {
        var candidates = new List<FloorPlasterCandidate>();
        var thickness = GetThickness(floorType);
        var options = new SpatialElementBoundaryOptions();

        foreach (var room in settings.Rooms)
        {
            string roomNo = string.IsNullOrEmpty(room.RoomNumber)
                ? room.RoomName
                : $"{room.RoomNumber} {room.RoomName}";
            try
            {
                var r = doc.GetElement(room.RoomId) as Room;
                Level level = r?.Level;
                var segments = r?.GetBoundarySegments(options);
                // Rooms that do not resolve to a Room, have no level, or return no boundary loops
                // are reported and skipped.
                if (level == null || segments == null || segments.Count == 0)
                {
                    problems.Add($"{roomNo}: د نه V چرھ گونه ګي ء");
                    continue;
                }
                var loops = segments.Select(l => l.Select(s => s.GetCurve()).ToList()).ToList();
                // The plaster top sits at the level, raised by the base offset.
                var inner = level.ProjectElevation + settings.OffsetFromBase / MmToFtFactor;
                // The key appends _0 to the room id, so each room yields one candidate, such as
                // 12345_0.
                candidates.Add(new FloorPlasterCandidate
                {
                    Key = $"{room.RoomId}_0",
                    Group = room.RoomId.ToString(),
                    Label = roomNo,
                    RoomId = room.RoomId,
                    LevelId = level.Id,
                    Loops = loops,
                    AreaText = room.AreaText,
                    Triangles = ComputeTriangles(loops, inner, thickness)
                });
            }
            catch (Exception ex)
            {
                problems.Add($"{roomNo} ر 2 ره ني: {ex.Message}");
            }
        }
        return candidates;
    }

    private static List<XYZ> ComputeTriangles(List<List<Curve>> loops, double inner, double thickness)
    {
        Solid solid;
        try
        {
            solid = CreateSolid(loops, inner, thickness);
        }
        catch (Exception)
        {
            // Fall back to the outer loop alone when the loops with holes cannot be extruded.
            try
            {
                solid = CreateSolid(loops.Take(1).ToList(), inner, thickness);
            }
            catch (Exception)
            {
                // The candidate is still added, but with an empty triangle list.
                return new List<XYZ>();
            }
        }

        var tris = new List<XYZ>();
        foreach (Face face in solid.Faces)
        {
            var mesh = face.Triangulate();
            // Each triangle adds three consecutive vertices, so the list length is three times the
            // triangle count over all faces.
            for (var i = 0; i < mesh.NumTriangles; i++)
            {
                var t = mesh.get_Triangle(i);
                tris.Add(t.get_Vertex(0));
                tris.Add(t.get_Vertex(1));
                tris.Add(t.get_Vertex(2));
            }
        }
        return tris;
    }

    /// <summary>Extrudes the loops downward by <paramref name="thickness"/> from <paramref name="inner"/>.</summary>
    private static Solid CreateSolid(List<List<Curve>> loops, double inner, double thickness)
    {
        // Move each loop to the given elevation.
        var curveLoops = new List<CurveLoop>();
        foreach (var loop in loops)
        {
            // The shift is measured from the first curve's start Z, so every loop lands on the
            // same plane whatever its source height.
            var sourceZ = loop[0].GetEndPoint(0).Z;
            var shift = Transform.CreateTranslation(new XYZ(0, 0, inner - sourceZ));
            var cl = new CurveLoop();
            foreach (var curve in loop)
                cl.Append(curve.CreateTransformed(shift));
            curveLoops.Add(cl);
        }
        // Extruding along -Z puts the top at inner and the bottom one thickness lower, so the
        // default 50 mm gives a slab about 0.164 ft deep.
        return GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, -XYZ.BasisZ, thickness);
    }
}
