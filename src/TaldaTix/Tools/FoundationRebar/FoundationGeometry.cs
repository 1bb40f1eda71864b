/*
 * Splits a Revit foundation host into FoundationPart records by measuring each host solid in a
 * horizontal frame (U along a plan axis, V across it, Z up). GetParts classifies the measured
 * solids as a pad, footing, pile or footing-plus-piles, and GetStripPart treats a wall foundation
 * as one strip. Each group then goes through BuildPart, which reads bottom and top loops, edge
 * height, prism test and pile section from the solids' faces. Both public methods throw
 * InvalidOperationException when the host yields no solids.
 */
namespace TaldaTix.Tools.FoundationRebar;

using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTix.Language;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.MeshRebar;
using Autodesk.Revit.DB;

/// <summary>Host geometriyasidan <c>FoundationPart</c> qurur.</summary>
public static class FoundationGeometry
{
    /// <summary>
    /// Slack used for every level, extent and overlap comparison.
    /// </summary>
    private const double Tolerance = 0.005;
    /// <summary>
    /// A solid is slender when its height is at least this many times its larger plan size; a 0.5
    /// by 0.5 solid 1.0 high is slender (1.0 &gt;= 0.75).
    /// </summary>
    private const double SlenderRatio = 1.5;

    /// <summary>Tanlangan poydevor elementidan shu guruh qismlarini qaytaradi. Geometriya topilmasa — InvalidOperationException.</summary>
    public static List<FoundationPart> GetParts(FamilyInstance host)
    {
        // The host's X basis is projected onto plan so U and V are horizontal even for a tilted
        // transform.
        var axis = Flatten(host.GetTransform().BasisX);
        var extents = GetHostSolids(host).Select(p => Measure(p, axis)).ToList();
        double top = extents.Max(p => p.MaxZ);
        var parts = new List<FoundationPart>();
        // With no slender solid the whole host is one part, a footing if the combined box is
        // slender and a pad otherwise.
        if (!extents.Any(p => p.Slender))
        {
            var whole = Union(extents);
            parts.Add(BuildPart(extents, axis, whole.Slender ? FoundationKind.Footing : FoundationKind.Pad, true));
            return parts;
        }

        var upper = extents.Where(p => p.MaxZ >= top - Tolerance).ToList();
        // If every solid reaching the top is slender, the host is treated as a single pile with no
        // footing.
        if (upper.All(p => p.Slender))
        {
            parts.Add(BuildPart(extents, axis, FoundationKind.Pile, false));
            return parts;
        }

        // The footing starts at the lowest base of a non-slender solid reaching the top. Every
        // solid whose base is at or above that level belongs to it, and the rest are grouped into
        // piles.
        double footingBottom = upper.Where(p => !p.Slender).Min(p => p.MinZ);
        var footing = extents.Where(p => p.MinZ >= footingBottom - Tolerance).ToList();
        parts.Add(BuildPart(footing, axis, FoundationKind.Footing, true));
        var piles = Cluster(extents.Except(footing).ToList());
        foreach (var pile in piles)
        {
            parts.Add(BuildPart(pile, axis, FoundationKind.Pile, false));
        }

        return parts;
    }

    /// <summary>Devor ostidagi lentali poydevor qismini qaytaradi.</summary>
    public static FoundationPart GetStripPart(WallFoundation host, XYZ wallDirection)
    {
        var axis = Flatten(wallDirection);
        // No long-side alignment here, so U stays along the wall.
        var part = BuildPart(GetHostSolids(host).Select(p => Measure(p, axis)).ToList(), axis, FoundationKind.Strip, false);
        part.Kind = FoundationKind.Strip;
        return part;
    }

    private static List<Solid> GetHostSolids(Element element)
    {
        // Fine detail level is requested so the measured tessellation follows curved edges more
        // closely.
        var solids = MeshRebarBuilder.GetSolids(element.get_Geometry(new Options { DetailLevel = ViewDetailLevel.Fine })).ToList();
        if (!solids.Any())
        {
            throw new InvalidOperationException(LanguageModel.Instance.ToolForm.FoundationRebarForm.HostGeometryNotFound);
        }

        return solids;
    }

    private static XYZ Flatten(XYZ direction)
    {
        var flat = new XYZ(direction.X, direction.Y, 0.0);
        // A direction with almost no plan component falls back to the global X axis instead of
        // normalizing a near-zero vector.
        if (!(flat.GetLength() < 1e-9))
        {
            return flat.Normalize();
        }

        return XYZ.BasisX;
    }

    private static IEnumerable<XYZ> TessellateEdges(Solid solid) => solid.Edges.Cast<Edge>().SelectMany(p => p.Tessellate());

    private static IEnumerable<XYZ> TessellateFace(Face face) => face.EdgeLoops.Cast<EdgeArray>()
        .SelectMany(p => p.Cast<Edge>()).SelectMany(p => p.Tessellate());

