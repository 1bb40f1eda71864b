// Stand-in for Revit's API (levels, rooms and their boundaries): a room keeps the boundary loops it is
// given (outer loop first, counter-clockwise; inner loops clockwise); its area is the area they enclose.
namespace Autodesk.Revit.DB
{
    public partial class Level : Element
    {
        public Level(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Levels); }

        public double Elevation { get; set; }

        /// <summary>The elevation from the project base point; the stand-in puts the base point at zero.</summary>
        public double ProjectElevation => Elevation;
    }

    public partial class SpatialElementBoundaryOptions { }

    public partial class BoundarySegment
    {
        private readonly Curve curve;

        /// <summary>Stand-in only: a segment along the curve, bounded by the element (or by none).</summary>
        public BoundarySegment(Curve curve, ElementId elementId = null)
        {
            this.curve = curve;
            ElementId = elementId ?? ElementId.InvalidElementId;
        }

        public ElementId ElementId { get; }

        public Curve GetCurve() => curve;
    }

    public partial class SpatialElement : Element
    {
        public SpatialElement(Document document) : base(document) { }

        public string Number { get; set; } = string.Empty;

        public Level Level => Document?.GetElement(LevelId) as Level;

        /// <summary>Stand-in only: the boundary loops the room answers with.</summary>
        public List<List<BoundarySegment>> Boundary { get; } = new List<List<BoundarySegment>>();

        /// <summary>The signed areas of the loops summed: the outer loop counts, the inner ones (clockwise) are taken off.</summary>
        public double Area => Boundary.Sum(loop =>
        {
            List<XYZ> ring = loop.SelectMany(s => s.GetCurve().Tessellate().Take(s.GetCurve().Tessellate().Count - 1)).ToList();
            double sum = 0;
            for (int i = 0; i < ring.Count; i++) sum += ring[i].X * ring[(i + 1) % ring.Count].Y - ring[(i + 1) % ring.Count].X * ring[i].Y;
            return sum / 2;
        });

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
            => Boundary.Select(l => (IList<BoundarySegment>)l.ToList()).ToList();
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement
    {
        public Room(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Rooms); }
    }
}
