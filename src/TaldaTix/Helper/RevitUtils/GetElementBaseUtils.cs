using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    public static class GetElementBaseUtils
    {
        private const double ContactTolerance = 1e-6;

        /// <summary>The elements among the ids whose bounding box meets the element's.</summary>
        public static IList<Element> GetElementContact(Element element, List<ElementId> elementIds, Document doc)
        {
            BoundingBoxIntersectsFilter filter = ContactFilter(element);
            if (filter == null || elementIds.Count == 0) return new List<Element>();
            return new FilteredElementCollector(doc, elementIds).WherePasses(filter).ToElements();
        }

        /// <summary>
        /// The elements whose bounding box meets the element's, the element itself included; they are sought
        /// in the linked model the element comes from (docLink) or else in the document.
        /// </summary>
        public static List<Element> GetElementContact(Element element, Document doc, Document docLink)
        {
            BoundingBoxIntersectsFilter filter = ContactFilter(element);
            if (filter == null) return new List<Element>();
            return new FilteredElementCollector(docLink ?? doc).WhereElementIsNotElementType().WherePasses(filter).ToElements().ToList();
        }

        public static IList<Element> GetElementsInView(Document doc)
        {
            return new FilteredElementCollector(doc, doc.ActiveView.Id).ToElements();
        }

        public static IList<Element> GetInstanceElementsInView(Document doc)
        {
            return new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType().ToElements();
        }

        private static BoundingBoxIntersectsFilter ContactFilter(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null) return null;
            return new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), ContactTolerance);
        }
    }
}
