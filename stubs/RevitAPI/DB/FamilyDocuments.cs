// Stand-in for Revit's API (new family documents, saving, free-form elements): a family document is a
// document like any other; saving records the path.
using System.IO;

namespace Autodesk.Revit.DB
{
    public partial class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public partial class Document
    {
        /// <summary>No file format here: writes the document's title as the plainest file that stands for it, and records the path.</summary>
        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (!options.OverwriteExistingFile && File.Exists(filepath)) throw new Exceptions.InvalidOperationException("The file already exists.");
            File.WriteAllText(filepath, Title);
            PathName = filepath;
        }

        public bool Close(bool saveModified) => true;
    }

    public partial class FreeFormElement : Element
    {
        private FreeFormElement(Document document) : base(document) { }

        public static FreeFormElement Create(Document document, Solid solid)
        {
            document.AssertModifiable();
            if (!document.IsFamilyDocument) throw new Exceptions.InvalidOperationException("The document is not a family document.");
            FreeFormElement element = new FreeFormElement(document);
            element.GeometryObjects.Add(solid);
            return element;
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>A new, empty family document made from the template file.</summary>
        public DB.Document NewFamilyDocument(string templateFileName)
        {
            if (!File.Exists(templateFileName)) throw new Exceptions.ArgumentException("The family template file does not exist.");
            return new DB.Document(Path.GetFileNameWithoutExtension(templateFileName)) { IsFamilyDocument = true, Application = this };
        }
    }
}
