// Stand-in for Revit's API (the shared parameter file's groups and definitions, category sets and
// instance bindings): groups and definitions are read from the file the application names and written
// back to it in Revit's format when created; a binding gives the elements of its categories the parameter.
using System.Collections;
using System.IO;

namespace Autodesk.Revit.DB
{
    public partial class ForgeTypeId
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }

        public string TypeId { get; }

        public override bool Equals(object obj) => obj is ForgeTypeId o && o.TypeId == TypeId;

        public override int GetHashCode() => TypeId?.GetHashCode() ?? 0;
    }

    public static partial class SpecTypeId
    {
        public static ForgeTypeId Area { get; } = new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
    }

    public static partial class GroupTypeId
    {
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
    }

    public partial class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType) { Name = name; DataType = dataType; }

        public string Name { get; set; }
        public ForgeTypeId DataType { get; set; }
        public string Description { get; set; } = string.Empty;
        public Guid GUID { get; set; } = Guid.NewGuid();
        public bool UserModifiable { get; set; } = true;
    }

    public partial class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid, string dataType, string description, bool userModifiable, bool visible) : base(name)
        {
            GUID = guid;
            DataTypeName = dataType;
            Description = description;
            UserModifiable = userModifiable;
            Visible = visible;
        }

        public Guid GUID { get; }
        internal string Description { get; }
        internal bool UserModifiable { get; }
        internal bool Visible { get; }
        internal string DataTypeName { get; }
    }

    public partial class DefinitionFile
    {
        private DefinitionGroups groups;

        public DefinitionGroups Groups => groups ??= DefinitionGroups.Read(this);

        /// <summary>Writes the groups and definitions back to the file, as Revit does after each creation.</summary>
        internal void Save()
        {
            List<string> lines = new List<string>
            {
                "# This is a Revit shared parameter file.",
                "# Do not edit manually.",
                "*META\tVERSION\tMINVERSION",
                "META\t2\t1",
                "*GROUP\tID\tNAME"
            };
            lines.AddRange(Groups.Select(g => $"GROUP\t{g.Id}\t{g.Name}"));
            lines.Add("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOSHARED");
            foreach (DefinitionGroup g in Groups)
                lines.AddRange(g.Definitions.Cast<ExternalDefinition>().Select(d =>
                    $"PARAM\t{d.GUID}\t{d.Name}\t{d.DataTypeName}\t\t{g.Id}\t{(d.Visible ? 1 : 0)}\t{d.Description}\t{(d.UserModifiable ? 1 : 0)}\t0"));
            File.WriteAllText(Filename, string.Join("\r\n", lines));
        }
    }

    public partial class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile file;
        private readonly List<DefinitionGroup> items = new List<DefinitionGroup>();

        private DefinitionGroups(DefinitionFile file) { this.file = file; }

        internal static DefinitionGroups Read(DefinitionFile file)
        {
            DefinitionGroups groups = new DefinitionGroups(file);
            string[] lines = File.ReadAllLines(file.Filename);
            foreach (string[] f in lines.Select(l => l.Split('\t')).Where(f => f[0] == "GROUP" && f.Length >= 3))
                groups.items.Add(new DefinitionGroup(file, int.Parse(f[1]), f[2]));
            foreach (string[] f in lines.Select(l => l.Split('\t')).Where(f => f[0] == "PARAM" && f.Length >= 9))
            {
                DefinitionGroup group = groups.items.FirstOrDefault(g => g.Id.ToString() == f[5]);
                group?.Definitions.Items.Add(new ExternalDefinition(f[2], Guid.Parse(f[1]), f[3], f[7], f[8] == "1", f[6] == "1"));
            }
            return groups;
        }

        public DefinitionGroup Create(string name)
        {
            if (items.Any(g => g.Name == name)) throw new Exceptions.ArgumentException("A group of that name already exists.");
            DefinitionGroup group = new DefinitionGroup(file, items.Select(g => g.Id).DefaultIfEmpty(0).Max() + 1, name);
            items.Add(group);
            file.Save();
            return group;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, int id, string name)
        {
            Id = id;
            Name = name;
            Definitions = new Definitions(file);
        }

        internal int Id { get; }

        public string Name { get; }

        public Definitions Definitions { get; }
    }

    public partial class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionFile file;
        internal readonly List<Definition> Items = new List<Definition>();

        internal Definitions(DefinitionFile file) { this.file = file; }

        /// <summary>A new definition in the group; Revit refuses a name or GUID the file already has.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (file.Groups.SelectMany(g => g.Definitions.Items).Cast<ExternalDefinition>().Any(d => d.GUID == options.GUID || d.Name == options.Name))
                throw new Exceptions.ArgumentException("The shared parameter file already has a parameter of that name or GUID.");
            string dataType = options.DataType == SpecTypeId.Area ? "AREA" : "TEXT";
            ExternalDefinition definition = new ExternalDefinition(options.Name, options.GUID, dataType, options.Description, options.UserModifiable, true);
            Items.Add(definition);
            file.Save();
            return definition;
        }

        public IEnumerator<Definition> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public partial class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> items = new List<Category>();

        public bool Insert(Category category)
        {
            if (category == null || items.Contains(category)) return false;
            items.Add(category);
            return true;
        }

        public bool Contains(Category category) => items.Any(c => c.Id == category?.Id);

        public IEnumerator<Category> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) { Categories = categories; }

        public CategorySet Categories { get; }
    }

    public partial class BindingMap
    {
        internal Document Document;

        /// <summary>Binds the definition; the elements of the binding's categories get the parameter. False when it is bound already.</summary>
        public bool Insert(Definition key, Binding item, ForgeTypeId parameterGroup)
        {
            if (key == null || Entries.Any(e => e.Key == key || e.Key.Name == key.Name)) return false;
            Document?.AssertModifiable();
            Entries.Add(new KeyValuePair<Definition, Binding>(key, item));
            foreach (Element element in Document?.AllElements.ToList() ?? new List<Element>()) Apply(element);
            return true;
        }

        /// <summary>Stand-in only: gives the element the bound parameters of its category it does not have yet.</summary>
        internal void Apply(Element element)
        {
            if (element is ElementType) return;
            foreach (var (definition, binding) in Entries)
            {
                if (binding is not InstanceBinding instance || !instance.Categories.Contains(element.Category)) continue;
                if (element.LookupParameter(definition.Name) != null) continue;
                ExternalDefinition external = definition as ExternalDefinition;
                element.AddParameter(definition.Name, external?.DataTypeName == "AREA" ? StorageType.Double : StorageType.String, null, BuiltInParameter.INVALID, external?.GUID);
            }
        }
    }


    public partial class Categories
    {
        private readonly Document document;

        internal Categories(Document document) { this.document = document; }

        public Category this[BuiltInCategory category] => document.GetCategory(category);
    }

    public partial class Document
    {
        private DocumentSettings settings;

        public DocumentSettings Settings => settings ??= new DocumentSettings(this);

        /// <summary>Revit's Autodesk.Revit.DB.Settings; nested here so that it does not hide TaldaTix's own Settings where both namespaces are used.</summary>
        public partial class DocumentSettings
        {
            internal DocumentSettings(Document document) { Categories = new Categories(document); }

            public Categories Categories { get; }
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        private Creation.Application create;

        public Creation.Application Create => create ??= new Creation.Application();

        public string CurrentUserAddinsLocation { get; set; } = Path.Combine(Path.GetTempPath(), "Autodesk", "Revit", "Addins", "2025");
    }
}
