// Stand-in for Autodesk Revit's API (view display and temporary view modes): a view records its
// temporary hide/isolate set, its display settings and a 3D view's box and camera; nothing is drawn.
namespace Autodesk.Revit.DB
{
    public enum TemporaryViewMode { TemporaryHideIsolate, RevealHiddenElements, RevealConstraints, WorksharingDisplay, TemporaryViewProperties }

    public enum DisplayStyle { Undefined, Wireframe, HLR, Shading, ShadingWithEdges, Rendering, Realistic, FlatColors, RealisticWithEdges, Raytrace }

    public enum ViewFamily { Invalid, ThreeDimensional, Walkthrough, ImageView, Schedule, CostReport, LoadsReport, PanelSchedule, GraphicalColumnSchedule, StructuralPlan, FloorPlan, CeilingPlan, AreaPlan, Elevation, Section, Detail, Drafting, Legend, Sheet, SystemsAnalysisReport }

    public partial class View
    {
        private readonly HashSet<ElementId> temporaryIsolated = new HashSet<ElementId>();

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.HLR;

        public bool CropBoxActive { get; set; }

        /// <summary>The elements kept visible by a temporary isolate; empty when the view is not isolated.</summary>
        public ICollection<ElementId> TemporaryIsolatedElementIds => temporaryIsolated.ToList();

        public void IsolateElementsTemporary(ICollection<ElementId> elementIds)
        {
            temporaryIsolated.Clear();
            foreach (ElementId id in elementIds) temporaryIsolated.Add(id);
        }

        /// <summary>The stand-in keeps the isolated set as it is: it only stops being temporary.</summary>
        public void ConvertTemporaryHideIsolateToPermanent()
        {
            // Here only the open-transaction check runs. The isolated set stays in
            // TemporaryIsolatedElementIds and nothing is added to the hidden ids, whereas Revit
            // hides the other elements for good and ends the temporary mode.
            Document.AssertModifiable();
        }

        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            if (mode == TemporaryViewMode.TemporaryHideIsolate) temporaryIsolated.Clear();
        }
    }

    public partial class ViewFamilyType : ElementType
    {
        /// <summary>Stand-in only: a view type of the family (Revit's templates come with theirs).</summary>
        public ViewFamilyType(Document document, ViewFamily viewFamily) : base(document) { ViewFamily = viewFamily; }

        public ViewFamily ViewFamily { get; }
    }

    public partial class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition; UpDirection = upDirection; ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public partial class View3D : View
    {
        private View3D(Document document, ElementId viewFamilyTypeId) : base(document, ViewType.ThreeD) { TypeId = viewFamilyTypeId; }

        public bool IsSectionBoxActive { get; set; }

        public BoundingBoxXYZ SectionBox { get; private set; }

        public ViewOrientation3D Orientation { get; private set; }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            document.AssertModifiable();
            return new View3D(document, viewFamilyTypeId) { Name = "{3D}" };
        }

        /// <summary>
        /// Neither this setter nor SetOrientation checks for an open transaction, unlike Revit,
        /// which throws when a view is changed outside one.
        /// </summary>
        public void SetSectionBox(BoundingBoxXYZ boundingBox) => SectionBox = boundingBox;

        public void SetOrientation(ViewOrientation3D newViewOrientation3D) => Orientation = newViewOrientation3D;
    }

    public partial class OverrideGraphicSettings
    {
        public Color ProjectionLineColor { get; private set; }
        public int ProjectionLineWeight { get; private set; } = -1;
        public bool IsSurfaceForegroundPatternVisible { get; private set; } = true;

        public OverrideGraphicSettings SetProjectionLineColor(Color color) { ProjectionLineColor = color; return this; }

        public OverrideGraphicSettings SetProjectionLineWeight(int weight)
        {
            if (weight < 1 || weight > 16) throw new Exceptions.ArgumentException("The line weight must be between 1 and 16.");
            ProjectionLineWeight = weight;
            return this;
        }

        public OverrideGraphicSettings SetSurfaceForegroundPatternVisible(bool visible) { IsSurfaceForegroundPatternVisible = visible; return this; }
    }
}
