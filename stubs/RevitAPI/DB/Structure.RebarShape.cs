// Stand-in for Revit's API (rebar shapes and their drawing: shape parameters per bar position, rounding,
// hook lengths, scaling a shape into a box, rebar shape images; detail curves with line styles, text
// notes with options, groups and tags). Values are kept as given; geometry computes for real.
namespace Autodesk.Revit.DB
{
    public enum RoundingMethod { Nearest, Up, Down }

    public enum HorizontalTextAlignment { Left, Center, Right }

    public enum TagMode { TM_ADDBY_CATEGORY, TM_ADDBY_MULTICATEGORY, TM_ADDBY_MATERIAL }

    public enum TagOrientation { Horizontal, Vertical, AnyModelDirection }

    public enum ImageTypeSource { Import, Link }

    public partial class ForgeTypeId
    {
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static partial class SpecTypeId
    {
        public static ForgeTypeId ReinforcementLength { get; } = new ForgeTypeId("autodesk.spec.aec.structural:reinforcementLength-2.0.0");
    }

    public abstract partial class Definition
    {
        /// <summary>Stand-in only: the kind of value the parameter holds (Revit's come with the parameter).</summary>
        public ForgeTypeId DataType { get; set; }

        /// <summary>The spec of the parameter; an empty type id, as Revit gives for one without, until one is set.</summary>
        public ForgeTypeId GetDataType() => DataType ?? new ForgeTypeId(string.Empty);
    }

    public partial class InternalDefinition
    {
        public BuiltInParameter BuiltInParameter { get; internal set; } = BuiltInParameter.INVALID;
    }

    public abstract partial class ParameterValue { }

    public partial class DoubleParameterValue : ParameterValue
    {
        public DoubleParameterValue(double value) { Value = value; }

        public double Value { get; set; }
    }

    public partial class CurveElement : Element
    {
        protected CurveElement(Document document) : base(document) { }

        public Element LineStyle { get; set; }

        /// <summary>The line styles the curve may take: the document's graphics styles of the Lines category.</summary>
        public ICollection<ElementId> GetLineStyleIds()
            => Document.AllElements.OfType<GraphicsStyle>().Where(s => s.Category?.BuiltInCategory == BuiltInCategory.OST_Lines).Select(s => s.Id).ToList();
    }

    public partial class TextNoteType : ElementType
    {
        public TextNoteType(Document document) : base(document) { }
    }

    public partial class TextNoteOptions
    {
        public TextNoteOptions() { }

        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }

        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        public double Rotation { get; set; }
    }

    public partial class TextNote
    {
        public double Rotation { get; private set; }

        public HorizontalTextAlignment HorizontalAlignment { get; private set; }

        public TextNoteType TextNoteType => Document.GetElement(TypeId) as TextNoteType;

        /// <summary>The reading direction: the view's right direction turned by the rotation about the view direction.</summary>
        public XYZ BaseDirection
        {
            get
            {
                View view = Document.GetElement(OwnerViewId) as View;
                XYZ right = view?.RightDirection ?? XYZ.BasisX, up = view?.UpDirection ?? XYZ.BasisY;
                return right * Math.Cos(Rotation) + up * Math.Sin(Rotation);
            }
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            TextNote note = Create(document, viewId, position, text, options.TypeId);
            note.Rotation = options.Rotation;
            note.HorizontalAlignment = options.HorizontalAlignment;
            return note;
        }
    }

    public partial class View
    {
        public SketchPlane SketchPlane { get; set; }
    }

    public partial class GroupType : ElementType
    {
        public GroupType(Document document) : base(document) { }
    }

    public partial class Group : Element
    {
        internal Group(Document document, ICollection<ElementId> memberIds) : base(document)
        {
            members = memberIds.ToList();
            GroupType = new GroupType(document);
            TypeId = GroupType.Id;
        }

        private readonly List<ElementId> members;

        public GroupType GroupType { get; }

        public IList<ElementId> GetMemberIds() => members.ToList();
    }

    public partial class IndependentTag : Element
    {
        private IndependentTag(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_RebarTags); }

        public ElementId TaggedLocalElementId { get; private set; }

        public bool HasLeader { get; set; }

        public TagOrientation TagOrientation { get; set; }