    private static SolidExtent Measure(Solid solid, XYZ axisX)
    {
        // Z cross X gives the plan axis turned 90 degrees counterclockwise, so (U, V, Z) is
        // right-handed.
        var axisY = XYZ.BasisZ.CrossProduct(axisX);
        var points = TessellateEdges(solid).ToList();
        return new SolidExtent
        {
            Solid = solid,
            MinZ = points.Min(p => p.Z),
            MaxZ = points.Max(p => p.Z),
            MinU = points.Min(p => p.DotProduct(axisX)),
            MaxU = points.Max(p => p.DotProduct(axisX)),
            MinV = points.Min(p => p.DotProduct(axisY)),
            MaxV = points.Max(p => p.DotProduct(axisY))
        };
    }

    /// <summary>
    /// Only the bounds are combined; Solid stays null, so the result is for sizes only.
    /// </summary>
    private static SolidExtent Union(List<SolidExtent> extents) => new()
    {
        MinZ = extents.Min(p => p.MinZ), MaxZ = extents.Max(p => p.MaxZ), MinU = extents.Min(p => p.MinU),
        MaxU = extents.Max(p => p.MaxU), MinV = extents.Min(p => p.MinV), MaxV = extents.Max(p => p.MaxV)
    };

    /// <summary>
    /// Each extent absorbs every group it overlaps and replaces them with the merged group. The
    /// result is the set of plan-connected groups, so two piles bridged by a third end up together.
    /// </summary>
    private static List<List<SolidExtent>> Cluster(List<SolidExtent> extents)
    {
        var groups = new List<List<SolidExtent>>();
        foreach (var extent in extents)
        {
            var touching = groups.Where(p => p.Any(other => Overlaps(other, extent))).ToList();
            var merged = touching.SelectMany(p => p).Concat(new[] { extent }).ToList();
            foreach (var group in touching)
            {
                groups.Remove(group);
            }

            groups.Add(merged);
        }

        return groups;
    }

    /// <summary>
    /// Plan-only test that needs real overlap beyond Tolerance on both axes; boxes that just touch
    /// along an edge stay apart.
    /// </summary>
    private static bool Overlaps(SolidExtent first, SolidExtent second) => first.MinU < second.MaxU - Tolerance && second.MinU < first.MaxU - Tolerance &&
                                                                          first.MinV < second.MaxV - Tolerance && second.MinV < first.MaxV - Tolerance;

    private static FoundationPart BuildPart(List<SolidExtent> extents, XYZ axisX, FoundationKind kind, bool alignToLongSide)
    {
        var bounds = Union(extents);
        // When V is longer, the solids are measured again with the axes turned, so the longer side
        // becomes U. For example U = 2 and V = 3 give LengthX 3. The recursive call passes false,
        // so it turns the axes at most once.
        if (alignToLongSide && (bounds.MaxV - bounds.MinV) > (bounds.MaxU - bounds.MinU) + Tolerance)
        {
            // V bo'yicha uzunroq — o'qlar almashtirilib qayta o'lchanadi
            var rotated = XYZ.BasisZ.CrossProduct(axisX);
            return BuildPart(extents.Select(p => Measure(p.Solid, rotated)).ToList(), rotated, kind, false);
        }

        var solids = extents.Select(p => p.Solid).ToList();
        var planarFaces = solids.SelectMany(p => p.Faces.OfType<PlanarFace>()).ToList();
        var part = new FoundationPart
        {
            Kind = kind,
            Solids = solids,
            AxisX = axisX,
            AxisY = XYZ.BasisZ.CrossProduct(axisX),
            Bottom = bounds.MinZ,
            Top = bounds.MaxZ,
            MinU = bounds.MinU,
            MaxU = bounds.MaxU,
            MinV = bounds.MinV,
            MaxV = bounds.MaxV
        };
        // Downward-facing planar faces lying at the part's lowest level form the bottom outline.
        var bottomFaces = planarFaces.Where(p => p.FaceNormal.Z < -0.99 && Math.Abs(p.Origin.Z - part.Bottom) < Tolerance).ToList();
        part.BottomLoops = bottomFaces.SelectMany(p => p.GetEdgesAsCurveLoops()).ToList();
        var topFaces = planarFaces.Where(p => p.FaceNormal.Z > 0.99).ToList();
        if (topFaces.Any())
        {
            part.PlateauZ = topFaces.Max(p => p.Origin.Z);
            // Only the highest upward faces count as the plateau. With no upward planar face the
            // loops are empty and PlateauZ is left unset.
            part.PlateauLoops = topFaces.Where(p => p.Origin.Z > part.PlateauZ - Tolerance)
                .SelectMany(p => p.GetEdgesAsCurveLoops()).ToList();
        }
        else
        {
            part.PlateauLoops = new List<CurveLoop>();
        }

        // Chekka balandligi = pastgacha tushgan yon yuzlarning eng past yuqori nuqtasidan bottomgacha
        var sideRanges = new List<(double, double)>();
        foreach (var face in solids.SelectMany(p => p.Faces.Cast<Face>()).Where(IsVertical))
        {
            var points = TessellateFace(face).ToList();
            if (points.Any())
            {
                sideRanges.Add((points.Min(p => p.Z), points.Max(p => p.Z)));
            }
        }

        // Side faces that reach the bottom define the edge. A stepped footing whose lower step
        // sides run from 0 to 0.3 gives EdgeHeight 0.3. If no side reaches the bottom, the full
        // height is used.
        var bottomSides = sideRanges.Where(p => p.Item1 < part.Bottom + Tolerance).ToList();
        part.EdgeHeight = bottomSides.Any() ? bottomSides.Min(p => p.Item2) - part.Bottom : part.Height;
        var bottomArea = bottomFaces.Sum(p => p.Area);
        // A prism fills at least 98% of bottom area times height; a 2 by 2 by 1 box has volume 4
        // against a threshold of 3.92, while a stepped or tapered body usually falls short.
        part.IsPrismatic = bottomArea > 1e-9 && solids.Sum(p => p.Volume) >= 0.98 * bottomArea * part.Height;
        if (kind == FoundationKind.Pile)
        {
            // If no solid gives a section, the upward faces at the part's top are used instead.
            part.SectionLoops = FindPileSection(solids) ?? planarFaces
                .Where(p => p.FaceNormal.Z > 0.99 && Math.Abs(p.Origin.Z - part.Top) < Tolerance)
                .SelectMany(p => p.GetEdgesAsCurveLoops()).ToList();
            // Karkas pastki sathi: yon yuzlarning eng past nuqtasi
            part.CageBottom = sideRanges.Any() ? sideRanges.Min(p => p.Item1) : part.Bottom;
        }
        else if (kind == FoundationKind.Pad && part.IsPrismatic && part.LengthX >= 3.0 * part.LengthY && part.Height >= 0.7 * part.LengthY)
        {
            // Devordek chiziqli plita — to'sin sifatida qaraladi.
            part.Kind = FoundationKind.Beam;
        }

        return part;
    }

