// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB.Document and transactions): the document keeps
// its elements in memory; changes need an open transaction, as in Revit.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        private readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();
        private long nextId = 1000;
        internal int OpenTransactions;

        public Document(string title = "Project1")
        {
            Title = title;
        }

        public string Title { get; set; }

        public string PathName { get; set; } = string.Empty;

        public bool IsFamilyDocument { get; set; }

        public bool IsModifiable => OpenTransactions > 0;

        public bool IsReadOnly { get; set; }

        public View ActiveView { get; set; }

        public ApplicationServices.Application Application { get; set; } = new ApplicationServices.Application();

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id, out Element e) ? e : null;

        public Element GetElement(string uniqueId) => elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public ICollection<ElementId> Delete(ElementId id)
        {
            AssertModifiable();
            // Only the given element is removed, and an unknown id gives an empty list; Revit also
            // deletes the elements that depend on it and returns their ids.
            if (!elements.Remove(id, out Element element)) return new List<ElementId>();
            element.Document = null;
            return new List<ElementId> { id };
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => ids.ToList().SelectMany(Delete).ToList();

        /// <summary>
        /// Empty in this stub, while Revit updates the model's derived geometry here.
        /// </summary>
        public void Regenerate() { }

        /// <summary>The category of a built-in kind; the stand-in makes it on first request.</summary>
        public Category GetCategory(BuiltInCategory category)
        {
            if (!categories.TryGetValue(category, out Category c))
            {
                c = new Category(new ElementId(category), category.ToString().Replace("OST_", string.Empty));
                categories[category] = c;
            }
            return c;
        }

        internal IEnumerable<Element> AllElements => elements.Values;

        internal void AddElement(Element element)
        {
            element.Id = new ElementId(nextId++);
            elements[element.Id] = element;
        }

        internal void AssertModifiable()
        {
            if (!IsModifiable) throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
        }
    }

    public partial class Transaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document) { this.document = document; }

        public Transaction(Document document, string name) { this.document = document; Name = name; }

        public string Name { get; private set; }

        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            // A plain counter, so a second transaction can start on the document while one is
            // open; Revit throws there.
            document.OpenTransactions++;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name) { Name = name; return Start(); }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        /// <summary>Ends the transaction; the stand-in keeps no undo record, so a roll-back only closes it.</summary>
        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public TransactionStatus GetStatus() => status;

        public bool HasStarted() => status == TransactionStatus.Started;

        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        private TransactionStatus End(TransactionStatus end)
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            document.OpenTransactions--;
            return status = end;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public partial class SubTransaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { this.document = document; }

        public TransactionStatus Start()
        {
            document.AssertModifiable();
            return status = TransactionStatus.Started;
        }

        /// <summary>
        /// Commit and RollBack only set the status, with no check that Start ran, unlike Revit,
        /// which throws for a sub-transaction that was not started.
        /// </summary>
        public TransactionStatus Commit() => status = TransactionStatus.Committed;

        public TransactionStatus RollBack() => status = TransactionStatus.RolledBack;

        public TransactionStatus GetStatus() => status;

        public bool HasStarted() => status == TransactionStatus.Started;

        public void Dispose() { if (status == TransactionStatus.Started) RollBack(); }
    }

    public partial class View : Element
    {
        public View(Document document, ViewType viewType) : base(document) { ViewType = viewType; }

        public ViewType ViewType { get; set; }

        public bool IsTemplate { get; set; }

        public int Scale { get; set; } = 100;

        public XYZ ViewDirection { get; set; } = XYZ.BasisZ.Negate();

        public XYZ UpDirection { get; set; } = XYZ.BasisY;

        public XYZ RightDirection { get; set; } = XYZ.BasisX;

        public XYZ Origin { get; set; } = XYZ.Zero;
    }
}
