// Stand-in for Revit's API (what the rebar tools ask of a face: a point and the frame at a UV, whether
// a UV lies on it, its area; and the cylindrical face). Planar and cylindrical faces compute for real;
// a face the stand-in does not know answers with the plainest value.
namespace Autodesk.Revit.DB
{
    public abstract partial class Face
    {
        public virtual XYZ Evaluate(UV params0) => XYZ.Zero;

        public virtual bool IsInside(UV point)
        {
            BoundingBoxUV b = GetBoundingBox();
            // Any UV inside the box counts as inside here. Revit tests against the face's edge
            // loops, so a corner of the box outside a trimmed face is not inside there.
            return point.U >= b.Min.U - 1e-9 && point.U <= b.Max.U + 1e-9 && point.V >= b.Min.V - 1e-9 && point.V <= b.Max.V + 1e-9;
        }

        public virtual double Area
        {
            // The area here is the size of the UV box, while Revit gives the face's true area,
            // which is smaller for a face trimmed inside its box.
            get { BoundingBoxUV b = GetBoundingBox(); return (b.Max.U - b.Min.U) * (b.Max.V - b.Min.V); }
        }

        /// <summary>The point at the UV with the derivatives along U and V and the normal as the basis.</summary>
        public Transform ComputeDerivatives(UV point)
        {
            const double h = 1e-6;
            Transform t = Transform.Identity;
            t.Origin = Evaluate(point);
            t.BasisX = (Evaluate(new UV(point.U + h, point.V)) - Evaluate(new UV(point.U - h, point.V))) / (2 * h);
            t.BasisY = (Evaluate(new UV(point.U, point.V + h)) - Evaluate(new UV(point.U, point.V - h))) / (2 * h);
            t.BasisZ = ComputeNormal(point);
            return t;
        }
    }

    public partial class PlanarFace
    {
        public override XYZ Evaluate(UV params0) => Origin + XVector * params0.U + YVector * params0.V;

        public override bool IsInside(UV point)
        {
            if (loops == null) return base.IsInside(point);
            XYZ p = Evaluate(point);
            Solid prism = GeometryCreationUtilities.CreateExtrusionGeometry(loops, FaceNormal, 1e-6);
            return prism.Contains(p);
        }

        public override double Area => loops == null ? base.Area : Math.Abs(Solid.Area(loops.OrderByDescending(l => Math.Abs(Solid.Area(l, FaceNormal))).First(), FaceNormal))
            - loops.OrderByDescending(l => Math.Abs(Solid.Area(l, FaceNormal))).Skip(1).Sum(l => Math.Abs(Solid.Area(l, FaceNormal)));
    }

    /// <summary>Stand-in only: U is the angle round the axis from XDirection, V the height along the axis.</summary>
    public partial class CylindricalFace : Face
    {
        private readonly BoundingBoxUV box;

        public CylindricalFace(XYZ origin, XYZ axis, XYZ xDirection, double radius, BoundingBoxUV box, bool outward = true)
        {
            Origin = origin;
            Axis = axis.Normalize();
            XDirection = xDirection.Normalize();
            Radius = radius;
            this.box = box;
            OrientationMatchesSurfaceOrientation = outward;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }
        public XYZ XDirection { get; }
        public double Radius { get; }
        public bool OrientationMatchesSurfaceOrientation { get; }

        public XYZ get_Radius(int index) => index == 0 ? XDirection * Radius : Axis.CrossProduct(XDirection) * Radius;

        public override XYZ Evaluate(UV params0)
            => Origin + (XDirection * Math.Cos(params0.U) + Axis.CrossProduct(XDirection) * Math.Sin(params0.U)) * Radius + Axis * params0.V;

        public override XYZ ComputeNormal(UV point)
        {
            XYZ radial = XDirection * Math.Cos(point.U) + Axis.CrossProduct(XDirection) * Math.Sin(point.U);
            return OrientationMatchesSurfaceOrientation ? radial : radial.Negate();
        }

        public override BoundingBoxUV GetBoundingBox() => box;

        public override double Area => (box.Max.U - box.Min.U) * Radius * (box.Max.V - box.Min.V);

        internal override Face CreateTransformed(Transform t)
            => new CylindricalFace(t.OfPoint(Origin), t.OfVector(Axis), t.OfVector(XDirection), Radius, box, OrientationMatchesSurfaceOrientation);
    }
}
