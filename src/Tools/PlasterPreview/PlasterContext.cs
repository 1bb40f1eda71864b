/*
 * Gathers the triangle vertices of the walls around the chosen rooms for the plaster preview. Room
 * boundary segments give the set of bounding element ids, and each wall's coarse solid geometry is
 * triangulated face by face. The result is one flat vertex list, three points per triangle,
 * assembled from a per-wall cache that the caller keeps between runs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace TaldaTix.Tools.PlasterPreview;

/// <summary>Revit helpers for the plaster preview.</summary>
public static class PlasterContext
{
    /// <summary>
    /// Collect world-space triangle vertices for every wall bounding the given rooms. The
    /// <paramref name="cache"/> dict avoids re-tessellating the same wall when preview re-runs.
    /// </summary>
    public static List<XYZ> RoomWallTriangles(
        Document doc,
        IEnumerable<ElementId> roomIds,
        Dictionary<ElementId, List<XYZ>> cache)
    {
        var opts = new SpatialElementBoundaryOptions();
        // A set, so a wall that bounds several rooms or several segments is tessellated and
        // emitted only once.
        var wallIds = new HashSet<ElementId>();
        foreach (var roomId in roomIds)
        {
            if (doc.GetElement(roomId) is not Room room) continue;
            var segments = room.GetBoundarySegments(opts);
            if (segments is null) continue;
            foreach (var seg in segments.SelectMany(l => l))
            {
                // Segments with no host element are skipped.
                if (seg.ElementId is null || seg.ElementId == ElementId.InvalidElementId) continue;
                wallIds.Add(seg.ElementId);
            }
        }

        var tris = new List<XYZ>();
        foreach (var wid in wallIds)
        {
            if (!cache.TryGetValue(wid, out var list))
            {
                list = new List<XYZ>();
                // Ids that are not walls still get an empty cache entry, so they are not looked up
                // again.
                if (doc.GetElement(wid) is Wall w)
                {
                    var geo = w.get_Geometry(new Options { DetailLevel = ViewDetailLevel.Coarse });
                    foreach (var solid in TaldaTix.Tools.MeshRebar.MeshRebarBuilder.GetSolids(geo))
                        foreach (Face f in solid.Faces)
                        {
                            var mesh = f.Triangulate();
                            for (int i = 0; i < mesh.NumTriangles; i++)
                            {
                                var tri = mesh.get_Triangle(i);
                                list.Add(tri.get_Vertex(0));
                                list.Add(tri.get_Vertex(1));
                                list.Add(tri.get_Vertex(2));
                            }
                        }
                }
                cache[wid] = list;
            }
            // Every triangle appears as three consecutive points, so a wall with 10 triangles adds
            // 30 points.
            tris.AddRange(list);
        }
        return tris;
    }
}