        public XYZ TagHeadPosition { get; set; }

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            document.AssertModifiable();
            return new IndependentTag(document) { OwnerViewId = ownerDBViewId, TaggedLocalElementId = referenceToTag.ElementId, HasLeader = addLeader, TagOrientation = tagOrientation, TagHeadPosition = pnt };
        }
    }

    public partial class ImageTypeOptions
    {
        public ImageTypeOptions(string path, bool useRelativePath, ImageTypeSource sourceType) { Path = path; UseRelativePath = useRelativePath; SourceType = sourceType; }

        public string Path { get; private set; }

        public bool UseRelativePath { get; }

        public ImageTypeSource SourceType { get; }

        public void SetPath(string path) => Path = path;
    }

    public partial class ImageType : ElementType
    {
        private ImageType(Document document) : base(document) { }

        public string Path { get; private set; }

        /// <summary>Loads the image file; the stand-in keeps its path and takes the file name as the type's name.</summary>
        public static ImageType Create(Document document, ImageTypeOptions options)
        {
            document.AssertModifiable();
            return new ImageType(document) { Path = options.Path, Name = System.IO.Path.GetFileName(options.Path) };
        }

        /// <summary>Reads the file again; the stand-in holds no pixels, so there is nothing to read.</summary>
        public void Reload() { }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum BarEnd { End0, End1 }

    public partial class RebarShape : ElementType
    {
        public RebarShape(Document document) : base(document) { }

        /// <summary>The shape family the shape belongs to (invalid for a shape made on its own).</summary>
        public ElementId ShapeFamilyId { get; set; } = ElementId.InvalidElementId;
    }

    public partial class RebarRoundingManager
    {
        public RoundingMethod ApplicableSegmentLengthRoundingMethod { get; set; } = RoundingMethod.Nearest;

        public double ApplicableSegmentLengthRounding { get; set; }
    }

    public partial class RebarBarType
    {
        private readonly Dictionary<ElementId, double> hookLengths = new Dictionary<ElementId, double>();

        /// <summary>The straight length of a hook; until one is set, the hook type's multiplier times the bar diameter.</summary>
        public double GetHookLength(ElementId hookId)
            => hookLengths.TryGetValue(hookId, out double length) ? length
             : (Document?.GetElement(hookId) as RebarHookType)?.StraightLineMultiplier * BarNominalDiameter ?? 0;

        public void SetHookLength(ElementId hookId, double hookLength) => hookLengths[hookId] = hookLength;
    }

    public partial class Rebar
    {
        private readonly RebarRoundingManager rounding = new RebarRoundingManager();

        /// <summary>Stand-in only: the shape Revit gives the bar when it is created.</summary>
        public ElementId ShapeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetShapeId() => ShapeId;

        public RebarRoundingManager GetReinforcementRoundingManager() => rounding;

        public ElementId GetHookTypeId(int end) => end == 0 ? StartHookTypeId : EndHookTypeId;

        public ElementId GetHookTypeId(BarEnd end) => GetHookTypeId((int)end);

        public RebarHookOrientation GetHookOrientation(BarEnd end) => end == BarEnd.End0 ? StartHookOrientation : EndHookOrientation;

        public bool IncludeFirstBar => NumberOfBarPositions < 2 || DoesBarExistAtPosition(0);

        public bool IncludeLastBar => NumberOfBarPositions < 2 || DoesBarExistAtPosition(NumberOfBarPositions - 1);

        /// <summary>The value of a shape parameter at a bar position; the stand-in's sets do not vary, so it is the parameter's value.</summary>
        public ParameterValue GetParameterValueAtIndex(ElementId paramId, int barPositionIndex)
        {
            Parameter parameter = Parameters.FirstOrDefault(p => p.Id == paramId);
            return parameter?.StorageType == StorageType.Double ? new DoubleParameterValue(parameter.AsDouble()) : null;
        }

        internal void ReplaceCurves(IEnumerable<Curve> shape)
        {
            List<Curve> copy = shape.ToList();
            curves.Clear();
            curves.AddRange(copy);
        }

        internal IList<Curve> ShapeCurves => curves;
    }

    public partial class RebarShapeDrivenAccessor
    {
        /// <summary>Where bar position <paramref name="barPositionIndex"/> stands relative to the first: a move along the layout normal.</summary>
        public Transform GetBarPositionTransform(int barPositionIndex)
        {
            double step = rebar.Positions > 1 ? rebar.ArrayLength / (rebar.Positions - 1) : 0;
            return Transform.CreateTranslation((rebar.Normal ?? XYZ.Zero).Normalize() * (step * barPositionIndex * (rebar.BarsOnNormalSide ? 1 : -1)));
        }

        /// <summary>Stretches the shape, in its own plane, so that its extent fills the box origin + xVec, origin + yVec.</summary>
        public void ScaleToBox(XYZ origin, XYZ xVec, XYZ yVec)
        {
            rebar.Document?.AssertModifiable();
            IList<Curve> shape = rebar.ShapeCurves;
            Line first = shape.OfType<Line>().FirstOrDefault() ?? throw new Exceptions.ArgumentException("The shape has no straight segment to scale.");
            XYZ n = (rebar.Normal ?? XYZ.BasisZ).Normalize(), u = first.Direction.Normalize(), v = n.CrossProduct(u);
            List<XYZ> points = shape.SelectMany(c => c.Tessellate()).ToList();
            double uMin = points.Min(p => p.DotProduct(u)), uMax = points.Max(p => p.DotProduct(u));
            double vMin = points.Min(p => p.DotProduct(v)), vMax = points.Max(p => p.DotProduct(v));
            XYZ Map(XYZ p) => origin
                + xVec * (uMax - uMin > 1e-9 ? (p.DotProduct(u) - uMin) / (uMax - uMin) : 0)
                + yVec * (vMax - vMin > 1e-9 ? (p.DotProduct(v) - vMin) / (vMax - vMin) : 0);
            rebar.ReplaceCurves(shape.Select(c => c is Arc
                ? (Curve)Arc.Create(Map(c.GetEndPoint(0)), Map(c.GetEndPoint(1)), Map(c.Evaluate(0.5, true)))
                : Line.CreateBound(Map(c.GetEndPoint(0)), Map(c.GetEndPoint(1)))));
            rebar.Normal = xVec.CrossProduct(yVec).Normalize();
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>Groups the elements; the group stands at the middle of their extent.</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            document.AssertModifiable();
            List<XYZ> points = elementIds.Select(document.GetElement).SelectMany(e => e switch
            {
                CurveElement c when c is DetailCurve d => d.GeometryCurve.Tessellate(),
                TextElement t => new List<XYZ> { t.Coord },
                _ => new List<XYZ>()
            }).Where(p => p != null).ToList();
            XYZ min = points.Count == 0 ? XYZ.Zero : new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            XYZ max = points.Count == 0 ? XYZ.Zero : new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
            return new Group(document, elementIds)
            {
                BoundingBox = new BoundingBoxXYZ { Min = min, Max = max },
                Location = new LocationPoint((min + max) / 2)
            };
        }
    }
}
