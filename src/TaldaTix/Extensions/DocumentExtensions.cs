/*
 * Lets a Document be asked for the elements of its active view, a lookup handed to
 * GetElementBaseUtils.
 */
using Autodesk.Revit.DB;
using TaldaTix.Helper.RevitUtils;

namespace TaldaTix.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>The elements of the active view.</summary>
        public static IList<Element> GetElementsInView(this Document doc)
        {
            return GetElementBaseUtils.GetElementsInView(doc);
        }
    }
}
