// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB.ExtensibleStorage): schemas live in one
// session-wide registry, as in Revit; each element keeps its entities (one per schema) in memory.
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public, Vendor, Application }

    public partial class Schema
    {
        private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> fields = new List<Field>();

        internal Schema(Guid guid) { GUID = guid; }

        public Guid GUID { get; }

        public string SchemaName { get; internal set; }

        public string Documentation { get; internal set; }

        /// <summary>
        /// Read and write access levels are stored but never checked here, whereas Revit limits
        /// vendor and application schemas to their owners.
        /// </summary>
        public AccessLevel ReadAccessLevel { get; internal set; }

        public AccessLevel WriteAccessLevel { get; internal set; }

        public static Schema Lookup(Guid guid) => registry.TryGetValue(guid, out Schema schema) ? schema : null;

        public static IList<Schema> ListSchemas() => registry.Values.ToList();

        public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => fields.ToList();

        internal void AddField(Field field) => fields.Add(field);

        internal static void Register(Schema schema) => registry[schema.GUID] = schema;

        internal static void Erase(Schema schema) => registry.Remove(schema.GUID);
    }

    public partial class SchemaBuilder
    {
        private readonly Schema schema;

        public SchemaBuilder(Guid guid) { schema = new Schema(guid); }

        public void SetSchemaName(string schemaName) => schema.SchemaName = schemaName;

        public void SetDocumentation(string documentation) => schema.Documentation = documentation;

        public void SetReadAccessLevel(AccessLevel level) => schema.ReadAccessLevel = level;

        public void SetWriteAccessLevel(AccessLevel level) => schema.WriteAccessLevel = level;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            // Neither the field type nor the name is checked, and the returned builder is not tied
            // to the field, whereas Revit rejects unsupported field types.
            schema.AddField(new Field(schema, fieldName, fieldType));
            return new FieldBuilder();
        }

        public Schema Finish()
        {
            if (Schema.Lookup(schema.GUID) != null) throw new Exceptions.InvalidOperationException("A schema with this GUID already exists.");
            Schema.Register(schema);
            return schema;
        }
    }

    public partial class FieldBuilder { }

    public partial class Field
    {
        internal Field(Schema schema, string fieldName, Type valueType) { Schema = schema; FieldName = fieldName; ValueType = valueType; }

        public Schema Schema { get; }

        public string FieldName { get; }

        public Type ValueType { get; }
    }

    public partial class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An invalid entity, as Element.GetEntity answers for a schema the element has no entity of.</summary>
        public Entity() { }

        public Entity(Schema schema) { Schema = schema; }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<FieldType>(Field field, FieldType value)
        {
            // Only the field's schema is compared; the value's type is not checked against
            // field.ValueType, whereas Revit rejects a type that does not match the field.
            if (field == null || field.Schema != Schema) throw new Exceptions.ArgumentException("The field does not belong to the entity's schema.");
            values[field.FieldName] = value;
        }

        public FieldType Get<FieldType>(Field field)
        {
            if (field == null || field.Schema != Schema) throw new Exceptions.ArgumentException("The field does not belong to the entity's schema.");
            return values.TryGetValue(field.FieldName, out object value) ? (FieldType)value : default;
        }

        internal Entity Copy()
        {
            Entity copy = new Entity(Schema);
            foreach (KeyValuePair<string, object> item in values) copy.values[item.Key] = item.Value;
            return copy;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        public Entity GetEntity(Schema schema) => entities.TryGetValue(schema.GUID, out Entity entity) ? entity.Copy() : new Entity();

        public void SetEntity(Entity entity)
        {
            if (!entity.IsValid()) throw new Exceptions.ArgumentException("The entity is not valid.");
            Document?.AssertModifiable();
            entities[entity.Schema.GUID] = entity.Copy();
        }

        internal bool EraseEntity(Schema schema) => entities.Remove(schema.GUID);
    }

    public partial class ProjectInfo : Element
    {
        public ProjectInfo(Document document) : base(document) { }
    }

    public partial class Document
    {
        private ProjectInfo projectInformation;

        /// <summary>The project information element; the stand-in makes it on first request.</summary>
        public ProjectInfo ProjectInformation => projectInformation ??= new ProjectInfo(this);

        public void EraseSchemaAndAllEntities(Schema schema)
        {
            AssertModifiable();
            foreach (Element element in AllElements) element.EraseEntity(schema);
            Schema.Erase(schema);
        }
    }
}
