// Stand-in for Revit's API (extrusion solids and what the rebar tools ask of them). There is still no
// kernel: a solid made by CreateExtrusionGeometry remembers its profile, direction and depth, and the
// few questions asked of such a prism (its edges, a cut square to its axis, its extrusion base, the
// part of a curve inside it) are answered for real; any other solid gets the plainest answer.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public static partial class GeometryCreationUtilities
    {
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            // Nothing checks that the loops are closed, planar and non-crossing, which Revit's
            // method does check. The volume treats the largest loop as the outer one and subtracts
            // each other loop: for example, a 10×10 outer square with a 2×2 hole at depth 3 gives
            // (100 − 4) × 3 = 288.
            XYZ dir = extrusionDir.Normalize();
            List<CurveLoop> loops = profileLoops.Select(CurveLoop.CreateViaCopy).ToList();
            List<double> areas = loops.Select(l => Math.Abs(Solid.Area(l, dir))).OrderByDescending(a => a).ToList();
            double area = areas[0] - areas.Skip(1).Sum();
            List<CurveLoop> top = loops.Select(l => CurveLoop.CreateViaTransform(l, Transform.CreateTranslation(dir * extrusionDist))).ToList();
            Face[] faces = { new PlanarFace(loops, dir.Negate()), new PlanarFace(top, dir) };
            return new Solid(faces, area * extrusionDist) { Profile = loops, ExtrusionDirection = dir, ExtrusionDistance = extrusionDist };
        }
    }

    public partial class Solid
    {
        internal List<CurveLoop> Profile;
        internal XYZ ExtrusionDirection;
        internal double ExtrusionDistance;

        /// <summary>The edges of a prism: its profile at both ends and a side edge at each profile vertex.</summary>
        public EdgeArray Edges
        {
            get
            {
                // A solid that CreateExtrusionGeometry did not make reports no edges here, whereas
                // Revit lists its real edges.
                if (Profile == null) return new EdgeArray(Enumerable.Empty<Edge>());
                XYZ up = ExtrusionDirection * ExtrusionDistance;
                Transform t = Transform.CreateTranslation(up);
                IEnumerable<Curve> curves = Profile.SelectMany(l => l)
                    .SelectMany(c => new[] { c, c.CreateTransformed(t), Line.CreateBound(c.GetEndPoint(0), c.GetEndPoint(0) + up) });
                return new EdgeArray(curves.Select(c => new Edge(c)));
            }
        }

        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            if (Profile == null) return new SolidCurveIntersection(new List<Curve>());
            bool inside = options?.ResultType != SolidCurveIntersectionMode.CurveSegmentsOutside;
            // The curve is sampled at 400 interior parameters, and the ends of each run are
            // refined by bisection. An inside piece shorter than the sample spacing can therefore
            // be missed, unlike Revit's exact intersection; for a 400 ft line the spacing is about
            // 1 ft.
            const int samples = 400;
            List<Curve> segments = new List<Curve>();
            double T(int i) => Math.Min(1, Math.Max(0, (i + 0.5) / (samples + 1)));
            bool In(double t) => Contains(curve.Evaluate(t, true)) == inside;
            int runStart = -1;
            for (int i = 0; i <= samples + 1; i++)
            {
                bool inRun = i <= samples && In(T(i));
                if (inRun && runStart < 0) runStart = i;
                if (!inRun && runStart >= 0)
                {
                    double a = Boundary(In, runStart == 0 ? 0 : T(runStart - 1), T(runStart));
                    double b = Boundary(In, i > samples ? 1 : T(i), T(i - 1));
                    XYZ p0 = curve.Evaluate(a, true), p1 = curve.Evaluate(b, true);
                    if (p0.DistanceTo(p1) > 1e-6)
                        segments.Add(curve is Line ? Line.CreateBound(p0, p1) : Arc.Create(p0, p1, curve.Evaluate((a + b) / 2, true)));
                    runStart = -1;
                }
            }
            return new SolidCurveIntersection(segments);
        }

        /// <summary>Where the curve enters the run: between a parameter maybe outside it and one inside it.</summary>
        private static double Boundary(Func<double, bool> inRun, double outside, double within)
        {
            if (inRun(outside)) return outside;
            for (int k = 0; k < 50; k++)
            {
                double mid = (outside + within) / 2;
                if (inRun(mid)) within = mid; else outside = mid;
            }
            return within;
        }

        internal bool Contains(XYZ point)
        {
            XYZ origin = Profile[0].First().GetEndPoint(0);
            double h = (point - origin).DotProduct(ExtrusionDirection);
            if (h < -1e-9 || h > ExtrusionDistance + 1e-9) return false;
            XYZ p = point - ExtrusionDirection * h;
            XYZ x = (Profile[0].First().GetEndPoint(1) - origin).Normalize();
            XYZ y = ExtrusionDirection.CrossProduct(x);
            int crossings = 0;
            foreach (List<XYZ> ring in Profile.Select(Ring))
            {
                for (int i = 0; i < ring.Count; i++)
                {
                    XYZ a = ring[i] - origin, b = ring[(i + 1) % ring.Count] - origin, q = p - origin;
                    double ay = a.DotProduct(y), by = b.DotProduct(y), qy = q.DotProduct(y);
                    if ((ay > qy) == (by > qy)) continue;
                    double ax = a.DotProduct(x), bx = b.DotProduct(x);
                    if (q.DotProduct(x) < ax + (bx - ax) * (qy - ay) / (by - ay)) crossings++;
                }
            }
            return crossings % 2 == 1;
        }

        internal static List<XYZ> Ring(CurveLoop loop) => loop.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList();

        internal static double Area(CurveLoop loop, XYZ normal)
        {
            List<XYZ> ring = Ring(loop);
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < ring.Count; i++) sum = sum + ring[i].CrossProduct(ring[(i + 1) % ring.Count]);
            return sum.DotProduct(normal) / 2;
        }
    }

    public partial class Edge : GeometryObject
    {
        private readonly Curve curve;

        internal Edge(Curve curve) { this.curve = curve; }

        public Curve AsCurve() => curve;

        public double ApproximateLength => curve.Length;

        public IList<XYZ> Tessellate() => curve.Tessellate();
    }

    public partial class EdgeArray : IEnumerable<Edge>
    {
        private readonly List<Edge> items;
        internal EdgeArray(IEnumerable<Edge> edges) { items = edges.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public IEnumerator<Edge> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public enum SolidCurveIntersectionMode { CurveSegmentsInside, CurveSegmentsOutside }

    public partial class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; }
    }

    public partial class SolidCurveIntersection : IEnumerable<Curve>
    {
        private readonly List<Curve> segments;
        internal SolidCurveIntersection(List<Curve> segments) { this.segments = segments; }
        public int SegmentCount => segments.Count;
        public Curve GetCurveSegment(int index) => segments[index];
        public IEnumerator<Curve> GetEnumerator() => segments.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => segments.GetEnumerator();
    }

    public abstract partial class Face
    {
        /// <summary>The face's boundary loops; a face the stand-in knows only by its box answers with none.</summary>
        public virtual IList<CurveLoop> GetEdgesAsCurveLoops() => new List<CurveLoop>();
    }

    public partial class PlanarFace
    {
        private readonly List<CurveLoop> loops;

        /// <summary>Stand-in only: the planar face bounded by the loops, facing along the normal.</summary>
        public PlanarFace(IList<CurveLoop> loops, XYZ normal)
        {
            this.loops = loops.ToList();
            Origin = loops[0].First().GetEndPoint(0);
            XYZ n = normal.Normalize();
            XYZ x = (loops[0].First().GetEndPoint(1) - Origin);
            x = (x - n * x.DotProduct(n)).Normalize();
            XVector = x;
            YVector = n.CrossProduct(x);
            box = new BoundingBoxUV(0, 0, 0, 0);
        }

        public override IList<CurveLoop> GetEdgesAsCurveLoops()
        {
            if (loops != null) return loops.Select(CurveLoop.CreateViaCopy).ToList();
            BoundingBoxUV b = GetBoundingBox();
            XYZ P(double u, double v) => Origin + XVector * u + YVector * v;
            XYZ[] corners = { P(b.Min.U, b.Min.V), P(b.Max.U, b.Min.V), P(b.Max.U, b.Max.V), P(b.Min.U, b.Max.V) };
            return new List<CurveLoop> { CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList()) };
        }
    }

    public static partial class BooleanOperationsUtils
    {
        /// <summary>The part of a prism on the plane's positive side, for a plane square to its axis; null for any other cut (no kernel).</summary>
        public static Solid CutWithHalfSpace(Solid solid, Plane plane)
        {
            if (solid?.Profile == null || Math.Abs(Math.Abs(plane.Normal.DotProduct(solid.ExtrusionDirection)) - 1) > 1e-9) return null;
            XYZ dir = solid.ExtrusionDirection;
            double s = (plane.Origin - solid.Profile[0].First().GetEndPoint(0)).DotProduct(dir);
            bool keepUpper = plane.Normal.DotProduct(dir) > 0;
            double from = keepUpper ? Math.Max(0, s) : 0, to = keepUpper ? solid.ExtrusionDistance : Math.Min(solid.ExtrusionDistance, s);
            if (to - from < 1e-9) return null;
            Transform t = Transform.CreateTranslation(dir * from);
            return GeometryCreationUtilities.CreateExtrusionGeometry(solid.Profile.Select(l => CurveLoop.CreateViaTransform(l, t)).ToList(), dir, to - from);
        }
    }

    public partial class ExtrusionAnalyzer
    {
        private readonly Face extrusionBase;

        private ExtrusionAnalyzer(Face extrusionBase) { this.extrusionBase = extrusionBase; }

        /// <summary>Only a prism analysed along its own axis is understood; any other solid is refused, as Revit refuses a non-extrusion.</summary>
        public static ExtrusionAnalyzer Create(Solid solid, Plane plane, XYZ direction)
        {
            if (solid?.Profile == null || Math.Abs(Math.Abs(direction.Normalize().DotProduct(solid.ExtrusionDirection)) - 1) > 1e-9)
                throw new Exceptions.InvalidOperationException("The solid is not an extrusion along the direction.");
            Transform t = Transform.CreateTranslation(solid.ExtrusionDirection * (plane.Origin - solid.Profile[0].First().GetEndPoint(0)).DotProduct(solid.ExtrusionDirection));
            return new ExtrusionAnalyzer(new PlanarFace(solid.Profile.Select(l => CurveLoop.CreateViaTransform(l, t)).ToList(), plane.Normal));
        }

        public Face GetExtrusionBase() => extrusionBase;
    }

    public partial class CurveLoop
    {
        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform) => Create(loop.Select(c => c.CreateTransformed(transform)).ToList());

        /// <summary>A loop of lines moved sideways by the distance (positive towards tangent × normal), corners re-met.</summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            List<Curve> curves = original.ToList();
            if (curves.Any(c => c is not Line)) throw new Exceptions.InvalidOperationException("The stand-in offsets loops of lines only.");
            List<(XYZ P, XYZ D)> lines = curves.Select(c => { XYZ d = ((Line)c).Direction; return (c.GetEndPoint(0) + d.CrossProduct(normal).Normalize() * offsetDist, d); }).ToList();
            int n = lines.Count;
            List<XYZ> corners = new List<XYZ>();
            for (int i = 0; i < n; i++)
            {
                var (p0, d0) = lines[(i + n - 1) % n];
                var (p1, d1) = lines[i];
                XYZ c = d0.CrossProduct(d1);
                if (c.GetLength() < 1e-9) { corners.Add(p1); continue; }
                double t = (p1 - p0).CrossProduct(d1).DotProduct(c) / c.DotProduct(c);
                corners.Add(p0 + d0 * t);
            }
            return Create(Enumerable.Range(0, n).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % n])).ToList());
        }
    }

    public partial class ElementMulticategoryFilter : ElementFilter
    {
        private readonly ICollection<BuiltInCategory> categories;
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) { this.categories = categories; }
        public override bool PassesElement(Element element) => element.Category != null && categories.Contains(element.Category.BuiltInCategory);
    }

    public partial class BoundingBoxContainsPointFilter : ElementFilter
    {
        private readonly XYZ point;
        public BoundingBoxContainsPointFilter(XYZ point) { this.point = point; }
        public override bool PassesElement(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && point.X >= box.Min.X && point.X <= box.Max.X && point.Y >= box.Min.Y && point.Y <= box.Max.Y && point.Z >= box.Min.Z && point.Z <= box.Max.Z;
        }
    }
}
