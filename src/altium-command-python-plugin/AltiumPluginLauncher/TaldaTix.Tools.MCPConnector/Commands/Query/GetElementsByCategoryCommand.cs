/*
 * Lists the non-type elements of the active document whose category name equals the requested one.
 * For each it returns the id and name, the type and family names, and the level where found, plus
 * the count and the echoed category. The whole document is scanned and filtered in memory, and any
 * exception becomes an error result.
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
    /// Command for getting elements by category
    /// </summary>
    public class GetElementsByCategoryCommand : RevitMCPCommandBase
    {
        /// <summary>
        /// Gets elements by category
        /// </summary>
        /// <param name="uiApp">Revit UI application</param>
        /// <param name="data">Command parameters</param>
        /// <returns>Command result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            // Exceptions anywhere below, including GetString on a non-string category value, end
            // up as an error result rather than escaping.
            try
            {
                // 检查是否有活动的文档
                if (!IsDocumentAvailable(uiApp, out var errorResponse))
                    return errorResponse;
                
                // 检查参数
                if (!data.TryGetProperty("category", out JsonElement categoryElement))
                {
                    // A missing category parameter is an error; there is no fallback to all
                    // categories.
                    return CreateErrorResult("缺少类别参数");
                }
                
                // 获取参数值
                string categoryName = categoryElement.GetString();
                
                // 获取文档
                Document doc = uiApp.ActiveUIDocument.Document;
                
                // 创建元素收集器
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType();
                
                // 过滤类别
                List<Dictionary<string, object>> elements = new List<Dictionary<string, object>>();
                
                // Every instance element in the document is visited, so the cost grows with model
                // size whatever the category.
                foreach (Element element in collector)
                {
                    // The comparison is exact and case-sensitive; elements with no category are
                    // never returned.
                    if (element.Category != null && element.Category.Name == categoryName)
                    {
                        // 创建包含元素信息的字典
                        var elementInfo = new Dictionary<string, object>
                        {
                            { "id", element.Id.Value.ToString() },
                            { "name", element.Name ?? "Unnamed" }
                        };
                        
                        // 添加类型信息（如果有）
                        if (doc.GetElement(element.GetTypeId()) is ElementType type)
                        {
                            // typeName and familyName are present only when the type id resolves
                            // to an ElementType.
                            elementInfo["typeName"] = type.Name;
                            elementInfo["familyName"] = type.FamilyName ?? "Unknown";
                        }
                        
                        // 添加标高信息（如果有）
                        if (element.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM) != null)
                        {
                            var levelParam = element.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                            // When the family level parameter exists but has no display string, no
                            // level is reported, and the LevelId fallback is not tried because it
                            // sits in the else branch.
                            if (levelParam.AsValueString() != null)
                            {
                                elementInfo["level"] = levelParam.AsValueString();
                            }
                        }
                        else if (element.LevelId != null && element.LevelId != ElementId.InvalidElementId)
                        {
                            // Reached only for elements without the family level parameter; an id
                            // that does not resolve to a Level adds no level key.
                            var level = doc.GetElement(element.LevelId) as Level;
                            if (level != null)
                            {
                                elementInfo["level"] = level.Name;
                            }
                        }
                        
                        // 添加到列表中
                        elements.Add(elementInfo);
                    }
                }
                
                // 返回结果
                return new Dictionary<string, object>
                {
                    { "elements", elements },
                    { "count", elements.Count },
                    { "category", categoryName },
                    { "success", true }
                };
            }
            catch (Exception ex)
            {
                return CreateErrorResult($"按类别获取元素失败: {ex.Message}");
            }
        }
    }
} 
