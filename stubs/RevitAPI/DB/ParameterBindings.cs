// Stand-in for Autodesk Revit's API (project parameter bindings and the shared parameter file): the
// document's binding map is an in-memory list; the shared parameter file is the one the application names.
using System.IO;

namespace Autodesk.Revit.DB
{
    public abstract partial class Binding { }

    public abstract partial class ElementBinding : Binding { }

    public partial class BindingMap
    {
        internal readonly List<KeyValuePair<Definition, Binding>> Entries = new List<KeyValuePair<Definition, Binding>>();

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(Entries);
    }

    public partial class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, Binding>> entries;
        private int index = -1;

        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> entries) { this.entries = entries.ToList(); }

        public Definition Key => entries[index].Key;

        public object Current => entries[index].Value;

        public bool MoveNext() => ++index < entries.Count;

        public void Reset() => index = -1;
    }

    public partial class Document
    {
        private BindingMap parameterBindings;

        public BindingMap ParameterBindings => parameterBindings ??= new BindingMap { Document = this };
    }

    public partial class DefinitionFile
    {
        internal DefinitionFile(string filename) { Filename = filename; }

        public string Filename { get; }
    }

    public partial class Element
    {
        /// <summary>The element's parameter of that definition; the stand-in matches definitions by name.</summary>
        public Parameter get_Parameter(Definition definition) => parameters.FirstOrDefault(p => p.Definition == definition || p.Definition.Name == definition?.Name);
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>The shared parameter file the application names, or null when it names none or the file is missing.</summary>
        public DB.DefinitionFile OpenSharedParameterFile()
            => !string.IsNullOrEmpty(SharedParametersFilename) && File.Exists(SharedParametersFilename) ? new DB.DefinitionFile(SharedParametersFilename) : null;
    }
}
