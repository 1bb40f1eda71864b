// Stand-in for Revit's API (painted faces, transaction groups): the document records which faces carry
// which paint.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private readonly Dictionary<(ElementId, Face), ElementId> paints = new Dictionary<(ElementId, Face), ElementId>();

        public void Paint(ElementId elementId, Face face, ElementId materialId)
        {
            AssertModifiable();
            paints[(elementId, face)] = materialId;
        }

        public void RemovePaint(ElementId elementId, Face face)
        {
            AssertModifiable();
            paints.Remove((elementId, face));
        }

        public bool IsPainted(ElementId elementId, Face face) => paints.ContainsKey((elementId, face));

        public Element GetElement(Reference reference) => GetElement(reference?.ElementId);
    }

    public partial class Element
    {
        /// <summary>The geometry the reference points at; the stand-in's picks point at elements, so this is the element's first face.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference)
            => GeometryObjects.OfType<Solid>().SelectMany(s => s.Faces).FirstOrDefault();
    }

    public partial class TransactionGroup : IDisposable
    {
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) { }

        public TransactionGroup(Document document, string name) { Name = name; }

        public string Name { get; private set; }

        public TransactionStatus Start() => status = TransactionStatus.Started;

        public TransactionStatus Start(string name) { Name = name; return Start(); }

        /// <summary>Ends the group, its transactions merged into one (the stand-in keeps no undo record).</summary>
        public TransactionStatus Assimilate() => status = TransactionStatus.Committed;

        public TransactionStatus Commit() => status = TransactionStatus.Committed;

        public TransactionStatus RollBack() => status = TransactionStatus.RolledBack;

        public TransactionStatus GetStatus() => status;

        public bool HasStarted() => status == TransactionStatus.Started;

        public void Dispose() { if (status == TransactionStatus.Started) RollBack(); }
    }
}
