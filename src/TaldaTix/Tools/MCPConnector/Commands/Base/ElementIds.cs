using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace TaldaTix.Tools.MCPConnector.Commands.Base
{
    /// <summary>
    /// Element ids as the AI client sends them: one id or a list, each a JSON string or number
    /// (64-bit, Revit 2024+). Ids that name no element of the document are left out.
    /// </summary>
    public static class ElementIds
    {
        public static List<ElementId> Read(JsonElement data, Document doc, string key)
        {
            var ids = new List<ElementId>();
            if (data.ValueKind != JsonValueKind.Object || !data.TryGetProperty(key, out var value))
                return ids;

            IEnumerable<JsonElement> items = value.ValueKind == JsonValueKind.Array
                ? value.EnumerateArray()
                : new[] { value };

            foreach (var item in items)
            {
                long id;
                bool parsed = item.ValueKind == JsonValueKind.Number
                    ? item.TryGetInt64(out id)
                    : long.TryParse(item.ValueKind == JsonValueKind.String ? item.GetString() : null, NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
                if (!parsed)
                    continue;

                var elementId = From(id);
                if (doc.GetElement(elementId) != null && !ids.Contains(elementId))
                    ids.Add(elementId);
            }

            return ids;
        }

        public static string Text(ElementId id)
        {
            return id.Value.ToString(CultureInfo.InvariantCulture);
        }

        public static ElementId From(long value)
        {
            return new ElementId(value);
        }
    }
}
