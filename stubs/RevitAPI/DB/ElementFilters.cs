// Stand-in for Autodesk Revit's API (element filters): the bounding-box filter compares the elements'
// boxes for real.
namespace Autodesk.Revit.DB
{
    public partial class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }
    }

    public abstract partial class ElementFilter
    {
        public abstract bool PassesElement(Element element);
    }

    public partial class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline outline;
        private readonly double tolerance;

        /// <summary>
        /// Unlike Revit's filter, which also has overloads that take an inverted flag to pass only
        /// elements whose boxes miss the outline, this stub has no such overload.
        /// </summary>
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) { this.outline = outline; this.tolerance = tolerance; }

        /// <summary>Whether the element's box meets the outline, touching included, the outline grown by the tolerance.</summary>
        public override bool PassesElement(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null) return false;
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            return box.Min.X <= max.X + tolerance && box.Max.X >= min.X - tolerance
                && box.Min.Y <= max.Y + tolerance && box.Max.Y >= min.Y - tolerance
                && box.Min.Z <= max.Z + tolerance && box.Max.Z >= min.Z - tolerance;
        }
    }

    public partial class FilteredElementCollector
    {
        public FilteredElementCollector WherePasses(ElementFilter filter) { elements = elements.Where(filter.PassesElement); return this; }
    }
}
