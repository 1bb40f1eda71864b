// Stand-in for Revit's API (direct shapes, their types and library, a category's material, solid
// cloning and surface area, linked models; materials and tessellated shapes stand in
// EdgesMaterialsShapes.cs): creation methods add the element and return it; a direct shape keeps the
// geometry it is given. There is no kernel: a boolean operation gives back the first solid uncut.
namespace Autodesk.Revit.DB
{
    public partial class DirectShape
    {
        /// <summary>Stand-in only: the geometry SetShape was given.</summary>
        public IList<GeometryObject> Shape { get; private set; } = new List<GeometryObject>();

        public static DirectShape CreateElementInstance(Document document, ElementId typeId, ElementId categoryId, string definitionId, Transform transform)
        {
            document.AssertModifiable();
            if (document.GetElement(typeId) is not DirectShapeType)
                throw new Exceptions.ArgumentException("The direct shape type is not valid.");
            DirectShape shape = new DirectShape(document) { TypeId = typeId, Category = document.GetCategory((BuiltInCategory)categoryId.Value) };
            document.ParameterBindings.Apply(shape);
            return shape;
        }

        public void SetShape(IList<GeometryObject> shape)
        {
            Document.AssertModifiable();
            Shape = shape.ToList();
            GeometryObjects.Clear();
            GeometryObjects.AddRange(Shape);
        }
    }

    public partial class DirectShapeType : ElementType
    {
        public DirectShapeType(Document document) : base(document) { }

        public static DirectShapeType Create(Document document, string name, ElementId categoryId)
        {
            document.AssertModifiable();
            return new DirectShapeType(document) { Name = name, Category = document.GetCategory((BuiltInCategory)categoryId.Value) };
        }
    }

    public partial class DirectShapeLibrary
    {
        private readonly Dictionary<string, ElementId> definitionTypes = new Dictionary<string, ElementId>();

        public static DirectShapeLibrary GetDirectShapeLibrary(Document document) => document.DirectShapeLibrary ??= new DirectShapeLibrary();

        public ElementId FindDefinitionType(string id) => definitionTypes.TryGetValue(id, out ElementId typeId) ? typeId : ElementId.InvalidElementId;

        public void AddDefinitionType(string id, ElementId typeId) => definitionTypes[id] = typeId;
    }

    public partial class Document
    {
        internal DirectShapeLibrary DirectShapeLibrary;
    }

    public partial class Category
    {
        public Material Material { get; set; }
    }

    public enum BooleanOperationsType { Union, Difference, Intersect }

    public static partial class BooleanOperationsUtils
    {
        /// <summary>No kernel: the first solid comes back uncut.</summary>
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType) => SolidUtils.Clone(solid0);
    }

    public static partial class SolidUtils
    {
        public static Solid Clone(Solid solid) => new Solid(solid.Faces, solid.Volume);
    }

    public partial class Solid
    {
        /// <summary>The area of the faces.</summary>
        public double SurfaceArea => Faces.Sum(f => f.Area);
    }

    public partial class RevitLinkInstance : Element
    {
        public RevitLinkInstance(Document document) : base(document) { }

        /// <summary>Stand-in only: the linked model and where it is placed.</summary>
        public Document LinkDocument { get; set; }

        public Transform TotalTransform { get; set; } = Transform.Identity;

        public Document GetLinkDocument() => LinkDocument;

        public Transform GetTotalTransform() => TotalTransform;
    }
}
