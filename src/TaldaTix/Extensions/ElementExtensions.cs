using Autodesk.Revit.DB;

namespace TaldaTix.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>The value of the element's built-in parameter (int, double, string or ElementId as stored), or null when it has none.</summary>
        public static object GetParameterValueFromBuiltinParameter(this Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || !parameter.HasValue) return null;
            switch (parameter.StorageType)
            {
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.String: return parameter.AsString();
                case StorageType.ElementId: return parameter.AsElementId();
                default: return null;
            }
        }

        /// <summary>The element's family and type as Revit shows them ("Family: Type"), or an empty text when it has no type.</summary>
        public static string FindFamilyTypesByElement(this Element element)
        {
            ElementType type = element.Document?.GetElement(element.GetTypeId()) as ElementType;
            if (type == null) return string.Empty;
            return string.IsNullOrEmpty(type.FamilyName) ? type.Name : $"{type.FamilyName}: {type.Name}";
        }
    }
}
