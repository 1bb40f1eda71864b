// Stand-in for Autodesk Revit's API (what the model tells about itself): the document's categories as
// a list and a plan view's level (a definition's data type stands in Structure.RebarShape.cs).
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class Categories : IEnumerable<Category>
    {
        public IEnumerator<Category> GetEnumerator() => document.AllCategories.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Document
    {
        /// <summary>The categories made so far; the stand-in makes a built-in one on its first request.</summary>
        internal IEnumerable<Category> AllCategories => categories.Values;
    }

    public partial class View
    {
        /// <summary>The level a plan view is associated with; null for other views.</summary>
        public Level GenLevel { get; set; }
    }
}
