// Stand-in for Autodesk Revit's API (Autodesk.Revit.UI): the host's application, document, ribbon,
// external commands and events. Nothing is drawn: the ribbon keeps what was added to it.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public partial class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public partial class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; }

        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>
        /// The handle is always zero in this stub, whereas Revit gives the handle of its main
        /// window.
        /// </summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }

    public partial class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }

        public Selection.Selection Selection { get; }

        public View ActiveView { get => Document.ActiveView; set => Document.ActiveView = value; }

        /// <summary>The stand-in has no window to zoom; it only records what was asked to be shown.</summary>
        public void ShowElements(ICollection<ElementId> ids) => ShownElementIds = ids.ToList();

        public void ShowElements(ElementId id) => ShownElementIds = new List<ElementId> { id };

        public IList<ElementId> ShownElementIds { get; private set; } = new List<ElementId>();

        /// <summary>
        /// This empty body redraws nothing, where Revit refreshes the active view's display.
        /// </summary>
        public void RefreshActiveView() { }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element element);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>
    /// The user's selection. The stand-in has no one to pick: Pick* take what is already selected (through
    /// SetElementIds) and pass the filter, and cancel as a person pressing Esc would when nothing is there.
    /// </summary>
    public partial class Selection
    {
        private readonly Document document;
        private List<ElementId> ids = new List<ElementId>();

        public Selection(Document document) { this.document = document; }

        /// <summary>Stand-in only: the point PickPoint answers with.</summary>
        public XYZ NextPickedPoint { get; set; }

        public ICollection<ElementId> GetElementIds() => ids.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => ids = elementIds.ToList();

        private IEnumerable<Element> Candidates(ISelectionFilter filter)
            => ids.Select(document.GetElement).Where(e => e != null && (filter == null || filter.AllowElement(e)));

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            // objectType and prompt are ignored here: a face, edge or point pick still yields a
            // reference to the whole first selected element that passes the filter. Revit lets the
            // user pick that kind of object and shows the prompt.
            Element element = Candidates(filter).FirstOrDefault() ?? throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return new Reference(element);
        }

        public Reference PickObject(ObjectType objectType, string prompt) => PickObject(objectType, null, prompt);

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, null);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            List<Reference> picked = Candidates(filter).Select(e => new Reference(e)).ToList();
            if (picked.Count == 0) throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return picked;
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter filter) => PickObjects(objectType, filter, null);

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter, string prompt) => Candidates(filter).ToList();

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter) => Candidates(filter).ToList();

        public XYZ PickPoint(string prompt) => NextPickedPoint ?? throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");

        public XYZ PickPoint() => PickPoint(null);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class ElementSet : System.Collections.IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public void Insert(Element element) => items.Add(element);
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }

        public ElementId ElementId { get; }

        public ElementId LinkedElementId { get; set; } = ElementId.InvalidElementId;

        public XYZ GlobalPoint { get; set; }
    }
}
