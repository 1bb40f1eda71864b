// Stand-in for Autodesk Revit's API (the members the support tools call): hidden elements per view,
// joined geometry as a record of pairs and their order, text elements, detail curves, grids, warnings and schedules
// whose cells are a table the stand-in holds. Nothing is drawn and no geometry is cut.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>
        /// HideElements here adds any id without checks, whereas Revit rejects an empty collection
        /// and elements that cannot be hidden in the view.
        /// </summary>
        private readonly HashSet<ElementId> hiddenIds = new HashSet<ElementId>();

        public void HideElements(ICollection<ElementId> elementIds)
        {
            Document.AssertModifiable();
            foreach (ElementId id in elementIds) hiddenIds.Add(id);
        }

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            Document.AssertModifiable();
            foreach (ElementId id in elementIds) hiddenIds.Remove(id);
        }
    }

    public partial class Element
    {
        public bool IsHidden(View view) => view.IsElementHidden(Id);

        /// <summary>The stand-in lets every model element be hidden, except views and types.</summary>
        public bool CanBeHidden(View view) => this is not View && this is not ElementType;
    }

    public partial class View
    {
        internal bool IsElementHidden(ElementId id) => hiddenIds.Contains(id);
    }

    /// <summary>Joins are kept per document as ordered pairs: the first element of a pair cuts the second.</summary>
    public static partial class JoinGeometryUtils
    {
        public static bool AreElementsJoined(Document document, Element firstElement, Element secondElement)
            => document.Joins.Any(j => j.Contains(firstElement.Id) && j.Contains(secondElement.Id));

        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            document.AssertModifiable();
            if (AreElementsJoined(document, firstElement, secondElement)) throw new Exceptions.ArgumentException("The elements are already joined.");
            document.Joins.Add(new List<ElementId> { firstElement.Id, secondElement.Id });
        }

        public static void UnjoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            document.AssertModifiable();
            if (document.Joins.RemoveAll(j => j.Contains(firstElement.Id) && j.Contains(secondElement.Id)) == 0)
                throw new Exceptions.ArgumentException("The elements are not joined.");
        }

        public static bool IsCuttingElementInJoin(Document document, Element firstElement, Element secondElement)
            => document.Joins.Any(j => j[0] == firstElement.Id && j[1] == secondElement.Id);

        public static void SwitchJoinOrder(Document document, Element firstElement, Element secondElement)
        {
            document.AssertModifiable();
            List<ElementId> join = document.Joins.FirstOrDefault(j => j.Contains(firstElement.Id) && j.Contains(secondElement.Id))
                ?? throw new Exceptions.ArgumentException("The elements are not joined.");
            join.Reverse();
        }
    }

    public partial class Document
    {
        internal List<List<ElementId>> Joins { get; } = new List<List<ElementId>>();

        private readonly List<FailureMessage> warnings = new List<FailureMessage>();

        public IList<FailureMessage> GetWarnings() => warnings.ToList();

        /// <summary>Stand-in only: a warning the model carries (Revit posts them as elements are changed).</summary>
        public FailureMessage AddWarning(params ElementId[] failingElements)
        {
            FailureMessage warning = new FailureMessage(failingElements);
            warnings.Add(warning);
            return warning;
        }
    }

    public partial class FailureMessage
    {
        private readonly List<ElementId> failing;
        /// <summary>
        /// This list is never filled, so GetAdditionalElements is empty for every warning in this
        /// stub, while Revit returns the extra elements a warning names.
        /// </summary>
        private readonly List<ElementId> additional = new List<ElementId>();

        internal FailureMessage(IEnumerable<ElementId> failingElements) { failing = failingElements.ToList(); }

        public ICollection<ElementId> GetFailingElements() => failing.ToList();

        public ICollection<ElementId> GetAdditionalElements() => additional.ToList();
    }

    public partial class TextElement : Element
    {
        protected TextElement(Document document) : base(document) { }

        public XYZ Coord { get; set; }

        public string Text { get; set; }
    }

    public partial class DetailCurve : CurveElement
    {
        internal DetailCurve(Document document, View view, Curve curve) : base(document) { OwnerViewId = view.Id; GeometryCurve = curve; }

        public Curve GeometryCurve { get; }
    }

    public partial class Grid : Element
    {
        /// <summary>Stand-in only: a named grid line (Revit makes them with Grid.Create).</summary>
        public Grid(Document document, Curve curve, string name) : base(document)
        {
            Curve = curve;
            Name = name;
            Category = document.GetCategory(BuiltInCategory.OST_Grids);
        }

        public Curve Curve { get; }
    }

    public enum SectionType { None = -1, Header = 0, Body = 1, Summary = 2, Footer = 3 }

    public partial class ViewSchedule
    {
        private readonly List<List<string>> body = new List<List<string>>();

        /// <summary>Stand-in only: a schedule whose body is the given rows of cell texts, the heading row first.</summary>
        public ViewSchedule(Document document, string name, IEnumerable<IEnumerable<string>> rows) : this(document)
        {
            Name = name;
            body = rows.Select(r => r.ToList()).ToList();
        }

        public TableData GetTableData() => new TableData(body);

        public string GetCellText(SectionType sectionType, int row, int column)
            => sectionType == SectionType.Body && row < body.Count && column < body[row].Count ? body[row][column] : string.Empty;
    }

    public partial class TableData
    {
        private readonly List<List<string>> body;

        internal TableData(List<List<string>> body) { this.body = body; }

        public TableSectionData GetSectionData(SectionType sectionType)
            => new TableSectionData(sectionType == SectionType.Body ? body.Count : 0, sectionType == SectionType.Body && body.Count > 0 ? body.Max(r => r.Count) : 0);
    }

    public partial class TableSectionData
    {
        internal TableSectionData(int rows, int columns) { NumberOfRows = rows; NumberOfColumns = columns; }

        public int NumberOfRows { get; }

        public int NumberOfColumns { get; }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            // This stub makes a detail curve in any view without checking the view or the curve.
            // Revit refuses views where detail curves cannot be drawn, such as 3D views.
            document.AssertModifiable();
            return new DetailCurve(document, view, geometryCurve);
        }
    }
}
