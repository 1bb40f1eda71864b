// Stand-in for Revit's API (building a model: levels, types' layers, materials, floors with a slope,
// shaft openings, slab shape points, beams and hosted instances, wall foundations, plan views, class
// filters): creation adds the element to the document and returns it; values
// are kept as given.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public enum WallLocationLine { WallCenterline, CoreCenterline, FinishFaceExterior, FinishFaceInterior, CoreExterior, CoreInterior }

    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }

    public enum ElementTypeGroup { TextNoteType, WallType, FloorType }

    public partial class Level
    {
        public static Level Create(Document document, double elevation)
        {
            document.AssertModifiable();
            return new Level(document) { Elevation = elevation };
        }
    }

    public partial class ViewPlan : View
    {
        public ViewPlan(Document document, Level level) : base(document, ViewType.FloorPlan) { GenLevel = level; }
    }

    public partial class Material
    {
        public string MaterialClass { get; set; } = string.Empty;

        public string MaterialCategory { get; set; } = string.Empty;
    }

    public partial class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }

        public MaterialFunctionAssignment Function { get; set; }

        public ElementId MaterialId { get; set; }
    }

    public partial class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> layers;

        private CompoundStructure(IEnumerable<CompoundStructureLayer> layers) { this.layers = layers.ToList(); }

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment layerFunction, double width, ElementId materialId)
            => new CompoundStructure(new[] { new CompoundStructureLayer(width, layerFunction, materialId) });

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) => new CompoundStructure(layers);

        public IList<CompoundStructureLayer> GetLayers() => layers.ToList();

        public double GetWidth() => layers.Sum(l => l.Width);
    }

    public partial class WallType
    {
        private CompoundStructure structure;

        /// <summary>
        /// This hands back the stored object itself, so changing a layer's width or material
        /// changes the type at once. Revit returns a copy that takes effect only through
        /// SetCompoundStructure.
        /// </summary>
        public CompoundStructure GetCompoundStructure() => structure;

        /// <summary>
        /// Any structure is stored without being checked, whereas Revit throws for one that is not
        /// valid for the type.
        /// </summary>
        public void SetCompoundStructure(CompoundStructure structure) { Document.AssertModifiable(); this.structure = structure; }
    }

    public partial class FloorType
    {
        private CompoundStructure structure;

        public bool IsFoundationSlab { get; set; }

        public CompoundStructure GetCompoundStructure() => structure;

        public void SetCompoundStructure(CompoundStructure structure) { Document.AssertModifiable(); this.structure = structure; }
    }

    public partial class Floor
    {
        /// <summary>A floor sloped along the arrow by the slope (rise over run); the stand-in keeps the arrow and slope as given.</summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool isStructural, Line slopeArrow, double slope)
        {
            Floor floor = Create(document, profile, floorTypeId, levelId);
            floor.IsStructural = isStructural;
            floor.SlopeArrow = slopeArrow;
            floor.Slope = slope;
            return floor;
        }

        public bool IsStructural { get; private set; }

        public Line SlopeArrow { get; private set; }

        public double Slope { get; private set; }

        private SlabShapeEditor shapeEditor;

        public SlabShapeEditor GetSlabShapeEditor() => shapeEditor ??= new SlabShapeEditor(this);
    }

    public partial class SlabShapeVertex
    {
        internal SlabShapeVertex(XYZ position) { Position = position; }

        public XYZ Position { get; internal set; }
    }

    /// <summary>The points of a floor's top that are raised or lowered; the stand-in keeps them, the floor's outline does not change.</summary>
    public partial class SlabShapeEditor
    {
        private readonly Floor floor;
        private readonly List<SlabShapeVertex> vertices = new List<SlabShapeVertex>();

        internal SlabShapeEditor(Floor floor) { this.floor = floor; }

        public bool IsEnabled { get; private set; }

        public IList<SlabShapeVertex> SlabShapeVertices => vertices.ToList();

        public void Enable() { floor.Document.AssertModifiable(); IsEnabled = true; }

        public SlabShapeVertex AddPoint(XYZ location)
        {
            floor.Document.AssertModifiable();
            SlabShapeVertex vertex = new SlabShapeVertex(location);
            vertices.Add(vertex);
            return vertex;
        }

        public void ModifySubElement(SlabShapeVertex vertex, double offset)
        {
            floor.Document.AssertModifiable();
            vertex.Position = new XYZ(vertex.Position.X, vertex.Position.Y, vertex.Position.Z + offset);
        }
    }

    public partial class Opening
    {
        public Level BaseLevel { get; internal set; }

        public Level TopLevel { get; internal set; }
    }

    public partial class WallFoundationType : ElementType
    {
        public WallFoundationType(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_StructuralFoundation); }
    }

    public partial class WallFoundation
    {
        public static WallFoundation Create(Document document, ElementId wallFoundationTypeId, ElementId wallId)
        {
            document.AssertModifiable();
            if (document.GetElement(wallId) is not Wall wall) throw new Exceptions.ArgumentException("The wall is not valid.");
            return new WallFoundation(document) { TypeId = wallFoundationTypeId, WallId = wallId, LevelId = wall.LevelId, Location = wall.Location };
        }
    }

    public partial class Document
    {
        /// <summary>The type new elements of the group take; the stand-in takes the first of that class.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId) => (defaultTypeId switch
        {
            ElementTypeGroup.TextNoteType => AllElements.OfType<TextNoteType>().FirstOrDefault(),
            ElementTypeGroup.WallType => AllElements.OfType<WallType>().FirstOrDefault(),
            _ => (Element)AllElements.OfType<FloorType>().FirstOrDefault()
        })?.Id ?? ElementId.InvalidElementId;
    }

    public partial class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        /// <summary>
        /// Any type is accepted here, whereas Revit throws for some API classes the filter cannot
        /// match, such as Room.
        /// </summary>
        public ElementClassFilter(Type type) { this.type = type; }

        public override bool PassesElement(Element element) => type.IsInstanceOfType(element);
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly ElementFilter[] filters;

        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) { filters = new[] { filter1, filter2 }; }

        public override bool PassesElement(Element element) => filters.Any(f => f.PassesElement(element));
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    public partial class Document
    {
        /// <summary>A door or window at the point in its host wall.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = NewFamilyInstance(location, symbol, level, structuralType);
            instance.Host = host;
            return instance;
        }

        /// <summary>A beam or slanted column along the curve.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            document.AssertModifiable();
            if (symbol == null || !symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.");
            // structuralType is not used, whereas Revit gives the instance that structural kind,
            // such as beam or brace.
            return new FamilyInstance(document, symbol, Transform.CreateTranslation(curve.GetEndPoint(0)))
            {
                Location = new LocationCurve(curve), LevelId = level?.Id ?? ElementId.InvalidElementId
            };
        }

        /// <summary>A shaft opening from the bottom level to the top level through the outline.</summary>
        public Opening NewOpening(Level bottomLevel, Level topLevel, CurveArray curveArray)
        {
            document.AssertModifiable();
            Opening opening = new Opening(document) { BaseLevel = bottomLevel, TopLevel = topLevel, BoundaryCurves = curveArray, Category = document.GetCategory(BuiltInCategory.OST_ShaftOpening) };
            opening.AddParameter("Top Constraint", StorageType.ElementId, topLevel?.Id, BuiltInParameter.WALL_HEIGHT_TYPE);
            opening.AddParameter("Top Offset", StorageType.Double, 0d, BuiltInParameter.WALL_TOP_OFFSET);
            opening.AddParameter("Base Offset", StorageType.Double, 0d, BuiltInParameter.WALL_BASE_OFFSET);
            return opening;
        }
    }
}
