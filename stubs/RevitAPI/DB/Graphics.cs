// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB graphic overrides): a view records the
// overrides set on its elements and categories; nothing is drawn.
namespace Autodesk.Revit.DB
{
    public partial class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        /// <summary>
        /// Always true in this stub, while Revit gives false for an uninitialized or invalid color.
        /// </summary>
        public bool IsValid => true;
    }

    public partial class OverrideGraphicSettings
    {
        public int Transparency { get; private set; }
        public Color SurfaceForegroundPatternColor { get; private set; }
        public ElementId SurfaceForegroundPatternId { get; private set; } = ElementId.InvalidElementId;
        public Color CutForegroundPatternColor { get; private set; }
        public ElementId CutForegroundPatternId { get; private set; } = ElementId.InvalidElementId;

        public OverrideGraphicSettings SetSurfaceTransparency(int transparency)
        {
            if (transparency < 0 || transparency > 100) throw new Exceptions.ArgumentException("The transparency must be between 0 and 100.");
            Transparency = transparency;
            return this;
        }

        public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color) { SurfaceForegroundPatternColor = color; return this; }
        public OverrideGraphicSettings SetSurfaceForegroundPatternId(ElementId id) { SurfaceForegroundPatternId = id; return this; }
        public OverrideGraphicSettings SetCutForegroundPatternColor(Color color) { CutForegroundPatternColor = color; return this; }
        public OverrideGraphicSettings SetCutForegroundPatternId(ElementId id) { CutForegroundPatternId = id; return this; }
    }

    public partial class FillPattern
    {
        /// <summary>Stand-in only: a named pattern, solid or not (Revit builds it from its grids).</summary>
        public FillPattern(string name, bool isSolidFill) { Name = name; IsSolidFill = isSolidFill; }

        public string Name { get; }
        public bool IsSolidFill { get; }
    }

    public partial class FillPatternElement : Element
    {
        private readonly FillPattern pattern;

        /// <summary>Stand-in only: adds a fill pattern element to the document.</summary>
        public FillPatternElement(Document document, FillPattern pattern) : base(document) { this.pattern = pattern; Name = pattern.Name; }

        public FillPattern GetFillPattern() => pattern;
    }

    public partial class View
    {
        private readonly Dictionary<ElementId, OverrideGraphicSettings> elementOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        private readonly Dictionary<ElementId, OverrideGraphicSettings> categoryOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrides)
        {
            Document.AssertModifiable();
            elementOverrides[elementId] = overrides;
        }

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
            => elementOverrides.TryGetValue(elementId, out OverrideGraphicSettings o) ? o : new OverrideGraphicSettings();

        /// <summary>The stand-in lets every category be overridden.</summary>
        public bool IsCategoryOverridable(ElementId categoryId) => categoryId != null && categoryId != ElementId.InvalidElementId;

        public void SetCategoryOverrides(ElementId categoryId, OverrideGraphicSettings overrides)
        {
            Document.AssertModifiable();
            categoryOverrides[categoryId] = overrides;
        }

        public OverrideGraphicSettings GetCategoryOverrides(ElementId categoryId)
            => categoryOverrides.TryGetValue(categoryId, out OverrideGraphicSettings o) ? o : new OverrideGraphicSettings();
    }
}
