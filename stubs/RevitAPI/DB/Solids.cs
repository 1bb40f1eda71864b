// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB solids and element geometry). There is no
// geometry kernel: a solid is the faces and volume it was given; planar faces and transforms compute
// for real, nothing is tessellated or intersected.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class Options
    {
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
    }

    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();

        /// <summary>
        /// Solids, curves and nested instances are moved. Any other object comes back
        /// untransformed, whereas Revit's instance geometry gives every object in model
        /// coordinates.
        /// </summary>
        internal GeometryElement CreateTransformed(Transform transform)
            => new GeometryElement(objects.Select(o => o switch
            {
                Solid s => SolidUtils.CreateTransformed(s, transform),
                Curve c => c.CreateTransformed(transform),
                GeometryInstance i => new GeometryInstance(i.SymbolGeometry, transform.Multiply(i.Transform)),
                _ => o
            }));
    }

    public partial class GeometryInstance : GeometryObject
    {
        /// <summary>Stand-in only: a family's geometry placed by a transform.</summary>
        public GeometryInstance(IEnumerable<GeometryObject> symbolGeometry, Transform transform)
        {
            SymbolGeometry = new GeometryElement(symbolGeometry);
            Transform = transform;
        }

        public GeometryElement SymbolGeometry { get; }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => SymbolGeometry;

        public GeometryElement GetInstanceGeometry() => SymbolGeometry.CreateTransformed(Transform);
    }

    public partial class Solid : GeometryObject
    {
        /// <summary>Stand-in only: a solid with the faces and volume given (there is no kernel to compute them).</summary>
        public Solid(IEnumerable<Face> faces, double volume)
        {
            Faces = new FaceArray(faces);
            Volume = volume;
        }

        public FaceArray Faces { get; }

        public double Volume { get; }
    }

    public partial class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> items;
        internal FaceArray(IEnumerable<Face> faces) { items = faces.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public Face get_Item(int index) => items[index];
        public IEnumerator<Face> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class BoundingBoxUV
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV) { Min = new UV(minU, minV); Max = new UV(maxU, maxV); }
        public UV Min { get; set; }
        public UV Max { get; set; }
    }

    public abstract partial class Face : GeometryObject
    {
        public abstract XYZ ComputeNormal(UV point);

        public abstract BoundingBoxUV GetBoundingBox();

        internal abstract Face CreateTransformed(Transform transform);
    }

    public partial class PlanarFace : Face
    {
        private readonly BoundingBoxUV box;

        /// <summary>Stand-in only: the face of a plane (origin, axes) over a UV box.</summary>
        public PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, BoundingBoxUV box)
        {
            Origin = origin;
            XVector = xVector.Normalize();
            YVector = yVector.Normalize();
            this.box = box;
        }

        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public XYZ FaceNormal => XVector.CrossProduct(YVector).Normalize();

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override BoundingBoxUV GetBoundingBox() => box;

        internal override Face CreateTransformed(Transform t) => new PlanarFace(t.OfPoint(Origin), t.OfVector(XVector), t.OfVector(YVector), box);
    }

    public static partial class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform)
            => new Solid(solid.Faces.Select(f => f.CreateTransformed(transform)), solid.Volume);
    }

    public partial class Element
    {
        /// <summary>Stand-in only: the geometry get_Geometry answers with (Revit computes it from the element).</summary>
        public List<GeometryObject> GeometryObjects { get; } = new List<GeometryObject>();

        /// <summary>
        /// The options are ignored, so the same list comes back at every detail level and with or
        /// without references, whereas Revit builds the geometry according to them.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => new GeometryElement(GeometryObjects);
    }
}
