// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB parameters): a typed value store on an element.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public abstract partial class Definition
    {
        protected Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public partial class InternalDefinition : Definition
    {
        public InternalDefinition(string name, StorageType storageType) : base(name) { StorageType = storageType; }
        public StorageType StorageType { get; }
    }

    public partial class Parameter
    {
        private object value;

        internal Parameter(Element element, InternalDefinition definition, BuiltInParameter builtIn, Guid? guid)
        {
            Element = element;
            Definition = definition;
            BuiltIn = builtIn;
            if (guid.HasValue) { IsShared = true; GUID = guid.Value; }
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public BuiltInParameter BuiltIn { get; }

        /// <summary>
        /// For a parameter that is not built in, the stub derives the id from the hash of the
        /// definition name, while Revit gives the id of the parameter's own element.
        /// </summary>
        public ElementId Id => new ElementId(BuiltIn != BuiltInParameter.INVALID ? (long)BuiltIn : Definition.Name.GetHashCode());

        public StorageType StorageType => ((InternalDefinition)Definition).StorageType;

        public bool IsShared { get; }

        public Guid GUID { get; }

        public bool IsReadOnly { get; set; }

        public bool HasValue => value != null;

        public string AsString() => StorageType == StorageType.String ? (string)value : null;

        public double AsDouble() => value is double d ? d : 0;

        public int AsInteger() => value is int i ? i : 0;

        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as Revit shows it; the stand-in formats numbers plainly (no unit conversion).</summary>
        public string AsValueString() => StorageType switch
        {
            StorageType.Double => HasValue ? AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture) : null,
            StorageType.Integer => HasValue ? AsInteger().ToString() : null,
            StorageType.ElementId => HasValue ? (Element.Document?.GetElement(AsElementId())?.Name ?? AsElementId().ToString()) : null,
            _ => AsString()
        };

        public bool Set(string v) => StorageType == StorageType.String && SetValue(v);
        public bool Set(double v) => StorageType == StorageType.Double && SetValue(v);
        public bool Set(int v) => StorageType == StorageType.Integer ? SetValue(v) : StorageType == StorageType.Double && SetValue((double)v);
        public bool Set(ElementId v) => StorageType == StorageType.ElementId && SetValue(v);

        /// <summary>
        /// Revit reads the text in the project's display units; this stub accepts only a plain
        /// invariant-culture number for a double (text with a unit mark fails) and, unlike the
        /// numeric cases, also stores text on a string parameter.
        /// </summary>
        public bool SetValueString(string text)
        {
            if (StorageType == StorageType.Double && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d)) return SetValue(d);
            if (StorageType == StorageType.Integer && int.TryParse(text, out int i)) return SetValue(i);
            return StorageType == StorageType.String && SetValue(text);
        }

        internal bool SetValue(object v, bool inTransaction = true)
        {
            if (IsReadOnly && inTransaction) return false;
            if (inTransaction) Element.Document?.AssertModifiable();
            value = v;
            return true;
        }
    }

    public partial class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> items;
        internal ParameterSet(List<Parameter> items) { this.items = items.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public IEnumerator<Parameter> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
