// Stand-in for Revit's API (host objects and what they hold, as the floor, wall, opening and foundation
// rebar tools read them): walls and floors are host objects whose inserts are the elements hosted in them;
// an opening keeps its host and boundary; a wall its type, width and exterior side; a family instance its
// host and nested components. Walls.cs and Floors.cs bring their creation.
namespace Autodesk.Revit.DB
{
    public partial class HostObject : Element
    {
        public HostObject(Document document) : base(document) { }

        /// <summary>The elements hosted in this one (openings and hosted family instances).</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts)
            => Document.AllElements.Where(e => (e as FamilyInstance)?.Host == this || (e as Opening)?.Host == this).Select(e => e.Id).ToList();
    }

    public enum WallKind
    {
        Unknown = -1,
        Basic = 0,
        Curtain = 1,
        Stacked = 2
    }

    public partial class WallType
    {
        public WallKind Kind { get; set; } = WallKind.Basic;
    }

    public partial class Wall
    {
        public WallType WallType => Document?.GetElement(TypeId) as WallType;

        /// <summary>Stand-in only: the thickness Revit reads from the wall type's layers.</summary>
        public double Width { get; set; }

        /// <summary>The exterior side: left of the location curve (walls drawn clockwise face outward).</summary>
        public XYZ Orientation
        {
            get
            {
                Curve curve = (Location as LocationCurve)?.Curve;
                if (curve == null) return XYZ.BasisY;
                XYZ tangent = curve.ComputeDerivatives(0.5, true).BasisX;
                return XYZ.BasisZ.CrossProduct(new XYZ(tangent.X, tangent.Y, 0)).Normalize();
            }
        }
    }

    public partial class Opening
    {
        public bool IsRectBoundary { get; set; }

        /// <summary>The two corners of a rectangular boundary.</summary>
        public IList<XYZ> BoundaryRect { get; set; } = new List<XYZ>();
    }

    public partial class FamilyInstance
    {
        public Element Host { get; set; }

        /// <summary>The family instance this one is nested in.</summary>
        public Element SuperComponent { get; set; }

        public Transform GetTransform() => totalTransform;

        public ICollection<ElementId> GetSubComponentIds()
            => Document.AllElements.OfType<FamilyInstance>().Where(e => e.SuperComponent == this).Select(e => e.Id).ToList();
    }

    /// <summary>A helix around the z vector from the base point, turning from the start to the end angle.</summary>
    public partial class CylindricalHelix : Curve
    {
        private XYZ basePoint, xVector, zVector;
        private double radius, pitch, startAngle, endAngle;

        public static CylindricalHelix Create(XYZ basePoint, double radius, XYZ xVector, XYZ zVector, double pitch, double startAngle, double endAngle)
            => new CylindricalHelix { basePoint = basePoint, radius = radius, xVector = xVector.Normalize(), zVector = zVector.Normalize(), pitch = pitch, startAngle = startAngle, endAngle = endAngle };

        private XYZ At(double angle)
        {
            XYZ yVector = zVector.CrossProduct(xVector);
            return basePoint + xVector * (radius * Math.Cos(angle)) + yVector * (radius * Math.Sin(angle)) + zVector * (pitch * (angle - startAngle) / (2 * Math.PI));
        }

        public override double Length => Math.Abs(endAngle - startAngle) / (2 * Math.PI) * Math.Sqrt(Math.Pow(2 * Math.PI * radius, 2) + pitch * pitch);

        public override XYZ GetEndPoint(int index) => At(index == 0 ? startAngle : endAngle);

        public override XYZ Evaluate(double parameter, bool normalized) => At(startAngle + (endAngle - startAngle) * (normalized ? parameter : parameter / Length));

        public override Curve CreateTransformed(Transform transform)
            => Create(transform.OfPoint(basePoint), radius, transform.OfVector(xVector), transform.OfVector(zVector), pitch, startAngle, endAngle);

        public override Curve CreateReversed() => throw new NotSupportedException("A reversed helix is not used by the stand-in's callers.");

        public override IList<XYZ> Tessellate()
        {
            int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(endAngle - startAngle) / (Math.PI / 12)));
            return Enumerable.Range(0, n + 1).Select(i => Evaluate(i / (double)n, true)).ToList();
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarHostData
    {
        private Element host;

        public static RebarHostData GetRebarHostData(Element host) => IsValidHost(host) ? new RebarHostData { host = host } : null;

        public IList<AreaReinforcement> GetAreaReinforcementsInHost()
            => host.Document.AllElements.OfType<AreaReinforcement>().Where(a => a.HostId == host.Id).ToList();
    }

    public partial class AreaReinforcement
    {
        public XYZ Direction => MajorDirection;

        public double AdditionalTopCoverOffset { get; set; }

        public double AdditionalBottomCoverOffset { get; set; }
    }
}
