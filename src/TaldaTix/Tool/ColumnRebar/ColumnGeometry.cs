/*
 * Reads a structural column's largest solid, measures its extent along the column axis, and takes
 * one cross-section to classify it as a rectangle, circle or polygon. Read works out the axis,
 * projects the tessellated edge points onto it to get the bottom and top, and gets section loops
 * from SectionLoops, which cuts at mid-height and moves the result down to the bottom. The shape
 * tests then run in order, and the first one that succeeds fills X, Y, B, H, Base and Shape. Area
 * and OffsetIntoConcrete work in the X/Y frame, so they rely on a geometry returned by Read.
 * IsConcreteAt separately checks other rebar hosts at a point using a short vertical probe line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;

namespace TaldaTix.Tools.ColumnRebar
{
    public class ColumnGeometry
    {
        /// <summary>
        /// Stored in feet, the internal length unit of the Revit API.
        /// </summary>
        public static readonly double ProbeDistance = UnitBaseUtils.MmToFt(50);

        /// <summary>
        /// Shared tolerance for near-zero volumes, face alignment and degenerate projections.
        /// </summary>
        private const double Eps = 1e-6;

        /// <summary>
        /// Unit vector; for curve-located columns it is flipped so its Z is not negative, so
        /// offsets along it grow upward.
        /// </summary>
        public Autodesk.Revit.DB.XYZ Axis { get; private set; }

        /// <summary>
        /// Section reference point on the bottom plane: the mean of the corner points for
        /// rectangles, the centre for circles, the mean of the outer-loop vertices for polygons.
        /// </summary>
        public Autodesk.Revit.DB.XYZ Base { get; private set; }

        /// <summary>
        /// Distance between the lowest and highest projected edge points along Axis.
        /// </summary>
        public double Length { get; private set; }

        public ColumnShape Shape { get; private set; }

        /// <summary>
        /// In-section direction chosen to follow the family hand orientation where possible.
        /// </summary>
        public Autodesk.Revit.DB.XYZ X { get; private set; }

        /// <summary>
        /// Always Axis × X, so X, Y and Axis form a right-handed frame.
        /// </summary>
        public Autodesk.Revit.DB.XYZ Y { get; private set; }

        /// <summary>
        /// Extent along X; H is the extent along Y.
        /// </summary>
        public double B { get; private set; }

        public double H { get; private set; }

        /// <summary>
        /// Only set for circles.
        /// </summary>
        public double Radius { get; private set; }

        /// <summary>
        /// Only set for polygons, sorted by absolute area, largest first, so index 0 is the outer
        /// boundary and any others are holes.
        /// </summary>
        public List<CurveLoop> Loops { get; private set; }

        public Autodesk.Revit.DB.XYZ Top => Base + Axis * Length;

        public static ColumnGeometry Read(FamilyInstance column, TaldaTix.Helper.RevitUtils.RebarLog log = null)
        {
            if (!RebarHostData.IsValidHost(column))
                throw new InvalidOperationException(LanguageModel.Instance.ToolForm.ColumnRebarForm.NotRebarHost);

            // Fine detail gives the most accurate edges and faces for the section.
            List<Solid> solidList = GeometryBaseUtils.GetSolid(column.Document, column, ViewDetailLevel.Fine, null, null);
            // The volume factor converts cubic feet to cubic metres for the log.
            log?.Write($"{solidList.Count}; {string.Join(LanguageModel.Instance.CommonLog.Separator, solidList.Select(it => $"{it.Volume * 0.0283168:0.######}; {it.Faces.Size}"))}");
            // Near-zero-volume solids are skipped; only the largest remaining solid is analysed.
            Solid largest = solidList
                .Where(it => it.Volume > Eps)
                .OrderByDescending(it => it.Volume)
                .FirstOrDefault();
            if (largest == null)
                throw new InvalidOperationException(LanguageModel.Instance.ToolForm.ColumnRebarForm.NoGeometry);

            double zMin, zMax;
            XYZ origin, axis;

            // For a slanted column the axis runs between the curve ends, negated if needed so the
            // bottom comes first.
            if (column.Location is LocationCurve loc)
            {
                origin = loc.Curve.GetEndPoint(0);
                axis = (loc.Curve.GetEndPoint(1) - origin).Normalize();
                if (axis.Z < 0)
                    axis = axis.Negate();
            }
            else
            {
                // Vertical columns use the location point and world Z.
                origin = ((LocationPoint)column.Location).Point;
                axis = XYZ.BasisZ;
            }

            // Example: origin at the level, bottom offset −0.5 ft, top at 10 ft gives zMin −0.5,
            // zMax 10 and Length 10.5.
            List<double> zList = Points(largest).Select(p => (p - origin).DotProduct(axis)).ToList();
            zMin = zList.Min();
            zMax = zList.Max();
            log?.Write($"{LanguageModel.Instance.TaskLog.ColumnHostDirectionInfo}: {RebarLog.Vector(axis)}; {LanguageModel.Instance.TaskLog.ColumnHostPoint}: {RebarLog.Point(origin)}; Zmin: {RebarLog.Mm(zMin)}; Zmax: {RebarLog.Mm(zMax)}");

            // The cut plane is at mid-height, not at zMin, where it would coincide with the
            // solid's bottom face; the loops come back already moved to zMin.
            IList<CurveLoop> loops = SectionLoops(largest, origin + axis * zMin, origin + axis * ((zMin + zMax) / 2), axis, log);
            log?.Loops($"{LanguageModel.Instance.TaskLog.ClipBottomLoop}: ", loops);

            // Axis must be set before the shape tests, which use it for cross products and
            // TrySetAnchor.
            ColumnGeometry geo = new ColumnGeometry
            {
                Axis = axis,
                Length = zMax - zMin
            };

            // These unbraced ifs nest, so each later test runs only after the earlier one fails,
            // and the throw happens only when all three fail. Rectangle and circle need exactly
            // one loop, while polygon accepts holes.
            if (loops.Count != 1 || !geo.TrySetRectangle(loops[0], column.HandOrientation))
            if (loops.Count != 1 || !geo.TrySetCircle(loops[0], column.HandOrientation))
            if (!geo.TrySetPolygon(loops, column.HandOrientation))
            {
                log?.Write(LanguageModel.Instance.TaskLog.GeometryShapeFailed);
                throw new InvalidOperationException(LanguageModel.Instance.ToolForm.ColumnRebarForm.UnsupportedShape);
            }

            log?.Write(LanguageModel.Instance.TaskLog.GeometryShapeDetected + geo.Describe());
            return geo;
        }

        public string Describe()
        {
            string core = $"{Shape}; {RebarLog.Mm(B)} x {RebarLog.Mm(H)}";
            string extra = Shape == ColumnShape.Circle
                ? $"; {LanguageModel.Instance.TaskLog.Radius}={RebarLog.Mm(Radius)}"
                : Shape == ColumnShape.Polygon
                    ? $"; {LanguageModel.Instance.ToolForm.ColumnRebarForm.VerticesCount}={Loops.Count}; {string.Join(",", Loops.Select(l => l.Count()))}"
                    : "";
            string box = $"; {LanguageModel.Instance.TaskLog.Length}: {RebarLog.Mm(Length)}; {LanguageModel.Instance.TaskLog.MinimumPoint}: {RebarLog.Point(Base)}; {LanguageModel.Instance.TaskLog.AlignmentDirection}: {RebarLog.Vector(Axis)}; X: {RebarLog.Vector(X)}; Y: {RebarLog.Vector(Y)}";
            return core + extra + box;
        }

        /// <summary>
        /// Returns loops lying in the plane through point, taken from the section at half. Tries a
        /// boolean half-space cut first, then falls back to ExtrusionAnalyzer.
        /// </summary>
        private static IList<CurveLoop> SectionLoops(Solid solid, XYZ point, XYZ half, XYZ normal, TaldaTix.Helper.RevitUtils.RebarLog log)
        {
            try
            {
                Solid cut = BooleanOperationsUtils.CutWithHalfSpace(
                    solid, Plane.CreateByNormalAndOrigin(normal, half));
                // The cap face is the planar face whose normal is parallel to the axis and that
                // lies in the cut plane.
                PlanarFace pf = cut?.Faces.OfType<PlanarFace>().FirstOrDefault(f =>
                    Math.Abs(Math.Abs(f.FaceNormal.DotProduct(normal)) - 1) < Eps &&
                    Math.Abs((f.Origin - half).DotProduct(normal)) < Eps);
                if (pf != null)
                {
                    // Moves the mid-height loops down to the bottom plane.
                    Transform t = Transform.CreateTranslation(point - half);
                    log?.Write(LanguageModel.Instance.TaskLog.BooleanCut);
                    return pf.GetEdgesAsCurveLoops().Select(l => CurveLoop.CreateViaTransform(l, t)).ToList();
                }
                log?.Write(LanguageModel.Instance.TaskLog.BooleanCutNoFace);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                log?.Write($"{LanguageModel.Instance.TaskLog.CutFailed}{e.Message}{LanguageModel.Instance.TaskLog.ExtrusionFallback}");
            }

            var boolFailed = LanguageModel.Instance.ToolForm.ColumnRebarForm;
            Face facade;
            try
            {
                // Only the fallback throws; its failure, or a null or empty result below, ends as
                // UnsupportedShape.
                facade = ExtrusionAnalyzer.Create(solid, Plane.CreateByNormalAndOrigin(normal, point), normal).GetExtrusionBase();
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                log?.Write($"{LanguageModel.Instance.TaskLog.AlsoFailed}{e.GetType().Name}{LanguageModel.Instance.TaskLog.PointerIn}{e.Message}");
                throw new InvalidOperationException(boolFailed.UnsupportedShape);
            }
            var ret = facade?.GetEdgesAsCurveLoops();
            if (ret == null || ret.Count == 0)
            {
                log?.Write(LanguageModel.Instance.TaskLog.ExtrusionReturnedNull + (facade == null ? LanguageModel.Instance.TaskLog.Failed : LanguageModel.Instance.TaskLog.EmptyLayer));
                throw new InvalidOperationException(boolFailed.UnsupportedShape);
            }
            return ret;
        }

        /// <summary>
        /// Tessellation adds intermediate points on curved edges, so the projected extent also
        /// covers arcs.
        /// </summary>
        private static IEnumerable<XYZ> Points(Solid solid)
        {
            foreach (Edge e in solid.Edges)
                foreach (XYZ v in e.Tessellate())
                    yield return v;
        }

        /// <summary>
        /// Accepts four lines where each pair of neighbours is perpendicular, within 1e-4 on the
        /// dot product of their unit directions.
        /// </summary>
        private bool TrySetRectangle(CurveLoop loop, Autodesk.Revit.DB.XYZ hand)
        {
            List<Curve> curves = loop.ToList();
            if (curves.Count != 4 || curves.Any(c => !(c is Line)))
                return false;

            List<Autodesk.Revit.DB.XYZ> dirs = curves.Select(c => ((Line)c).Direction).ToList();
            for (int i = 0; i < 4; i++)
                if (Math.Abs(dirs[i].DotProduct(dirs[(i + 1) % 4])) > 1e-4)
                    return false;

            Autodesk.Revit.DB.XYZ d0 = dirs[0];
            Autodesk.Revit.DB.XYZ d1 = Axis.CrossProduct(d0);
            XYZ handProj = TrySetAnchor(hand);
            // Picks, from both edge directions and their opposites, the one closest to the
            // projected hand. With no hand projection every score is 0, and the stable sort keeps
            // d0.
            Autodesk.Revit.DB.XYZ x = new[] { d0, d0.Negate(), d1, d1.Negate() }
                .OrderByDescending(v => handProj != null ? v.DotProduct(handProj) : 0)
                .First();
            X = x;
            Y = Axis.CrossProduct(x);
            // Example: curves[0] is 400 mm along the chosen X and curves[1] is 600 mm, so B = 400
            // and H = 600.
            bool longAlongD0 = Math.Abs(d0.DotProduct(x)) > 0.5;
            B = longAlongD0 ? curves[0].Length : curves[1].Length;
            H = longAlongD0 ? curves[1].Length : curves[0].Length;
            Base = curves.Select(c => c.GetEndPoint(0)).Aggregate(Autodesk.Revit.DB.XYZ.Zero, (a, b) => a + b) / 4;
            Shape = ColumnShape.Rectangle;
            return true;
        }

        /// <summary>
        /// Accepts one or more arcs sharing centre and radius (1e-4 ft) whose lengths add up to a
        /// full circumference (1e-3 ft), which rejects partial arcs.
        /// </summary>
        private bool TrySetCircle(CurveLoop loop, Autodesk.Revit.DB.XYZ hand)
        {
            List<Curve> curves = loop.ToList();
            if (curves.Count == 0 || curves.Any(it => !(it is Arc)))
                return false;

            Arc a = (Arc)curves[0];
            if (curves.Cast<Arc>().Any(other => other.Center.DistanceTo(a.Center) > 1e-4 || Math.Abs(other.Radius - a.Radius) > 1e-4))
                return false;
            if (Math.Abs(curves.Sum(it => it.Length) - 2 * Math.PI * a.Radius) > 1e-3)
                return false;

            // If the hand is parallel to the axis, world X and then world Y are tried; one of them
            // always has a component across the axis.
            Autodesk.Revit.DB.XYZ x = TrySetAnchor(hand) ?? TrySetAnchor(Autodesk.Revit.DB.XYZ.BasisX) ?? TrySetAnchor(Autodesk.Revit.DB.XYZ.BasisY);
            X = x;
            Y = Axis.CrossProduct(x);
            Radius = a.Radius;
            B = H = 2 * Radius;
            Base = a.Center;
            Shape = ColumnShape.Circle;
            return true;
        }

        /// <summary>
        /// Any arc in any loop rejects the shape, which makes Read throw.
        /// </summary>
        private bool TrySetPolygon(IList<CurveLoop> loops, Autodesk.Revit.DB.XYZ hand)
        {
            if (loops.Any(it => it.Any(c => !(c is Line))))
                return false;

            Autodesk.Revit.DB.XYZ UnitX = TrySetAnchor(hand) ?? ((Line)loops[0].First()).Direction;
            Autodesk.Revit.DB.XYZ unitY = Axis.CrossProduct(UnitX);

            // X and Y are set before sorting because Area projects onto them.
            this.X = UnitX;
            this.Y = unitY;
            this.Loops = loops.OrderByDescending(it => Math.Abs(Area(it))).ToList();

            List<Autodesk.Revit.DB.XYZ> outer = this.Loops[0].Select(it => it.GetEndPoint(0)).ToList();
            this.Base = outer.Aggregate(Autodesk.Revit.DB.XYZ.Zero, (a, b) => a + b) / outer.Count;
            // B and H are the bounding extents of the outer loop in the X/Y frame.
            this.B = outer.Max(v => v.DotProduct(UnitX)) - outer.Min(v => v.DotProduct(UnitX));
            this.H = outer.Max(v => v.DotProduct(unitY)) - outer.Min(v => v.DotProduct(unitY));
            this.Shape = ColumnShape.Polygon;
            return true;
        }

        /// <summary>
        /// Shoelace formula over the loop's start points in the X/Y frame; the sign follows loop
        /// direction. Example: (0,0),(1,0),(1,1),(0,1) sums to 2 and gives 1.
        /// </summary>
        public double Area(CurveLoop loop)
        {
            List<Autodesk.Revit.DB.XYZ> pts = loop.Select(it => it.GetEndPoint(0)).ToList();
            double sum = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                Autodesk.Revit.DB.XYZ p0 = pts[i], p1 = pts[(i + 1) % pts.Count];
                sum += p0.DotProduct(X) * p1.DotProduct(Y) - p1.DotProduct(X) * p0.DotProduct(Y);
            }
            return sum / 2;
        }

        /// <summary>
        /// The sign CreateViaOffset needs depends on loop orientation, so both signs are tried. The
        /// one kept shrinks an outer loop or enlarges a hole, so it moves into the concrete. An
        /// offset too large for the section fails both ways and throws TooSmall.
        /// </summary>
        public CurveLoop OffsetIntoConcrete(CurveLoop loop, double distance, bool hole)
        {
            double source = Math.Abs(Area(loop));
            foreach (double sign in new[] { 1.0, -1.0 })
            {
                CurveLoop candidate;
                try
                {
                    candidate = CurveLoop.CreateViaOffset(loop, sign * distance, Axis);
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException)
                {
                    continue;
                }
                double area = Math.Abs(Area(candidate));
                if (hole ? area > source : area < source)
                    return candidate;
            }
            throw new InvalidOperationException(LanguageModel.Instance.ToolForm.ColumnRebarForm.TooSmall);
        }

        public static bool IsConcreteAt(Document doc, Autodesk.Revit.DB.XYZ point, Autodesk.Revit.DB.ElementId self, params Autodesk.Revit.DB.BuiltInCategory[] categories)
        {
            // Cheap filters first (category, bounding box containing the point, not self, valid
            // rebar host) before any solid tests.
            List<Element> hosts = new FilteredElementCollector(doc)
                .WherePasses(new ElementMulticategoryFilter(categories))
                .WhereElementIsNotElementType()
                .WherePasses(new BoundingBoxContainsPointFilter(point))
                .Where(it => it.Id != self && RebarHostData.IsValidHost(it))
                .ToList();

            // A 20 mm vertical probe centred on the point; any segment inside a host solid counts
            // as concrete.
            Line probe = Line.CreateBound(
                point - Autodesk.Revit.DB.XYZ.BasisZ * UnitBaseUtils.MmToFt(10),
                point + Autodesk.Revit.DB.XYZ.BasisZ * UnitBaseUtils.MmToFt(10));

            foreach (Element h in hosts)
                foreach (Solid s in GeometryBaseUtils.GetSolid(doc, h, ViewDetailLevel.Coarse, null, null))
                    if (s.IntersectWithCurve(probe, new SolidCurveIntersectionOptions { ResultType = SolidCurveIntersectionMode.CurveSegmentsInside }).SegmentCount > 0)
                        return true;

            return false;
        }

        /// <summary>
        /// Projects the vector onto the plane perpendicular to Axis. Example with Axis Z: (1,0,1)
        /// becomes (1,0,0); (0,0,1) or null returns null.
        /// </summary>
        private Autodesk.Revit.DB.XYZ TrySetAnchor(Autodesk.Revit.DB.XYZ hand)
        {
            if (hand == null) return null;
            Autodesk.Revit.DB.XYZ projected = hand - Axis * hand.DotProduct(Axis);
            return projected.GetLength() < Eps ? null : projected.Normalize();
        }
    }
}
