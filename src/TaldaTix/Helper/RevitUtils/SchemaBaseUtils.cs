using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>Project data kept in extensible storage: a schema of string fields, its entity on the project information element.</summary>
    public static class SchemaBaseUtils
    {
        public static Schema GetSchema(string schemaName)
        {
            return Schema.ListSchemas().FirstOrDefault(a => a.SchemaName == schemaName);
        }

        public static bool SchemaExist(string schemaName)
        {
            return GetSchema(schemaName) != null;
        }

        public static Schema CreateSchema(string schemaName, string documentation, List<string> fieldNames)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(Guid.NewGuid());
            schemaBuilder.SetSchemaName(schemaName);
            schemaBuilder.SetDocumentation(documentation);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            foreach (string fieldName in fieldNames)
            {
                schemaBuilder.AddSimpleField(fieldName, typeof(string));
            }
            return schemaBuilder.Finish();
        }

        /// <summary>Writes the values, field name → value, into an entity of the schema on the project information (needs an open transaction).</summary>
        public static void AddSchemaEntityToProject(Schema schema, Document doc, Dictionary<string, string> data)
        {
            Entity entity = new Entity(schema);
            foreach (KeyValuePair<string, string> item in data)
            {
                entity.Set(schema.GetField(item.Key), item.Value);
            }
            doc.ProjectInformation.SetEntity(entity);
        }
    }
}
