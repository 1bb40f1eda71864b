// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB elements): an element is a record in its
// document, with a name/id → value store of parameters.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        private readonly List<Parameter> parameters = new List<Parameter>();

        public Element(Document document)
        {
            Document = document;
            document?.AddElement(this);
        }

        public Document Document { get; internal set; }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>
        /// Built from the integer id alone, whereas Revit's UniqueId is a GUID-based string.
        /// </summary>
        public string UniqueId => $"stand-in-{Id.Value}";

        public virtual string Name { get; set; } = string.Empty;

        public Category Category { get; set; }

        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;

        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        public Location Location { get; set; }

        public BoundingBoxXYZ BoundingBox { get; set; }

        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public ParameterSet Parameters => new ParameterSet(parameters);

        public ElementId GetTypeId() => TypeId;

        /// <summary>
        /// The view argument is ignored, so every view gets the same box, whereas Revit can answer
        /// a view-specific box.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        public Parameter get_Parameter(BuiltInParameter parameter) => parameters.FirstOrDefault(p => p.BuiltIn == parameter);

        public Parameter get_Parameter(Guid guid) => parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter LookupParameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => parameters.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Stand-in only: gives the element a parameter (Revit's own elements come with theirs).</summary>
        public Parameter AddParameter(string name, StorageType storageType, object value = null, BuiltInParameter builtIn = BuiltInParameter.INVALID, Guid? guid = null)
        {
            Parameter parameter = new Parameter(this, new InternalDefinition(name, storageType) { BuiltInParameter = builtIn }, builtIn, guid);
            if (value != null) parameter.SetValue(value, false);
            parameters.Add(parameter);
            return parameter;
        }
    }

    public partial class ElementType : Element
    {
        public ElementType(Document document) : base(document) { }

        public string FamilyName { get; set; } = string.Empty;
    }

    public abstract partial class Location { }

    public partial class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0) { Point = point; Rotation = rotation; }
        public XYZ Point { get; set; }
        public double Rotation { get; set; }
    }

    public partial class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }
    }

    public partial class Category
    {
        public Category(ElementId id, string name) { Id = id; Name = name; }

        public ElementId Id { get; }

        public string Name { get; }

        public CategoryType CategoryType { get; set; } = CategoryType.Model;

        public bool AllowsBoundParameters { get; set; } = true;

        public BuiltInCategory BuiltInCategory => (BuiltInCategory)Id.Value;

        public static Category GetCategory(Document document, BuiltInCategory category) => document.GetCategory(category);
    }

    public enum CategoryType { Invalid, Model, Annotation, Internal, AnalyticalModel }
}