    private static bool IsVertical(Face face)
    {
        var box = face.GetBoundingBox();
        // The normal is sampled only at the centre of the face's UV box, which is enough for
        // planes and for cylinder sides.
        return Math.Abs(face.ComputeNormal(new UV((box.Min.U + box.Max.U) / 2.0, (box.Min.V + box.Max.V) / 2.0)).Z) < 0.01;
    }

    private static List<CurveLoop> FindPileSection(List<Solid> solids)
    {
        var sections = new List<(double, List<CurveLoop>)>();
        foreach (var solid in solids)
        {
            var faces = solid.Faces.Cast<Face>().ToList();
            var sideBottoms = faces.Where(IsVertical).Select(p => TessellateFace(p).Min(q => q.Z)).ToList();
            if (!sideBottoms.Any())
            {
                continue;
            }

            var points = TessellateEdges(solid).ToList();
            double minZ = points.Min(p => p.Z);
            double maxZ = points.Max(p => p.Z);
            var planarFaces = faces.OfType<PlanarFace>().ToList();
            // If the solid's lowest point lies on its side faces, the sides run to the bottom and
            // the bottom face is the section. Otherwise the top face at the solid's highest point
            // is used.
            var sectionFaces = Math.Abs(minZ - sideBottoms.Min()) < Tolerance
                ? planarFaces.Where(p => p.FaceNormal.Z < -0.99 && Math.Abs(p.Origin.Z - minZ) < Tolerance).ToList()
                : planarFaces.Where(p => p.FaceNormal.Z > 0.99 && Math.Abs(p.Origin.Z - maxZ) < Tolerance).ToList();
            if (sectionFaces.Any())
            {
                sections.Add((sectionFaces.Sum(p => p.Area), sectionFaces.SelectMany(p => p.GetEdgesAsCurveLoops()).ToList()));
            }
        }

        // Returns the loops of the smallest section found, or null when no solid gave one.
        return sections.Any() ? sections.OrderBy(p => p.Item1).First().Item2 : null;
    }

    private class SolidExtent
    {
        public Solid Solid;
        public double MinZ;
        public double MaxZ;
        public double MinU;
        public double MaxU;
        public double MinV;
        public double MaxV;
        public double Height => MaxZ - MinZ;
        public double MaxPlan => Math.Max(MaxU - MinU, MaxV - MinV);
        /// <summary>
        /// Height and plan size come from the same measured box, so turning the axes does not
        /// change this result.
        /// </summary>
        public bool Slender => Height >= SlenderRatio * MaxPlan;
    }
}
