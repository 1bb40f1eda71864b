// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB curves): lines, arcs and curve loops computed for real.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public abstract partial class GeometryObject
    {
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;
        public bool Visibility { get; set; } = true;
    }

    public abstract partial class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;

        public abstract double Length { get; }

        public double ApproximateLength => Length;

        public abstract XYZ GetEndPoint(int index);

        /// <summary>Point at a parameter; normalized 0..1 runs from the start to the end point.</summary>
        public abstract XYZ Evaluate(double parameter, bool normalized);

        public abstract Curve CreateTransformed(Transform transform);

        public abstract Curve CreateReversed();

        public abstract IList<XYZ> Tessellate();

        public Curve Clone() => CreateTransformed(Transform.Identity);

        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            const double h = 1e-6;
            double a = Math.Max(0, parameter - h), b = Math.Min(normalized ? 1 : Length, parameter + h);
            XYZ tangent = Evaluate(b, normalized).Subtract(Evaluate(a, normalized)).Divide((b - a) * (normalized ? Length : 1));
            Transform t = Transform.Identity;
            t.Origin = Evaluate(parameter, normalized);
            // Only BasisX is set, to a finite-difference tangent; BasisY and BasisZ stay the
            // identity axes, unlike Revit, where BasisY holds the second derivative.
            t.BasisX = tangent;
            return t;
        }

        /// <summary>The nearest point of the curve to <paramref name="point"/>, found on a fine sampling refined by bisection.</summary>
        public IntersectionResult Project(XYZ point)
        {
            const int samples = 64;
            double best = 0, bestDistance = double.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                double d = Evaluate(i / (double)samples, true).DistanceTo(point);
                if (d < bestDistance) { bestDistance = d; best = i / (double)samples; }
            }
            double step = 1.0 / samples;
            for (int k = 0; k < 40; k++)
            {
                step /= 2;
                foreach (double c in new[] { best - step, best + step })
                {
                    if (c < 0 || c > 1) continue;
                    double d = Evaluate(c, true).DistanceTo(point);
                    if (d < bestDistance) { bestDistance = d; best = c; }
                }
            }
            XYZ nearest = Evaluate(best, true);
            return new IntersectionResult { XYZPoint = nearest, Distance = bestDistance, Parameter = best * Length };
        }

        public double Distance(XYZ point) => Project(point).Distance;

        /// <summary>
        /// The base ignores both parameters, so an Arc only changes the flag and keeps its angles,
        /// whereas Revit trims the curve to the given range; MakeUnbound likewise leaves an arc's
        /// angles as they are.
        /// </summary>
        public virtual void MakeBound(double startParameter, double endParameter) => IsBound = true;

        public virtual void MakeUnbound() => IsBound = false;
    }

    public partial class IntersectionResult
    {
        public XYZ XYZPoint { get; set; }
        public UV UVPoint { get; set; }
        public double Distance { get; set; }
        public double Parameter { get; set; }
    }

    public partial class Line : Curve
    {
        private XYZ start, end;

        private Line(XYZ start, XYZ end, bool bound) { this.start = start; this.end = end; IsBound = bound; }

        public static Line CreateBound(XYZ start, XYZ end)
        {
            // Only lengths under 1e-9 are refused here; Revit refuses any curve shorter than the
            // application's ShortCurveTolerance, a far larger length.
            if (start.DistanceTo(end) < 1e-9) throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            return new Line(start, end, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, origin.Add(direction.Normalize()), false);

        public XYZ Origin => start;

        public XYZ Direction => end.Subtract(start).Normalize();

        public override double Length => IsBound ? start.DistanceTo(end) : double.PositiveInfinity;

        public override XYZ GetEndPoint(int index) => index == 0 ? start : end;

        public override XYZ Evaluate(double parameter, bool normalized)
            => normalized ? start.Add(end.Subtract(start).Multiply(parameter)) : start.Add(Direction.Multiply(parameter));

        public override Curve CreateTransformed(Transform t) => new Line(t.OfPoint(start), t.OfPoint(end), IsBound);

        public override Curve CreateReversed() => new Line(end, start, IsBound);

        public override IList<XYZ> Tessellate() => new List<XYZ> { start, end };

        public override void MakeBound(double startParameter, double endParameter)
        {
            XYZ origin = start, direction = Direction;
            start = origin.Add(direction.Multiply(startParameter));
            end = origin.Add(direction.Multiply(endParameter));
            IsBound = true;
        }

        /// <summary>Intersection with another line in its plane; the point, when there is one, is in <paramref name="results"/>.</summary>
        public SetComparisonResult Intersect(Curve other, out IntersectionResultArray results)
        {
            results = null;
            if (other is not Line line) return SetComparisonResult.Disjoint;
            XYZ d1 = end.Subtract(start), d2 = line.end.Subtract(line.start), r = line.start.Subtract(start);
            XYZ n = d1.CrossProduct(d2);
            if (n.GetLength() < 1e-12)
            {
                // Any two collinear lines give Equal, even bound ones whose stretches never meet,
                // and no result array; Revit tells lines that merely share a line apart from ones
                // that coincide.
                return r.CrossProduct(d1).GetLength() < 1e-9 ? SetComparisonResult.Equal : SetComparisonResult.Disjoint;
            }
            if (Math.Abs(r.DotProduct(n)) > 1e-9 * Math.Max(1, n.GetLength())) return SetComparisonResult.Disjoint;
            double nn = n.DotProduct(n);
            double s = r.CrossProduct(d2).DotProduct(n) / nn;
            double u = r.CrossProduct(d1).DotProduct(n) / nn;
            const double eps = 1e-9;
            if (IsBound && (s < -eps || s > 1 + eps)) return SetComparisonResult.Disjoint;
            if (line.IsBound && (u < -eps || u > 1 + eps)) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult { XYZPoint = start.Add(d1.Multiply(s)), Parameter = s * d1.GetLength() });
            return SetComparisonResult.Overlap;
        }

        public SetComparisonResult Intersect(Curve other) => Intersect(other, out _);
    }

    public partial class Arc : Curve
    {
        private Arc() { }

        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ Normal { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        private double startAngle, endAngle;

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            XYZ x = xAxis.Normalize(), y = yAxis.Normalize();
            return new Arc { Center = center, Radius = radius, XDirection = x, YDirection = y, Normal = x.CrossProduct(y).Normalize(), startAngle = startAngle, endAngle = endAngle };
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
            => Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        /// <summary>The arc from <paramref name="end0"/> to <paramref name="end1"/> through <paramref name="pointOnArc"/>.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0, b = pointOnArc, c = end1;
            XYZ ab = b.Subtract(a), ac = c.Subtract(a);
            XYZ n = ab.CrossProduct(ac);
            double nn = n.DotProduct(n);
            if (nn < 1e-18) throw new Exceptions.ArgumentsInconsistentException("The points are collinear.");
            XYZ center = a.Add(n.CrossProduct(ab).Multiply(ac.DotProduct(ac)).Add(ac.CrossProduct(n).Multiply(ab.DotProduct(ab))).Divide(2 * nn));
            XYZ normal = n.Normalize();
            XYZ x = a.Subtract(center).Normalize();
            XYZ y = normal.CrossProduct(x);
            double radius = a.DistanceTo(center);
            double Angle(XYZ p) { XYZ d = p.Subtract(center); double t = Math.Atan2(d.DotProduct(y), d.DotProduct(x)); return t < 0 ? t + 2 * Math.PI : t; }
            return new Arc { Center = center, Radius = radius, XDirection = x, YDirection = y, Normal = normal, startAngle = 0, endAngle = Angle(c) };
        }

        public override double Length => Radius * (endAngle - startAngle);

        public override XYZ GetEndPoint(int index) => PointAt(index == 0 ? startAngle : endAngle);

        private XYZ PointAt(double angle) => Center.Add(XDirection.Multiply(Radius * Math.Cos(angle))).Add(YDirection.Multiply(Radius * Math.Sin(angle)));

        public override XYZ Evaluate(double parameter, bool normalized)
            => PointAt(normalized ? startAngle + (endAngle - startAngle) * parameter : startAngle + parameter / Radius);

        public override Curve CreateTransformed(Transform t)
            => new Arc { Center = t.OfPoint(Center), Radius = Radius, XDirection = t.OfVector(XDirection), YDirection = t.OfVector(YDirection), Normal = t.OfVector(Normal), startAngle = startAngle, endAngle = endAngle };

        public override Curve CreateReversed()
            => new Arc { Center = Center, Radius = Radius, XDirection = XDirection, YDirection = YDirection.Negate(), Normal = Normal.Negate(), startAngle = 2 * Math.PI - endAngle, endAngle = 2 * Math.PI - startAngle };

        public override IList<XYZ> Tessellate()
        {
            // One point every π/18 (10 degrees), with at least two segments, not Revit's
            // tolerance-driven tessellation: a half circle gives 18 segments and 19 points, and a
            // 5-degree arc gives 2 segments and 3 points.
            int n = Math.Max(2, (int)Math.Ceiling((endAngle - startAngle) / (Math.PI / 18)));
            return Enumerable.Range(0, n + 1).Select(i => Evaluate(i / (double)n, true)).ToList();
        }
    }

    public enum SetComparisonResult { Disjoint, Overlap, Subset, Superset, Equal, LeftEmpty, RightEmpty, BothEmpty }

    public partial class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public IntersectionResult this[int index] => items[index];
        public void Append(IntersectionResult item) => items.Add(item);
        public IEnumerator<IntersectionResult> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            CurveLoop loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }

        /// <summary>
        /// The new loop holds the same Curve objects as the source, so MakeBound on one shows in
        /// the other; Revit copies the curves.
        /// </summary>
        public static CurveLoop CreateViaCopy(CurveLoop source) => Create(source.curves);

        public void Append(Curve curve)
        {
            if (curves.Count > 0 && !curves[^1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
                throw new Exceptions.ArgumentException("The curve is not contiguous with the loop.");
            curves.Add(curve);
        }

        public int NumberOfCurves() => curves.Count;

        public bool IsOpen() => curves.Count == 0 || !curves[^1].GetEndPoint(1).IsAlmostEqualTo(curves[0].GetEndPoint(0), 1e-6);

        public double GetExactLength() => curves.Sum(c => c.Length);

        /// <summary>Whether the loop runs counter-clockwise seen from the tip of <paramref name="normal"/> (signed area of its tessellation).</summary>
        public bool IsCounterclockwise(XYZ normal)
        {
            List<XYZ> points = curves.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < points.Count; i++) sum = sum.Add(points[i].CrossProduct(points[(i + 1) % points.Count]));
            return sum.DotProduct(normal) > 0;
        }

        public void Flip()
        {
            List<Curve> reversed = curves.Select(c => c.CreateReversed()).Reverse().ToList();
            curves.Clear();
            curves.AddRange(reversed);
        }

        public void Transform(Transform transform)
        {
            for (int i = 0; i < curves.Count; i++) curves[i] = curves[i].CreateTransformed(transform);
        }

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => curves.GetEnumerator();
    }
}
