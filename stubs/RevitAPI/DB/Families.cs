// Stand-in for Autodesk Revit's API (families, family documents and their meshes): a loaded family
// keeps its family document in memory; planar faces mesh for real.
using System.IO;

namespace Autodesk.Revit.DB
{
    public partial class Family : Element
    {
        public Family(Document document) : base(document) { }

        public Category FamilyCategory { get; set; }

        public bool IsEditable { get; set; } = true;

        /// <summary>Stand-in only: the family document that EditFamily hands out.</summary>
        internal Document FamilyDocument { get; set; }
    }

    public partial class FamilySymbol : ElementType
    {
        public FamilySymbol(Document document, Family family) : base(document)
        {
            Family = family;
            FamilyName = family.Name;
            Category = family.FamilyCategory;
        }

        public Family Family { get; }
    }

    public partial class FamilyInstance : Element
    {
        /// <summary>Stand-in only: an instance of a symbol placed by a transform.</summary>
        public FamilyInstance(Document document, FamilySymbol symbol, Transform transform) : base(document)
        {
            TypeId = symbol.Id;
            Category = symbol.Category;
            totalTransform = transform;
        }

        private readonly Transform totalTransform = Transform.Identity;

        public Transform GetTotalTransform() => totalTransform;
    }

    public partial class GenericForm : Element
    {
        public GenericForm(Document document) : base(document) { }

        public bool IsSolid { get; set; } = true;
    }

    public partial class Document
    {
        /// <summary>The family a family document defines.</summary>
        public Family OwnerFamily { get; set; }

        /// <summary>
        /// Loads the family file into the document: a family named after the file, with one type. False
        /// when the file is missing or a family of that name is already loaded, as in Revit.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            AssertModifiable();
            family = null;
            string name = Path.GetFileNameWithoutExtension(filename);
            if (!File.Exists(filename) || AllElements.OfType<Family>().Any(f => f.Name == name)) return false;
            Document familyDocument = WithFamilyViews(new Document(name) { IsFamilyDocument = true, PathName = filename });
            family = new Family(this) { Name = name, FamilyDocument = familyDocument };
            familyDocument.OwnerFamily = family;
            new FamilySymbol(this, family) { Name = name };
            return true;
        }

        /// <summary>The family's own document (kept in memory by the stand-in).</summary>
        public Document EditFamily(Family family)
        {
            if (IsFamilyDocument || !family.IsEditable) throw new Exceptions.ArgumentException("The family is not editable.");
            return family.FamilyDocument ??= WithFamilyViews(new Document(family.Name) { IsFamilyDocument = true, OwnerFamily = family });
        }

        /// <summary>Stand-in only: a family document holds the views of Revit's family templates, a plan of its reference level and a 3D view.</summary>
        private static Document WithFamilyViews(Document familyDocument)
        {
            Level level = new Level(familyDocument) { Name = "Ref. Level" };
            new ViewPlan(familyDocument, level) { Name = "Ref. Level" };
            new View3D(familyDocument) { Name = "View 1" };
            return familyDocument;
        }
    }

    public abstract partial class Face
    {
        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The face as triangles: a fan over each boundary of a plane (its UV box gives two); no kernel meshes curved faces, so they give null.</summary>
        public Mesh Triangulate()
        {
            if (this is not PlanarFace face) return null;
            List<XYZ> vertices = new List<XYZ>();
            List<int> indices = new List<int>();
            foreach (List<XYZ> ring in face.GetEdgesAsCurveLoops().Select(Solid.Ring))
            {
                int first = vertices.Count;
                vertices.AddRange(ring);
                for (int i = 1; i + 1 < ring.Count; i++) indices.AddRange(new[] { first, first + i, first + i + 1 });
            }
            return new Mesh(vertices, indices.ToArray());
        }
    }

    public partial class Mesh : GeometryObject
    {
        private readonly int[] indices;

        /// <summary>Stand-in only: a mesh of vertices and index triples.</summary>
        public Mesh(IList<XYZ> vertices, int[] indices)
        {
            Vertices = vertices.ToList();
            this.indices = indices;
        }

        public IList<XYZ> Vertices { get; }

        public int NumTriangles => indices.Length / 3;

        public MeshTriangle get_Triangle(int index) => new MeshTriangle(indices.Skip(index * 3).Take(3).ToArray(), Vertices);
    }

    public partial class MeshTriangle
    {
        private readonly int[] vertexIndices;
        private readonly IList<XYZ> vertices;

        internal MeshTriangle(int[] vertexIndices, IList<XYZ> vertices) { this.vertexIndices = vertexIndices; this.vertices = vertices; }

        public uint get_Index(int index) => (uint)vertexIndices[index];

        public XYZ get_Vertex(int index) => vertices[vertexIndices[index]];
    }
}
