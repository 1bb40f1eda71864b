// Stand-in for Revit's API (materials, tessellated shapes; face edges and area stand in Extrusions.cs and
// Faces.cs). There is no kernel: a built shape is one solid (or open shell) whose planar faces are the faces
// given (a face with no area is dropped), whose volume is the one the closed triangle set encloses.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class Material : Element
    {
        public Material(Document document) : base(document) { }

        public Color Color { get; set; }

        public int Transparency { get; set; }

        public static ElementId Create(Document document, string name)
        {
            document.AssertModifiable();
            if (new FilteredElementCollector(document).OfClass(typeof(Material)).Any(m => m.Name == name))
                throw new Exceptions.ArgumentException("A material of that name already exists.");
            return new Material(document) { Name = name }.Id;
        }
    }

    public enum TessellatedShapeBuilderFallback { Abort, Mesh, Salvage }

    public enum TessellatedShapeBuilderTarget { AnyGeometry, Solid, Mesh }

    public partial class TessellatedFace
    {
        public TessellatedFace(IList<XYZ> outerLoopVertices, ElementId materialId)
        {
            Vertices = outerLoopVertices.ToList();
            MaterialId = materialId;
        }

        internal List<XYZ> Vertices { get; }

        public ElementId MaterialId { get; }
    }

    public partial class TessellatedShapeBuilder
    {
        private readonly List<TessellatedFace> faces = new List<TessellatedFace>();
        private TessellatedShapeBuilderResult result;

        public TessellatedShapeBuilderFallback Fallback { get; set; } = TessellatedShapeBuilderFallback.Mesh;

        public TessellatedShapeBuilderTarget Target { get; set; } = TessellatedShapeBuilderTarget.AnyGeometry;

        public void OpenConnectedFaceSet(bool isSolid) { }

        public void AddFace(TessellatedFace face) => faces.Add(face);

        public void CloseConnectedFaceSet() { }

        /// <summary>
        /// OpenConnectedFaceSet and CloseConnectedFaceSet are empty, and Fallback and Target are
        /// never read, so every added face joins one solid, whereas Revit builds per face set and
        /// may fall back to a mesh.
        /// </summary>
        public void Build()
        {
            double volume = Math.Abs(faces.Where(f => f.Vertices.Count == 3).Sum(f => f.Vertices[0].DotProduct(f.Vertices[1].CrossProduct(f.Vertices[2])) / 6));
            List<Face> planar = faces.Select(f => (f.Vertices, Normal: f.Vertices.Select((p, i) => p.CrossProduct(f.Vertices[(i + 1) % f.Vertices.Count])).Aggregate(XYZ.Zero, (a, b) => a + b)))
                .Where(f => f.Normal.GetLength() > 1e-9)
                .Select(f => (Face)new PlanarFace(new List<CurveLoop> { CurveLoop.Create(f.Vertices.Select((p, i) => (Curve)Line.CreateBound(p, f.Vertices[(i + 1) % f.Vertices.Count])).ToList()) }, f.Normal))
                .ToList();
            result = new TessellatedShapeBuilderResult(faces.Count == 0 ? new List<GeometryObject>() : new List<GeometryObject> { new Solid(planar, volume) });
        }

        public TessellatedShapeBuilderResult GetBuildResult() => result ?? throw new Exceptions.InvalidOperationException("The builder has not been built.");
    }

    public partial class TessellatedShapeBuilderResult
    {
        private readonly List<GeometryObject> objects;

        internal TessellatedShapeBuilderResult(List<GeometryObject> objects) { this.objects = objects; }

        public IList<GeometryObject> GetGeometricalObjects() => objects.ToList();
    }
}
