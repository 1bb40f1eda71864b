/*
 * Finds rectangular openings in structural walls and floors and places opening reinforcement
 * around them: U-bars wrapping the opening edges through the thickness, straight main bars along
 * the edges at both faces, and diagonal bars across the corners. CollectOpenings takes the host's
 * picked planar faces, GroupFaces merges coplanar ones into FacePlane frames that hold the face
 * loops in 2D, and FindOpenings turns holes and inserts into axis-aligned rectangles with four
 * sides. GetOpeningInfos reports these for display. CreateRebar reads existing area reinforcement
 * through GetMeshInfo to stack the new bars inside it, clips bars to the material with ClipBar and
 * IntersectSpan, and groups them with CreateBarSets for MeshRebarBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.OpeningRebar.Model;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.OpeningRebar;

internal static class OpeningRebarGeometry
{
    /// <summary>
    /// Tolerance in feet for coincidence, fit and degenerate-size checks; bars that overfill the
    /// thickness by up to this much still count as fitting.
    /// </summary>
    private static readonly double OneMm = UnitBaseUtils.MmToFt(1);
    /// <summary>
    /// Distance in feet used both to probe beyond an opening side for host material and to grow
    /// opening boxes before overlap tests, so boxes within 10 mm of each other count as touching.
    /// </summary>
    private static readonly double TenMm = UnitBaseUtils.MmToFt(10);

    /// <summary>
    /// Accepts structural rebar hosts that are floors, or basic walls whose location is a straight
    /// line; curtain, stacked and curved walls return false. The wall branch of CollectOpenings
    /// picks faces and builds its axis from a single wall orientation.
    /// </summary>
    public static bool IsSupportedHost(Element host)
    {
        if (!RebarHostUtils.IsStructuralRebarHost(host))
        {
            return false;
        }

        if (host is Floor)
        {
            return true;
        }

        return host is Wall { WallType.Kind: WallKind.Basic } wall &&
            (wall.Location as LocationCurve)?.Curve is Line;
    }

    /// <summary>
    /// Resolves a picked element to the hosts that may carry opening rebar. A wall or floor stands
    /// for itself, and an opening or hosted family instance maps to its host. An unhosted opening
    /// maps to each floor whose bounding box meets the opening's box. Everything is filtered
    /// through IsSupportedHost, so any other element, or an unsupported host, yields an empty list.
    /// </summary>
    public static List<Element> GetHosts(Element element)
    {
        IEnumerable<Element> hosts = Enumerable.Empty<Element>();

        if (element is Wall || element is Floor)
        {
            hosts = new Element[] { element };
        }
        else if (element is Opening opening)
        {
            if (opening.Host != null)
            {
                hosts = new Element[] { opening.Host };
            }
            else
            {
                // An unhosted opening, such as a shaft opening, has no host to ask, so floors are
                // found from model-space bounding boxes alone, and a box touch is enough to
                // include a floor.
                BoundingBoxXYZ box = opening.get_BoundingBox(null);
                if (box != null)
                {
                    hosts = new FilteredElementCollector(element.Document)
                        .OfClass(typeof(Floor))
                        .WherePasses(new BoundingBoxIntersectsFilter(
                            new Outline(box.Min, box.Max)))
                        .ToList<Element>();
                }
            }
        }
        else if (element is FamilyInstance familyInstance && familyInstance.Host != null)
        {
            hosts = new Element[] { familyInstance.Host };
        }

        return hosts.Where(IsSupportedHost).ToList();
    }

    /// <summary>
    /// Returns model-space points outlining an insert, used by FindOpenings to size its rectangle.
    /// Openings give their boundary rectangle points or their tessellated boundary curves. Anything
    /// else, or an opening that yields no points, falls back to the eight corners of its bounding
    /// box. An element without a bounding box gives an empty list, which FindOpenings skips because
    /// it needs at least two points.
    /// </summary>
    public static List<XYZ> GetInsertPoints(Element element)
    {
        List<XYZ> points = new();
        if (element is Opening opening)
        {
            if (opening.IsRectBoundary)
            {
                points.AddRange(opening.BoundaryRect);
            }
            else
            {
                foreach (Curve curve in opening.BoundaryCurves)
                {
                    points.AddRange(curve.Tessellate());
                }
            }

            if (points.Any())
            {
                return points;
            }
        }

        BoundingBoxXYZ box = element.get_BoundingBox(null);
        if (box == null)
        {
            return points;
        }

        foreach (double x in new[] { box.Min.X, box.Max.X })
        {
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            {
                foreach (double z in new[] { box.Min.Z, box.Max.Z })
                {
                    // The box may carry a transform, so each corner is mapped into model
                    // coordinates before use.
                    points.Add(box.Transform.OfPoint(new XYZ(x, y, z)));
                }
            }
        }

        return points;
    }

    /// <summary>
    /// Finds the rectangular openings in one host and describes each one by its face plane, UV
    /// bounds, four sides and a settings key. The ref skipped count grows for holes and inserts
    /// that are not rectangular. When loops is not null, only openings whose box overlaps one of
    /// those model-space loops, grown by 10 mm, are kept.
    /// </summary>
    private static List<OpeningData> CollectOpenings(
        Element host,
        XYZ direction,
        IList<List<XYZ>> loops,
        ref int skipped)
    {
        Wall wall = host as Wall;
        bool isWall = wall != null;
        // Wall faces count when their normal is within about 26 degrees of wall.Orientation (dot
        // above 0.9); floor faces count when the normal's Z exceeds 0.3, which selects the
        // upward-facing faces. Index 0 of covers and depths in CreateRebar refers to this face.
        MeshRebarBuilder.HostFaces faces = MeshRebarBuilder.GetHostFaces(
            host,
            (face, normal, _) => isWall ? face is PlanarFace && normal.DotProduct(wall.Orientation) > 0.9 : face is PlanarFace && normal.Z > 0.3);

        if (!faces.Planar.Any())
        {
            throw new InvalidOperationException(LanguageModel.Instance.ToolForm.OpeningRebarForm.HostFaceNotFound);
        }

        // Outward probe distance used to test whether host material lies beyond each side.
        double probe = TenMm;
        List<Element> inserts = GetInserts(host);
        // In-plane x axis for a face. For walls it is the horizontal direction along the wall (Z
        // cross normal). For floors it is the given direction, or global X, projected on the face,
        // falling back to global Y when that projection fails.
        Func<XYZ, XYZ> xAxisOf = normal => isWall
            ? XYZ.BasisZ.CrossProduct(normal)
            : MeshRebarBuilder.ProjectOnPlane(direction ?? XYZ.BasisX, normal) ?? MeshRebarBuilder.ProjectOnPlane(XYZ.BasisY, normal);

        // Rounds feet to whole centimetres for the key; e.g. 3.2808 ft = 1000 mm gives 100, so
        // sub-centimetre shifts of an opening keep its stored side and corner settings.
        Func<double, long> toCm = value => (long)Math.Round(UnitBaseUtils.FtToMm(value) / 10.0);

        List<OpeningData> result = new();
        foreach (FacePlane plane in GroupFaces(faces.Planar, xAxisOf))
        {
            foreach (OpeningBounds bounds in FindOpenings(plane, inserts, isWall, ref skipped))
            {
                // The loops are projected into this opening's plane and boxed; openings that
                // overlap none of them are dropped.
                if (loops != null && !loops.Any(loop =>
                        bounds.Overlaps(BoundsOf(loop.Select(bounds.Plane.ToUv), bounds.Plane).Inflate(TenMm))))
                {
                    continue;
                }

                FacePlane facePlane = bounds.Plane;
                // Side order matters to settings and to the corner table in CreateRebar: 0 is the
                // bottom edge (min V), 1 the top (max V), 2 the left (min U) and 3 the right (max
                // U). Each side runs in +U or +V, and Outward points away from the opening into
                // the host.
                List<OpeningSide> sides = new()
                {
                    new OpeningSide
                    {
                        Start = new UV(bounds.MinU, bounds.MinV),
                        End = new UV(bounds.MaxU, bounds.MinV),
                        Outward = new UV(0.0, -1.0)
                    },
                    new OpeningSide
                    {
                        Start = new UV(bounds.MinU, bounds.MaxV),
                        End = new UV(bounds.MaxU, bounds.MaxV),
                        Outward = new UV(0.0, 1.0)
                    },
                    new OpeningSide
                    {
                        Start = new UV(bounds.MinU, bounds.MinV),
                        End = new UV(bounds.MinU, bounds.MaxV),
                        Outward = new UV(-1.0, 0.0),
                        IsSide = true
                    },
                    new OpeningSide
                    {
                        Start = new UV(bounds.MaxU, bounds.MinV),
                        End = new UV(bounds.MaxU, bounds.MaxV),
                        Outward = new UV(1.0, 0.0),
                        IsSide = true
                    }
                };
                foreach (OpeningSide side in sides)
                {
                    // A side has host material beyond it when a point 10 mm outside its midpoint
                    // lies inside the face loops. A side lying on the face edge gets false and
                    // receives no bars.
                    side.HasHost = facePlane.Contains(Offset(side.Mid, side.Outward, probe));
                }

                // The centre lies on the face plane (depth 0) in model coordinates. Combined with
                // the host id it forms the key; e.g. host 12345 centred at (1000, 2000, 0) mm
                // gives "12345|100|200|0".
                XYZ center = facePlane.ToXyz(new UV((bounds.MinU + bounds.MaxU) / 2, (bounds.MinV + bounds.MaxV) / 2), 0.0);
                result.Add(new OpeningData
                {
                    Plane = facePlane,
                    Bounds = bounds,
                    Sides = sides,
                    Key = string.Concat(host.Id, "|", toCm(center.X), "|", toCm(center.Y), "|",
                                 toCm(center.Z))
                });
            }
        }

        return result;
    }

    /// <summary>
    /// Builds display data for each opening of the host without changing the model: sizes in
    /// millimetres, the four HasHost flags in side order, and the face loops shifted so the
    /// opening's min-U, min-V corner is the origin, also in millimetres. It uses the same direction
    /// rule as CreateRebar, so both see the same planes and keys. It throws when the host has no
    /// matching face.
    /// </summary>
    public static List<OpeningInfo> GetOpeningInfos(Element host, IList<List<XYZ>> loops)
    {
        int skipped = 0;
        XYZ direction = GetMeshInfo(host).Direction ?? ((host is Wall) ? XYZ.BasisZ : null);
        return CollectOpenings(host, direction, loops, ref skipped)
            .Select(opening =>
            {
                OpeningBounds bounds = opening.Bounds;
                return new OpeningInfo
                {
                    Key = opening.Key,
                    HostId = host.Id.ToString(),
                    IsWall = host is Wall,
                    WidthMm = UnitBaseUtils.FtToMm(bounds.MaxU - bounds.MinU),
                    HeightMm = UnitBaseUtils.FtToMm(bounds.MaxV - bounds.MinV),
                    SideHasHost = opening.Sides.Select(side => side.HasHost).ToArray(),
                    HostLoops = opening.Plane.LoopsUv.Select(loop =>
                        loop.Select(point => new System.Windows.Point(
                                UnitBaseUtils.FtToMm(point.U - bounds.MinU),
                                UnitBaseUtils.FtToMm(point.V - bounds.MinV)))
                            .ToList()).ToList()
                };
            }).ToList();
    }

    /// <summary>
    /// Places all enabled bar kinds around each opening found in the host and returns user
    /// messages: missing mesh, no openings, non-rectangular skips, skipped U-bars, and bar kinds
    /// that do not fit the thickness. Bars are still placed without area reinforcement, using zero
    /// layer depths. Index 0 of covers, legs and depths is the face CollectOpenings picked, and
    /// index 1 is the opposite face.
    /// </summary>
    public static List<string> CreateRebar(
        MeshRebarBuilder barCreator,
        OpeningRebarSettings settings,
        Element host,
        IList<List<XYZ>> loops)
    {
        MeshInfo mesh = GetMeshInfo(host);
        OpeningRebarFormModel texts = LanguageModel.Instance.ToolForm.OpeningRebarForm;
        List<string> result = new();
        int nonRectangular = 0;
        int skipped = 0;
        HashSet<string> collidingBars = new();
        Wall wall = host as Wall;
        bool isWall = wall != null;
        double hostThickness = isWall ? wall.Width : RebarHostUtils.GetThickness(host);
        // Clear cover at the picked face (exterior for walls, top for floors) and at the opposite
        // face, in that order.
        double[] hostCover =
        [
            isWall
                ? RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_EXTERIOR)
                : RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_TOP),
            isWall
                ? RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_INTERIOR)
                : RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_BOTTOM)
        ];
        // Cover kept at the opening's cut surfaces and at the host edges: it insets U-bars and
        // main bars from the opening, and ClipBar trims bar ends by it at face boundaries.
        double outsideCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_OTHER);
        if (!mesh.HasMesh)
        {
            result.Add(texts.NoMeshFound);
        }

        double extraCover = UnitBaseUtils.MmToFt(settings.ExtraCoverMm);
        // Depth from each face to the first free layer inside existing mesh; e.g. 30 mm cover + 22
        // mm of mesh bars + 5 mm extra gives 57 mm. Main and diagonal bars are stacked inward from
        // here.
        double[] legs =
        [
            hostCover[0] + mesh.LayerDepth[0] + extraCover,
            hostCover[1] + mesh.LayerDepth[1] + extraCover
        ];
        XYZ dir = mesh.Direction ?? (isWall ? XYZ.BasisZ : null);
        double uBarDiameter = UnitBaseUtils.MmToFt(settings.UBarDiameterMm);
        double diagonalDiameter = UnitBaseUtils.MmToFt(settings.DiagonalDiameterMm);
        // U-bars span from cover to cover; e.g. a 200 mm wall with 30 mm covers and a 12 mm bar
        // leaves 128 mm, which fits. Mesh depth plays no part because the U-bar sits at the
        // covers.
        bool ubarsFit = hostThickness - hostCover[0] - hostCover[1] - uBarDiameter > OneMm;
        // Converts a depth measured from face 0 or face 1 into a depth below face 0, which is what
        // FacePlane.ToXyz takes.
        Func<int, double, double> fromFace = (side, depth) =>
            side == 0 ? depth : hostThickness - depth;

        double minSize = UnitBaseUtils.MmToFt(settings.MinSizeMm);
        double uBarSpacing = UnitBaseUtils.MmToFt(settings.UBarSpacingMm);
        double uBarLeg = UnitBaseUtils.MmToFt(settings.UBarLegMm);
        double mainSpacing = UnitBaseUtils.MmToFt(settings.MainSpacingMm);
        double extension = UnitBaseUtils.MmToFt(settings.MainExtensionMm);
        double diagonalSpacing = UnitBaseUtils.MmToFt(settings.DiagonalSpacingMm);
        double halfLen = UnitBaseUtils.MmToFt(settings.DiagonalLengthMm) / 2.0;
        List<OpeningData> list = CollectOpenings(host, dir, loops, ref nonRectangular);
        foreach (OpeningData item in list)
        {
            OpeningBounds opening = item.Bounds;
            // An opening is skipped only when both its width and height are under the minimum, so
            // a long narrow slot still gets bars.
            if (opening.MaxU - opening.MinU < minSize &&
                opening.MaxV - opening.MinV < minSize)
                continue;

            FacePlane hostPlane = item.Plane;
            List<OpeningSide> edges = item.Sides;
            // Enabled depends on the opening key, the side index and the host kind, and it must be
            // set before the lambdas below read it.
            for (int n = 0; n < edges.Count; n++)
                edges[n].Enabled = settings.SideEnabled(item.Key, n, isWall);

            // An edge counts as vertical when its direction is within 45 degrees of the mesh
            // direction (|cos| above 0.7071). Without a mesh direction, the bottom and top edges
            // (0 and 1) count as vertical. Vertical edges take the layer nearest each face, and
            // the others lie inside them.
            Func<OpeningSide, bool> isVertical = e =>
                dir != null
                    ? Math.Abs(hostPlane.ToVector(e.Along).DotProduct(dir)) > 0.7071
                    : !e.IsSide;

            // A main-bar edge is placed only when main bars are on, the side is enabled, and there
            // is host material beyond it.
            Func<int, bool> edgeActive = i =>
                settings.MainActive && edges[i].Enabled && edges[i].HasHost;

            Func<int, double> barSize = i =>
                UnitBaseUtils.MmToFt(settings.SideDiameterMm(item.Key, i));

            // Each layer is as thick as the largest active bar in it, or 0 if it has none. Because
            // edgeActive requires main bars, both sizes are 0 when main bars are off, and the
            // diagonals then sit directly at the legs.
            double verticalSize = Enumerable.Range(0, 4)
                .Where(i => edgeActive(i) && isVertical(edges[i]))
                .Select(barSize)
                .DefaultIfEmpty(0.0)
                .Max();
            double horizontalSize = Enumerable.Range(0, 4)
                .Where(i => edgeActive(i) && !isVertical(edges[i]))
                .Select(barSize)
                .DefaultIfEmpty(0.0)
                .Max();
            // Each face holds a vertical and a horizontal main layer; e.g. with 57 mm legs and 12
            // mm bars in both layers, a 200 mm host needs 57 + 57 + 2 × 24 = 162 mm and fits.
            bool mainFits = legs[0] + legs[1] + 2.0 * (verticalSize + horizontalSize) <= hostThickness + OneMm;
            // Diagonals go inside both main layers at each face, with their centreline half a bar
            // further in.
            double[] diagonalDepth =
            [
                legs[0] + verticalSize + horizontalSize + diagonalDiameter / 2.0,
                legs[1] + verticalSize + horizontalSize + diagonalDiameter / 2.0
            ];
            // Both diagonal layers, one per face, are checked together against the thickness.
            bool diagonalFits = diagonalDepth[0] + diagonalDepth[1] + diagonalDiameter <= hostThickness + OneMm;

            if (settings.UBarsActive)
            {
                // A kind that does not fit is reported once in the messages, and its bars are left
                // out on all openings while the other kinds continue.
                if (!ubarsFit)
                {
                    collidingBars.Add(texts.UBars);
                }

                foreach (OpeningSide edge in edges.Where(e => ubarsFit && e.Enabled && e.HasHost))
                {
                    // U-bars start one cover plus half a bar from the opening cut and from the
                    // side's start, and stop the same distance short of its end; e.g. a 1000 mm
                    // side with 25 mm cover and 12 mm bars gives a 31 mm inset and a 938 mm run.
                    double inset = outsideCover + uBarDiameter / 2.0;
                    double barLength = edge.Length - 2.0 * inset;
                    UV start = Offset(Offset(edge.Start, edge.Outward, inset), edge.Along, inset);
                    UV end = Offset(start, edge.Along, Math.Max(0.0, barLength));
                    // The leg reaches outward into the host, so it is limited by the nearer
                    // distance from the run's two ends to the face boundary, less cover and half a
                    // bar. A leg under two diameters, or a negative run, counts as skipped.
                    double room = Math.Min(
                        DistanceToBoundary(hostPlane, start, edge.Outward),
                        DistanceToBoundary(hostPlane, end, edge.Outward));
                    double leg = Math.Min(uBarLeg, room - outsideCover - uBarDiameter / 2.0);
                    if (barLength < 0.0 || leg < 2.0 * uBarDiameter)
                    {
                        skipped++;
                        continue;
                    }

                    // The set starts half a bar inside the far face's cover. CreateUBars receives
                    // the centreline height between the covers, the run direction, the outward leg
                    // direction and the face normal.
                    XYZ origin = hostPlane.ToXyz(
                        start,
                        hostThickness - hostCover[1] - uBarDiameter / 2.0);
                    // A false return from CreateUBars also counts toward the U-bar skip message.
                    if (!barCreator.CreateUBars(
                            host,
                            origin,
                            hostPlane.ToVector(edge.Along),
                            hostPlane.ToVector(edge.Outward),
                            hostPlane.Normal,
                            hostThickness - hostCover[0] - hostCover[1] - uBarDiameter,
                            barLength,
                            settings.UBarDiameterMm,
                            uBarSpacing,
                            leg,
                            PreviewBarKind.OpeningUBar))
                    {
                        skipped++;
                    }
                }
            }

            if (settings.MainActive)
            {
                // The fit message is raised only when some edge would actually receive main bars.
                if (!mainFits && Enumerable.Range(0, 4).Any(edgeActive))
                {
                    collidingBars.Add(texts.MainBars);
                }

                for (int n = 0; n < edges.Count; n++)
                {
                    if (!mainFits || !edgeActive(n)) continue;

                    OpeningSide edge = edges[n];
                    double barDiameter = barSize(n);
                    // Main bars sit outside the U-bars. The first bar centre lies one cover, plus
                    // the U-bar diameter when U-bars are on, plus half a main bar from the opening
                    // cut. Later bars step outward by the main spacing.
                    double firstOffset = outsideCover + (settings.UBarsActive ? uBarDiameter : 0.0) + barDiameter / 2.0;

                    // Each bar is centred on the side's midpoint and reaches half the side length
                    // plus the extension each way, then is clipped to the face material. Bars that
                    // are clipped away stay as null, so CreateBarSets keeps their slots.
                    List<(UV, UV)?> bars = Enumerable
                        .Range(0, settings.SideCount(item.Key, n))
                        .Select(i => ClipBar(
                            hostPlane,
                            Offset(edge.Mid, edge.Outward, firstOffset + i * mainSpacing),
                            edge.Along,
                            edge.Length / 2.0 + extension,
                            outsideCover,
                            barDiameter))
                        .ToList();

                    // The same bars are placed once near each face, at the depth of their layer:
                    // vertical edges right at the leg, the others one vertical layer further in.
                    for (int side = 0; side < 2; side++)
                    {
                        double depth = fromFace(side, legs[side] + (isVertical(edge) ? 0.0 : verticalSize) + barDiameter / 2.0);
                        CreateBarSets(
                            barCreator,
                            host,
                            hostPlane,
                            bars,
                            depth,
                            Scale(edge.Outward, mainSpacing),
                            settings.SideDiameterMm(item.Key, n),
                            PreviewBarKind.OpeningMainBar);
                    }
                }
            }

            if (settings.DiagonalActive)
            {
                if (!diagonalFits)
                {
                    collidingBars.Add(texts.DiagonalBars);
                }

                // Diagonals follow the same first-offset rule as main bars, using the diagonal
                // diameter.
                double firstOffset = outsideCover + (settings.UBarsActive ? uBarDiameter : 0.0) + diagonalDiameter / 2.0;
                (OpeningSide, OpeningSide)[] corners =
                [
                    (edges[0], edges[2]),
                    (edges[0], edges[3]),
                    (edges[1], edges[3]),
                    (edges[1], edges[2])
                ];
                // Corners pair a bottom or top side with a left or right side, in the order
                // bottom-left, bottom-right, top-right, top-left; this is the index CornerEnabled
                // receives. A corner gets bars only when both of its sides have host material
                // beyond them.
                for (int corner = 0; corner < corners.Length; corner++)
                {
                    (OpeningSide first, OpeningSide second) = corners[corner];
                    if (!diagonalFits || !first.HasHost || !second.HasHost ||
                        !settings.CornerEnabled(item.Key, corner))
                    {
                        continue;
                    }

                    // second is a left or right side and first is a bottom or top side, so their
                    // start points give the opening's corner.
                    UV cornerPoint = new UV(second.Start.U, first.Start.V);
                    // Outward bisects the corner, e.g. (-1, -1)/√2 at bottom-left. along turns it
                    // a quarter turn clockwise to (-0.707, 0.707), so the bars cross the corner at
                    // 45 degrees and step away from it.
                    UV outward = Normalize(new UV(first.Outward.U + second.Outward.U, first.Outward.V + second.Outward.V));
                    UV along = new UV(outward.V, -outward.U);
                    List<(UV, UV)?> bars = Enumerable
                        .Range(0, settings.DiagonalCount)
                        .Select(i => ClipBar(
                            hostPlane,
                            Offset(cornerPoint, outward, firstOffset + i * diagonalSpacing),
                            along,
                            halfLen,
                            outsideCover,
                            diagonalDiameter))
                        .ToList();

                    // The diagonals at each face use the depths already checked by diagonalFits.
                    for (int side = 0; side < 2; side++)
                    {
                        CreateBarSets(
                            barCreator,
                            host,
                            hostPlane,
                            bars,
                            fromFace(side, diagonalDepth[side]),
                            Scale(outward, diagonalSpacing),
                            settings.DiagonalDiameterMm,
                            PreviewBarKind.OpeningDiagonal);
                    }
                }
            }
        }

        // No-opening is reported only when nothing was found at all, not when holes were skipped
        // as non-rectangular.
        if (list.Count == 0 && nonRectangular == 0)
        {
            result.Add(texts.NoOpeningFound);
        }

        if (nonRectangular > 0)
        {
            result.Add(string.Format(texts.NonRectangularSkipped, nonRectangular));
        }

        if (skipped > 0)
        {
            result.Add(string.Format(texts.UBarsSkipped, skipped));
        }

        if (collidingBars.Any())
        {
            result.Add(string.Format(
                texts.BarsDoNotFit,
                string.Join(", ", collidingBars)));
        }

        return result;
    }

    /// <summary>
    /// Summarises area reinforcement in the host: whether any exists, the direction of the first
    /// one, and per face the deepest mesh. Mesh depth is the sum of both active bar directions'
    /// diameters plus the additional cover offset, e.g. 12 + 10 + 0 = 22 mm. Without rebar host
    /// data the defaults stay: no mesh, no direction and zero depths.
    /// </summary>
    private static MeshInfo GetMeshInfo(Element host)
    {
        MeshInfo info = new MeshInfo();
        RebarHostData rebarHostData = RebarHostData.GetRebarHostData(host);
        if (rebarHostData == null)
        {
            return info;
        }

        foreach (AreaReinforcement item in rebarHostData.GetAreaReinforcementsInHost())
        {
            info.HasMesh = true;
            info.Direction ??= item.Direction;

            double top = GetLayerDiameter(item, BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_1, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_1) +
                         GetLayerDiameter(item, BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_2, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_2);
            double bottom = GetLayerDiameter(item, BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_1, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_1) +
                            GetLayerDiameter(item, BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_2, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_2);
            // Top layers go to index 0 and bottom layers to index 1, matching the cover order used
            // in CreateRebar.
            info.LayerDepth[0] = Math.Max(
                info.LayerDepth[0],
                top + item.AdditionalTopCoverOffset);
            info.LayerDepth[1] = Math.Max(
                info.LayerDepth[1],
                bottom + item.AdditionalBottomCoverOffset);
        }

        return info;
    }

    /// <summary>
    /// Diameter of one area reinforcement layer, or 0 when the layer is inactive, its parameter is
    /// missing, or its bar type cannot be found.
    /// </summary>
    private static double GetLayerDiameter(
        AreaReinforcement reinforcement,
        BuiltInParameter activeParameter,
        BuiltInParameter barTypeParameter)
    {
        if (reinforcement.get_Parameter(activeParameter)?.AsInteger() != 1)
        {
            return 0.0;
        }

        ElementId barTypeId = reinforcement.get_Parameter(barTypeParameter)?.AsElementId() ?? ElementId.InvalidElementId;
        if (reinforcement.Document.GetElement(barTypeId) is not RebarBarType barType)
        {
            return 0.0;
        }

        return RebarTypeUtils.GetNominalDiameter(barType);
    }

    /// <summary>
    /// Trims a bar on the line through origin along direction to the stretch of face material
    /// around origin. The bar stays cover plus half a bar from the boundary and extends at most
    /// halfLength each way.
    /// </summary>
    private static (UV, UV)? ClipBar(
        FacePlane plane,
        UV origin,
        UV direction,
        double halfLength,
        double cover,
        double diameter)
    {
        (double, double)? span = IntersectSpan(plane, origin, direction);
        // Null when origin lies outside the material, and also below when the remaining bar is
        // shorter than four diameters.
        if (!span.HasValue)
        {
            return null;
        }

        // E.g. halfLength 600 mm, material from -400 to 900, 25 mm cover and a 12 mm bar give from
        // = -369 and to = 600, a 969 mm bar.
        double from = Math.Max(-halfLength, span.Value.Item1 + cover + diameter / 2.0);
        double to = Math.Min(halfLength, span.Value.Item2 - cover - diameter / 2.0);
        if (to - from < 4.0 * diameter)
        {
            return null;
        }

        return (Offset(origin, direction, from), Offset(origin, direction, to));
    }

    /// <summary>
    /// Turns a list of clipped bars into as few bar sets as possible. A run of consecutive bars
    /// whose ends match the first bar's ends shifted by count steps, within 1 mm, becomes one set
    /// with that count. A null entry or a bar clipped differently ends the run, so a bar shortened
    /// by a face edge starts a new set.
    /// </summary>
    private static void CreateBarSets(
        MeshRebarBuilder barCreator,
        Element host,
        FacePlane plane,
        List<(UV, UV)?> bars,
        double depth,
        UV step,
        int diameter,
        PreviewBarKind kind)
    {
        int index = 0;
        while (index < bars.Count)
        {
            if (!bars[index].HasValue)
            {
                index++;
                continue;
            }

            (UV start, UV end) = bars[index].Value;
            int count = 1;
            while (index + count < bars.Count &&
                   bars[index + count].HasValue &&
                   Distance(bars[index + count].Value.Item1, Offset(start, step, count)) < OneMm &&
                   Distance(bars[index + count].Value.Item2, Offset(end, step, count)) < OneMm)
            {
                count++;
            }

            // Start, end and step are taken into model space at the given depth below face 0.
            barCreator.CreateBarSet(
                host,
                plane.ToXyz(start, depth),
                plane.ToXyz(end, depth),
                plane.ToVector(step),
                count,
                diameter,
                kind);
            index += count;
        }
    }

    /// <summary>
    /// Collects elements that cut the host: its inserts from FindInserts (rectangular openings,
    /// embedded walls and shared embedded inserts, without shadows) and, for floors, shaft openings
    /// whose bounding box meets the floor's. known.Add drops shafts already listed, so no element
    /// appears twice.
    /// </summary>
    private static List<Element> GetInserts(Element host)
    {
        Document document = host.Document;
        List<Element> list = (from id in ((HostObject)host)
                .FindInserts(true, false, true, true)
            select document.GetElement(id) into element
            where element != null
            select element).ToList();
        BoundingBoxXYZ boundingBoxXYZ = (host is Floor) ? host.get_BoundingBox(null) : null;
        if (boundingBoxXYZ != null)
        {
            HashSet<ElementId> known = new HashSet<ElementId>(list.Select(element => element.Id));
            list.AddRange(new
                    FilteredElementCollector(document)
                    .OfCategory(BuiltInCategory.OST_ShaftOpening)
                    .WhereElementIsNotElementType()
                    .WherePasses(
                        new BoundingBoxIntersectsFilter(
                            new Outline(
                                boundingBoxXYZ.Min,
                                boundingBoxXYZ.Max)))
                .Where(element => known.Add(element.Id)));
        }

        return list;
    }

    /// <summary>
    /// Merges faces lying in one plane into a single FacePlane: they need the same normal (dot
    /// above 0.9999) and origins within 1 mm along that normal. Each plane keeps its faces' edge
    /// loops as model-space polygons, with a flag for loops made only of lines. Faces whose x axis
    /// cannot be built are dropped.
    /// </summary>
    private static List<FacePlane> GroupFaces(
        IEnumerable<PlanarFace> faces,
        Func<XYZ, XYZ> xAxisOf)
    {
        List<FacePlane> ultimateSolution = [];

        using var planarFace = faces.GetEnumerator();
        while (planarFace.MoveNext())
        {
            PlanarFace current = planarFace.Current;
            XYZ faceNormal = current.FaceNormal.Normalize();
            FacePlane plane = ultimateSolution.FirstOrDefault(existing =>
                existing.Normal.DotProduct(faceNormal) > 0.9999 &&
                Math.Abs((current.Origin - existing.Origin).DotProduct(existing.Normal)) < OneMm);

            if (plane == null)
            {
                XYZ xyz = xAxisOf.Invoke(faceNormal);
                if (xyz is null || xyz.GetLength() < 1E-06)
                {
                    continue;
                }

                plane = new FacePlane
                {
                    Origin = current.Origin,
                    Normal = faceNormal,
                    XAxis = xyz.Normalize()
                };
                ultimateSolution.Add(plane);
            }

            // Each curve's last tessellation point is the next curve's first, so it is dropped to
            // avoid duplicate polygon vertices.
            foreach (CurveLoop item in current.GetEdgesAsCurveLoops())
            {
                plane.Loops.Add(item.SelectMany(curve =>
                {
                    IList<XYZ> points = curve.Tessellate();
                    return points.Take(points.Count - 1);
                }).ToList());
                plane.LoopIsPolygon.Add(item.All(curve => curve is Line));
            }
        }

        // The y axis and UV loops are derived here, after all faces have added their loops,
        // because SetXAxis rebuilds LoopsUv from Loops.
        foreach (FacePlane item2 in ultimateSolution)
        {
            item2.SetXAxis(item2.XAxis);
        }

        return ultimateSolution;
    }

    /// <summary>
    /// Returns the rectangular openings in one face plane from two sources. Face loops nested
    /// inside an odd number of other loops are holes; rectangular ones become openings and the rest
    /// add to skipped. Inserts then add cuts not already found as holes, such as cuts that open
    /// onto the face edge and so belong to the outer loop. For floors (keepAxes false), each hole
    /// or insert gets its own axes.
    /// </summary>
    private static List<OpeningBounds> FindOpenings(
        FacePlane plane,
        List<Element> inserts,
        bool keepAxes,
        ref int skipped)
    {
        List<OpeningBounds> openings = new();
        List<OpeningBounds> irregularHoles = new();
        for (int i = 0; i < plane.LoopsUv.Count; i++)
        {
            // Nesting is tested with the loop's first vertex. An even count means an outer
            // boundary or an island inside a hole, which is not an opening.
            if (Enumerable.Range(0, plane.LoopsUv.Count).Count(other =>
                        other != i &&
                        MeshRebarBuilder.Contains(plane.LoopsUv[other], plane.LoopsUv[i][0])) %
                    2 == 0)
                continue;

            // The loop's longest edge becomes the x axis, so a rectangle turned in plan is
            // measured along its own sides.
            FacePlane loopPlane = keepAxes ? plane : plane.WithXAxis(LongestEdge(plane.Loops[i]));
            List<UV> boundaryUV = loopPlane.LoopsUv[i];
            OpeningBounds item = BoundsOf(boundaryUV, loopPlane);
            double width = item.MaxU - item.MinU;
            // A loop made only of lines counts as rectangular when its area is within 1 mm times
            // its longer side of its box area; e.g. a 1000 × 500 mm hole allows 1000 mm² of
            // difference.
            double height = item.MaxV - item.MinV;
            (plane.LoopIsPolygon[i] && Math.Abs(Math.Abs(MeshRebarBuilder.SignedArea(boundaryUV)) - width * height) <
             OneMm * Math.Max(width, height) ? openings : irregularHoles).Add(item);
        }

        // Irregular holes are counted but kept in irregularHoles, so inserts lying on them are not
        // added again below.
        skipped += irregularHoles.Count;
        foreach (Element insert in inserts)
        {
            List<XYZ> points = GetInsertPoints(insert);
            if (points.Count < 2) continue;

            FacePlane insertPlane = keepAxes ? plane : plane.WithXAxis(GetInsertDirection(insert));
            OpeningBounds bounds = BoundsOf(points.Select(insertPlane.ToUv), insertPlane);
            // An insert whose grown box touches a hole already found is left to that hole.
            OpeningBounds inflated = bounds.Inflate(TenMm);
            if (openings.Concat(irregularHoles).Any(x => inflated.Overlaps(x)))
            {
                continue;
            }

            // Only face edges lying wholly inside the insert's box grown by 10 mm are used to find
            // where the insert really cuts the face.
            Func<UV, bool> isInside =
                point => point.U >= inflated.MinU && point.U <= inflated.MaxU &&
                         point.V >= inflated.MinV && point.V <= inflated.MaxV;

            List<(UV, UV)> segments = insertPlane.LoopsUv.SelectMany(loop =>
                    loop.Select((point, k) =>
                        (point, loop[(k + 1) % loop.Count])))
                .Where(x => isInside(x.Item1) && isInside(x.Item2)).ToList();

            // Any of those edges slanting by more than 1 mm in both U and V marks the cut as
            // non-rectangular.
            if (segments.Any(y => Math.Abs(y.Item1.U - y.Item2.U) > OneMm && Math.Abs(y.Item1.V - y.Item2.V) > OneMm))
            {
                skipped++;
                continue;
            }

            // Edges at constant U give the left and right cut lines, and edges at constant V give
            // the bottom and top lines. The outermost line on each side of the insert's centre
            // becomes the bound, and a side with no line keeps the insert's own box value.
            var uLines = segments
                .Where(y => Math.Abs(y.Item1.U - y.Item2.U) <= OneMm &&
                            Math.Abs(y.Item1.V - y.Item2.V) > OneMm)
                .Select(y => y.Item1.U)
                .ToList();
            var vLines = segments
                .Where(y => Math.Abs(y.Item1.V - y.Item2.V) <= OneMm &&
                            Math.Abs(y.Item1.U - y.Item2.U) > OneMm)
                .Select(y => y.Item1.V)
                .ToList();
            var midU = (bounds.MinU + bounds.MaxU) / 2.0;
            var midV = (bounds.MinV + bounds.MaxV) / 2.0;

            var candidate = new OpeningBounds
            {
                Plane = insertPlane,
                MinU = uLines.Where(u => u < midU).DefaultIfEmpty(bounds.MinU).Min(),
                MaxU = uLines.Where(u => u > midU).DefaultIfEmpty(bounds.MaxU).Max(),
                MinV = vLines.Where(v => v < midV).DefaultIfEmpty(bounds.MinV).Min(),
                MaxV = vLines.Where(v => v > midV).DefaultIfEmpty(bounds.MaxV).Max()
            };

            // The candidate is rejected when it is thinner than 1 mm, when its centre is host
            // material (the insert does not cut through this face), or when it overlaps an opening
            // already kept.
            if (candidate.MaxU - candidate.MinU < OneMm || candidate.MaxV - candidate.MinV < OneMm ||
                insertPlane.Contains(new UV((candidate.MinU + candidate.MaxU) / 2, (candidate.MinV + candidate.MaxV) / 2))
                || openings.Any(q => candidate.Overlaps(q)))
            {
                continue;
            }

            openings.Add(candidate);
        }

        return openings;
    }

    /// <summary>
    /// Gives the axis for an insert's plane: the longest straight edge of a non-rectangular
    /// opening, or a family instance's hand orientation. For anything else it returns null, which
    /// keeps the face axes.
    /// </summary>
    private static XYZ GetInsertDirection(Element insert)
    {
        if (insert is Opening opening && !opening.IsRectBoundary)
        {
            return opening.BoundaryCurves.Cast<Curve>().OfType<Line>()
                .OrderByDescending(line => line.Length).FirstOrDefault()?.Direction;
        }

        return (insert as FamilyInstance)?.HandOrientation;
    }

    /// <summary>
    /// Vector of the longest edge of a closed polygon, including the edge from the last point back
    /// to the first. It is null for an empty list or one with no edge of positive length.
    /// </summary>
    private static XYZ LongestEdge(List<XYZ> points)
    {
        XYZ result = null;
        double longest = 0.0;
        for (int i = 0; i < points.Count; i++)
        {
            XYZ xyz = points[(i + 1) % points.Count] - points[i];
            if (xyz.GetLength() > longest)
            {
                longest = xyz.GetLength();
                result = xyz;
            }
        }

        return result;
    }

    /// <summary>
    /// Axis-aligned box of the points in the plane's UV frame; the points must not be empty.
    /// </summary>
    private static OpeningBounds BoundsOf(IEnumerable<UV> points, FacePlane plane)
    {
        List<UV> list = points.ToList();
        return new OpeningBounds
        {
            Plane = plane,
            MinU = list.Min(point => point.U),
            MaxU = list.Max(point => point.U),
            MinV = list.Min(point => point.V),
            MaxV = list.Max(point => point.V)
        };
    }

    /// <summary>
    /// Casts the line origin + t·direction across all face loops and returns the t interval of
    /// material containing origin, or null when origin is outside. An odd number of crossings
    /// behind origin means it is inside, and the nearest hits behind and ahead bound the interval.
    /// With a unit direction t is a distance; e.g. a strip from U 0 to 2000 mm, probed from U 500
    /// along +U, gives (-500, 1500).
    /// </summary>
    private static (double, double)? IntersectSpan(FacePlane plane, UV origin, UV direction)
    {
        List<double> hits = new();
        foreach (List<UV> item in plane.LoopsUv)
        {
            for (int i = 0; i < item.Count; i++)
            {
                UV start = item[i];
                UV segment = Subtract(item[(i + 1) % item.Count], start);
                // Edges parallel to the line give no single crossing and are skipped.
                double denominator = Cross(direction, segment);
                if (Math.Abs(denominator) < 1E-12)
                {
                    continue;
                }

                UV offset = Subtract(start, origin);
                // along is the position on the edge (0 at start, 1 at end), and the hit's t comes
                // from the same 2D cross-product solution. The half-open range keeps a shared
                // vertex from counting for both of its edges.
                double along = Cross(offset, direction) / denominator;
                if (along is >= 0 and < 1)
                {
                    hits.Add(Cross(offset, segment) / denominator);
                }
            }
        }

        hits.Sort();
        int behind = hits.Count(hit => hit < 0.0);
        // An even count behind means origin is outside; a count behind equal to all hits means
        // there is no exit ahead.
        if (behind % 2 == 0 || behind >= hits.Count)
        {
            return null;
        }

        return (hits[behind - 1], hits[behind]);
    }

    /// <summary>
    /// Distance from origin along a unit direction to where material ends, or 0 when origin is not
    /// in material.
    /// </summary>
    private static double DistanceToBoundary(FacePlane plane, UV origin, UV direction)
    {
        var value = IntersectSpan(plane, origin, direction);
        if (!value.HasValue)
        {
            return 0;
        }
        return value.Value.Item2;
    }

    private static UV Offset(UV a, UV b, double c)
    {
        return new UV(a.U + b.U * c, a.V + b.V * c);
    }

    private static UV Subtract(UV a, UV b)
    {
        return new UV(a.U - b.U, a.V - b.V);
    }

    private static UV Scale(UV a, double b)
    {
        return new UV(a.U * b, a.V * b);
    }

    private static UV Lerp(UV a, UV b, double c)
    {
        return new UV(a.U + (b.U - a.U) * c, a.V + (b.V - a.V) * c);
    }

    private static double Cross(UV a, UV b)
    {
        return a.U * b.V - a.V * b.U;
    }

    private static double Distance(UV a, UV b)
    {
        return Math.Sqrt((a.U - b.U) * (a.U - b.U) + (a.V - b.V) * (a.V - b.V));
    }

    private static UV Normalize(UV a)
    {
        double length = Math.Sqrt(a.U * a.U + a.V * a.V);
        return new UV(a.U / length, a.V / length);
    }

    /// <summary>
    /// A 2D frame on a face plane that holds its edge loops both in model space and in UV. After
    /// Loops changes, SetXAxis must be called to refresh YAxis and LoopsUv.
    /// </summary>
    private class FacePlane
    {
        public XYZ Origin;
        public XYZ XAxis;
        public XYZ YAxis;
        public XYZ Normal;
        public List<List<XYZ>> Loops = new();
        public List<List<UV>> LoopsUv = new();
        public List<bool> LoopIsPolygon = new();

        public UV ToUv(XYZ a)
        {
            return new UV((a - Origin).DotProduct(XAxis), (a - Origin).DotProduct(YAxis));
        }

        /// <summary>
        /// b is a depth below the face: positive values go against the normal, which points into
        /// the host when the face normal points outward.
        /// </summary>
        public XYZ ToXyz(UV a, double b)
        {
            return Origin + XAxis * a.U + YAxis * a.V - Normal * b;
        }

        public XYZ ToVector(UV a)
        {
            return XAxis * a.U + YAxis * a.V;
        }

        /// <summary>
        /// Even-odd test over all loops, so points inside a hole or outside the outer boundary give
        /// false.
        /// </summary>
        public bool Contains(UV a)
        {
            return LoopsUv.Count(loop => MeshRebarBuilder.Contains(loop, a)) % 2 == 1;
        }

        public void SetXAxis(XYZ a)
        {
            XAxis = a.Normalize();
            YAxis = Normal.CrossProduct(XAxis).Normalize();
            LoopsUv = Loops.Select(ToUvLoop).ToList();
        }

        /// <summary>
        /// Returns a copy whose x axis is the given direction projected on the plane, or this plane
        /// itself when there is no projection or it matches the current axis. The copy shares Loops
        /// and LoopIsPolygon with the source and gets its own UV loops.
        /// </summary>
        public FacePlane WithXAxis(XYZ a)
        {
            XYZ xyz = a is null
                ? null
                : MeshRebarBuilder.ProjectOnPlane(a, Normal);
            if (xyz is null || xyz.IsAlmostEqualTo(XAxis))
            {
                return this;
            }

            FacePlane plane = new FacePlane
            {
                Origin = Origin,
                Normal = Normal,
                Loops = Loops,
                LoopIsPolygon = LoopIsPolygon
            };
            plane.SetXAxis(xyz);
            return plane;
        }

        private List<UV> ToUvLoop(List<XYZ> a)
        {
            return a.Select(ToUv).ToList();
        }
    }

    /// <summary>
    /// Axis-aligned rectangle in the UV frame of Plane; bounds from different planes are compared
    /// only through Overlaps.
    /// </summary>
    private class OpeningBounds
    {
        public FacePlane Plane;
        public double MinU;
        public double MaxU;
        public double MinV;
        public double MaxV;

        public IEnumerable<XYZ> Corners =>
            new UV[]
                {
                    new(MinU, MinV),
                    new(MaxU, MinV),
                    new(MaxU, MaxV),
                    new(MinU, MaxV)
                }
                .Select(CornerPoint);

        public OpeningBounds Inflate(double a)
        {
            return new OpeningBounds
            {
                Plane = Plane,
                MinU = MinU - a,
                MaxU = MaxU + a,
                MinV = MinV - a,
                MaxV = MaxV + a
            };
        }

        /// <summary>
        /// Strict inequalities mean boxes that only touch do not overlap. Bounds on another plane
        /// object are reprojected by their four model-space corners and boxed again, so a rotated
        /// box is compared by its enclosing box.
        /// </summary>
        public bool Overlaps(OpeningBounds a)
        {
            var b = a.Plane == Plane
                ? a
                : OpeningRebarGeometry.BoundsOf(a.Corners.Select(Plane.ToUv), Plane);

            return MinU < b.MaxU && b.MinU < MaxU && MinV < b.MaxV &&
                   b.MinV < MaxV;
        }

        private XYZ CornerPoint(UV a)
        {
            return Plane.ToXyz(a, 0.0);
        }
    }

    /// <summary>
    /// One edge of an opening rectangle. Outward is a unit UV vector pointing away from the
    /// opening; Enabled comes from settings and HasHost from the probe in CollectOpenings.
    /// </summary>
    private class OpeningSide
    {
        public UV Start;
        public UV End;
        public UV Outward;
        public bool IsSide;
        public bool Enabled;
        public bool HasHost;

        public double Length => OpeningRebarGeometry.Distance(Start, End);

        public UV Along => OpeningRebarGeometry.Normalize(OpeningRebarGeometry.Subtract(End, Start));

        public UV Mid => OpeningRebarGeometry.Lerp(Start, End, 0.5);
    }

    /// <summary>
    /// LayerDepth index 0 is the top or exterior face and index 1 the bottom or interior face.
    /// </summary>
    private class MeshInfo
    {
        public XYZ Direction;
        public bool HasMesh;
        public double[] LayerDepth = new double[2];
    }

    /// <summary>
    /// Key joins the host id and the centre in centimetres, and it is used to look up per-opening
    /// side and corner settings.
    /// </summary>
    private class OpeningData
    {
        public FacePlane Plane;
        public OpeningBounds Bounds;
        public List<OpeningSide> Sides;
        public string Key;
    }
}
