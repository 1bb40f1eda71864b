/*
 * Searches the active document's non-type elements with two optional filters: an exact category
 * name, and a parameter name plus a value substring. It returns the matching elements with id,
 * name, type name, level and the search terms, together with the count and the criteria received.
 * With no filters every non-type element is returned. All checks happen in one pass over a
 * FilteredElementCollector, and any exception becomes an error result.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Query
{
    /// <summary>
    /// Command for searching elements by parameter
    /// </summary>
    public class SearchElementsCommand : RevitMCPCommandBase
    {
        /// <summary>
        /// Searches Revit elements based on specified criteria
        /// </summary>
        /// <param name="uiApp">Revit UI application</param>
        /// <param name="data">Command parameters</param>
        /// <returns>Command execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            // Exceptions such as GetString on a non-string filter value are caught below and
            // reported as an error result.
            try
            {
                // Check if there's an active document
                if (!IsDocumentAvailable(uiApp, out var errorResponse))
                    return errorResponse;
                
                // Get document
                Document doc = uiApp.ActiveUIDocument.Document;
                
                // Create element collector
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType();
                
                // Build search criteria for reporting
                Dictionary<string, string> searchCriteria = new Dictionary<string, string>();
                
                // Check if category filter exists
                string categoryFilter = null;
                if (data.TryGetProperty("category", out JsonElement categoryElement))
                {
                    categoryFilter = categoryElement.GetString();
                    // searchCriteria echoes every supplied filter, even one that ends up not
                    // filtering.
                    searchCriteria["category"] = categoryFilter;
                }
                
                // Check if parameter filter exists
                string parameterName = null;
                string parameterValue = null;
                
                // The parameter filter is applied only when both parameterName and parameterValue
                // are present; a name alone filters nothing but still tags each result with
                // foundParameter.
                if (data.TryGetProperty("parameterName", out JsonElement paramNameElement))
                {
                    parameterName = paramNameElement.GetString();
                    searchCriteria["parameterName"] = parameterName;
                }
                
                if (data.TryGetProperty("parameterValue", out JsonElement paramValueElement))
                {
                    parameterValue = paramValueElement.GetString();
                    searchCriteria["parameterValue"] = parameterValue;
                }
                
                // Filter elements by criteria
                List<Dictionary<string, object>> elements = new List<Dictionary<string, object>>();
                
                foreach (Element element in collector)
                {
                    // Apply category filter if specified
                    if (categoryFilter != null)
                    {
                        // The category match is exact and case-sensitive; uncategorized elements
                        // are skipped whenever a category is given.
                        if (element.Category == null || element.Category.Name != categoryFilter)
                            continue;
                    }
                    
                    // Apply parameter filter if specified
                    if (parameterName != null && parameterValue != null)
                    {
                        // Becomes true if any parameter with the requested name matches; an
                        // element can carry several parameters with the same name, and one match
                        // is enough.
                        bool paramMatch = false;
                        
                        // Check all parameters of the element
                        foreach (Parameter param in element.Parameters)
                        {
                            // Look for parameter by name
                            if (param.Definition.Name == parameterName && param.HasValue)
                            {
                                // Storage types not handled below leave an empty string, which
                                // matches only an empty search value.
                                string paramValueStr = "";
                                
                                // Get parameter value based on its type
                                switch (param.StorageType)
                                {
                                    case StorageType.String:
                                        paramValueStr = param.AsString() ?? "";
                                        break;
                                    // Integers are compared in their raw numeric form, not as
                                    // displayed text.
                                    case StorageType.Integer:
                                        paramValueStr = param.AsInteger().ToString();
                                        break;
                                    // Doubles are matched against the display string with units
                                    // when Revit provides one, otherwise against the raw internal
                                    // number; e.g. a value displayed as "1200 mm" matches a search
                                    // for "200".
                                    case StorageType.Double:
                                        // Try to get formatted value first (with units)
                                        paramValueStr = param.AsValueString() ?? param.AsDouble().ToString();
                                        break;
                                    // Element-id parameters are matched on the name of the element
                                    // they point to; an unresolved id gives an empty string.
                                    case StorageType.ElementId:
                                        paramValueStr = doc.GetElement(param.AsElementId())?.Name ?? "";
                                        break;
                                }
                                
                                // Check if parameter value contains search value (case insensitive)
                                if (paramValueStr.IndexOf(parameterValue, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    // The match is a case-insensitive substring test, so an empty
                                    // search value matches every element that has a valued
                                    // parameter of that name.
                                    paramMatch = true;
                                    // Stops scanning the element's remaining parameters once one
                                    // matches.
                                    break;
                                }
                            }
                        }
                        
                        // Skip this element if parameter doesn't match
                        if (!paramMatch)
                            continue;
                    }
                    
                    // Create element info dictionary
                    var elementInfo = new Dictionary<string, object>
                    {
                        { "id", element.Id.Value.ToString() },
                        { "name", element.Name ?? "Unnamed" }
                    };
                    
                    // Add type info if available
                    if (doc.GetElement(element.GetTypeId()) is ElementType type)
                    {
                        // typeName is omitted when the type id does not resolve to an ElementType,
                        // for example when the element has no type.
                        elementInfo["typeName"] = type.Name;
                    }
                    
                    // Add level info if available
                    if (element.LevelId != null && element.LevelId != ElementId.InvalidElementId)
                    {
                        // Level comes only from LevelId here; the family level parameter is not
                        // consulted.
                        var level = doc.GetElement(element.LevelId) as Level;
                        if (level != null)
                        {
                            elementInfo["level"] = level.Name;
                        }
                    }
                    
                    // Add found parameter info if used in search
                    if (parameterName != null)
                    {
                        // foundParameter and foundValue repeat the search terms, not the element's
                        // actual parameter value.
                        elementInfo["foundParameter"] = parameterName;
                        if (parameterValue != null)
                        {
                            elementInfo["foundValue"] = parameterValue;
                        }
                    }
                    
                    // Add to results
                    elements.Add(elementInfo);
                }
                
                // Return results
                return new Dictionary<string, object>
                {
                    { "elements", elements },
                    { "count", elements.Count },
                    { "searchCriteria", searchCriteria },
                    { "success", true }
                };
            }
            catch (Exception ex)
            {
                // The error carries the exception message after a fixed prefix.
                return CreateErrorResult($"搜索元素失败: {ex.Message}");
            }
        }
    }
}
