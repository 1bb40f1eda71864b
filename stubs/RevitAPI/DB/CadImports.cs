// Stand-in for Revit's API (imported CAD drawings, their layers, polylines and face edges): an import
// instance is an element whose geometry is given; layers are graphics styles; the edges of a planar face
// are worked out from its plane and UV box.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class ImportInstance : Element
    {
        public ImportInstance(Document document) : base(document) { }
    }

    public partial class GraphicsStyle : Element
    {
        public GraphicsStyle(Document document) : base(document) { }
    }

    public partial class PolyLine : GeometryObject
    {
        private readonly List<XYZ> coordinates;

        private PolyLine(IEnumerable<XYZ> coordinates) { this.coordinates = coordinates.ToList(); }

        public static PolyLine Create(IList<XYZ> coordinates) => new PolyLine(coordinates);

        public IList<XYZ> GetCoordinates() => coordinates.ToList();
    }

    public partial class EdgeArrayArray : IEnumerable<EdgeArray>
    {
        private readonly List<EdgeArray> items;
        internal EdgeArrayArray(IEnumerable<EdgeArray> loops) { items = loops.ToList(); }
        public int Size => items.Count;
        public IEnumerator<EdgeArray> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public abstract partial class Curve
    {
        /// <summary>Lines meet as Line.Intersect works out; the stand-in finds no meeting with other curves.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (this is Line line) return line.Intersect(curve, out resultArray);
            resultArray = null;
            return SetComparisonResult.Disjoint;
        }
    }

    public abstract partial class Face
    {
        public EdgeArrayArray EdgeLoops => new EdgeArrayArray(GetEdgeLoops());

        internal virtual IEnumerable<EdgeArray> GetEdgeLoops() => Enumerable.Empty<EdgeArray>();
    }

    public partial class PlanarFace
    {
        /// <summary>The one loop round the face's UV box.</summary>
        internal override IEnumerable<EdgeArray> GetEdgeLoops()
        {
            BoundingBoxUV b = GetBoundingBox();
            XYZ[] corners =
            {
                Origin + XVector * b.Min.U + YVector * b.Min.V, Origin + XVector * b.Max.U + YVector * b.Min.V,
                Origin + XVector * b.Max.U + YVector * b.Max.V, Origin + XVector * b.Min.U + YVector * b.Max.V
            };
            yield return new EdgeArray(corners.Select((p, i) => new Edge(Line.CreateBound(p, corners[(i + 1) % 4]))));
        }
    }
}
