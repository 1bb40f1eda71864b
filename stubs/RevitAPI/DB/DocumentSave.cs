// Stand-in for Revit's API (Document.Save): no file format here; saving writes the plainest file that
// stands for the document at the path it already has, as SaveAs does.
using System.IO;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Saves the document to its path; like Revit, a document never saved has none to save to.</summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(PathName)) throw new Exceptions.InvalidOperationException("The document has not been saved before.");
            File.WriteAllText(PathName, Title);
        }
    }
}
