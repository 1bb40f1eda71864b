// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB.FilteredElementCollector): filters the
// document's in-memory elements by class, category, type/instance and view.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        /// <summary>
        /// Any extraction works here with no filter applied, unlike Revit, which throws
        /// InvalidOperationException when a collector with no filter is read.
        /// </summary>
        public FilteredElementCollector(Document document)
        {
            elements = document.AllElements.ToList();
        }

        /// <summary>Elements owned by or shown in the view: the stand-in keeps everything that is not another view's own element.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            elements = document.AllElements.Where(e => e is not ElementType && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId)).ToList();
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> ids)
        {
            elements = ids.Select(document.GetElement).Where(e => e != null).ToList();
        }

        public FilteredElementCollector OfClass(Type type) { elements = elements.Where(type.IsInstanceOfType); return this; }

        public FilteredElementCollector OfCategory(BuiltInCategory category) => OfCategoryId(new ElementId(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) { elements = elements.Where(e => e.Category?.Id == categoryId); return this; }

        public FilteredElementCollector WhereElementIsNotElementType() { elements = elements.Where(e => e is not ElementType); return this; }

        public FilteredElementCollector WhereElementIsElementType() { elements = elements.Where(e => e is ElementType); return this; }

        public FilteredElementCollector Excluding(ICollection<ElementId> ids) { elements = elements.Where(e => !ids.Contains(e.Id)); return this; }

        public IList<Element> ToElements() => elements.ToList();

        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();

        public Element FirstElement() => elements.FirstOrDefault();

        public ElementId FirstElementId() => elements.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => elements.Count();

        public IEnumerator<Element> GetEnumerator() => elements.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
