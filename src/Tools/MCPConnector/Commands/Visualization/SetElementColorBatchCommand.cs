/*
 * Applies per-view color overrides to Revit elements from a JSON command, or clears them. Execute
 * reads the active view and options, then opens one transaction and hands it to either
 * ResetAllOverrides or BatchSetOverrides. Each of these commits the transaction itself before it
 * returns. In batch mode, each request is resolved to element ids, either listed explicitly or
 * found by category plus parameter filters, and gets one shared OverrideGraphicSettings. Failures
 * are reported per request or skipped per element rather than aborting the batch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace TaldaTix.Tools.MCPConnector.Commands.Visualization;

public class SetElementColorBatchCommand : RevitMCPCommandBase
{
    public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
    {
        // When no document is available, the base-class result is returned unchanged and nothing
        // else runs.
        if (!IsDocumentAvailable(uiApp, out var earlyResult))
            return earlyResult;

        var doc = uiApp.ActiveUIDocument.Document;
        var view = doc.ActiveView;

        if (view == null)
        {
            return CreateErrorResult("当前文档没有激活的视图");
        }
        // 获取请求参数数组
        if (!data.TryGetProperty("requests", out JsonElement requestsArray) || requestsArray.ValueKind != JsonValueKind.Array)
        {
            return CreateErrorResult("参数中缺少 'requests' 数组");
        }

        // 获取模式：reset 时清除所有覆盖，否则批量设置
        string mode = "batch";
        if (data.TryGetProperty("mode", out JsonElement modeElement))
        {
            // Lower-casing makes the mode case-insensitive; any value other than "reset",
            // including null, falls through to batch mode.
            mode = modeElement.GetString()?.ToLower() ?? "batch";
        }

        bool useSolidFill = true;
        if (data.TryGetProperty("useSolidFill", out JsonElement solidFillElement))
        {
            useSolidFill = solidFillElement.GetBoolean();
        }

        FillPatternElement solidFillPattern = null;
        if (useSolidFill)
        {
            // The pattern is looked up once and shared by every request; if none is found it stays
            // null and requests get colored lines and pattern color without a fill pattern.
            solidFillPattern = GetSolidFillPattern(doc, "实线");
        }

        try
        {
            // One transaction covers the whole batch. If an exception escapes before a helper
            // commits, the using block disposes the uncommitted transaction and the catch below
            // turns the exception into an error result.
            using (Transaction trans = new Transaction(doc, "批量设置元素颜色覆盖"))
            {
                trans.Start();

                if (mode == "reset")
                {
                    // 重置模式：清除所有覆盖
                    return ResetAllOverrides(doc, view, trans);
                }

                // 批量设置模式
                return BatchSetOverrides(requestsArray, doc, view, solidFillPattern, trans);
            }
        }
        catch (Exception ex)
        {
            return CreateErrorResult($"批量设置元素颜色失败: {ex.Message}");
        }
    }

    /// <summary>
    /// 批量设置元素颜色覆盖
    /// </summary>
    private Dictionary<string, object> BatchSetOverrides(JsonElement requestsArray, Document doc, View view, FillPatternElement solidFillPattern, Transaction trans)
    {
        var results = new List<Dictionary<string, object>>();
        int totalOverridden = 0;

        // 遍历所有请求
        foreach (JsonElement request in requestsArray.EnumerateArray())
        {
            // A request that throws, for example from a filter missing parameterName, becomes an
            // error entry and the loop moves on to the next request.
            try
            {
                var result = BatchSetOverridesSingle(request, doc, view, solidFillPattern);
                results.Add(result);

                // Only successful entries carry overriddenCount, so failed or malformed requests
                // add nothing to the total; e.g. counts 3, 0 and an error give 3.
                if (result.ContainsKey("overriddenCount"))
                {
                    totalOverridden += (int)result["overriddenCount"];
                }
            }
            catch (Exception ex)
            {
                results.Add(new Dictionary<string, object>
                {
                    { "success", false },
                    { "error", ex.Message }
                });
            }
        }

        // The commit comes after all requests, so overrides from successful requests are kept even
        // when others failed, and the top-level success stays true.
        trans.Commit();

        return new Dictionary<string, object>
        {
            { "success", true },
            { "mode", "batch" },
            { "totalOverridden", totalOverridden },
            { "requestCount", results.Count },
            { "results", results },
            { "message", $"批量处理完成，共 {results.Count} 个请求，设置 {totalOverridden} 个元素的颜色覆盖" }
        };
    }

    /// <summary>
    /// 为单个请求设置元素颜色覆盖
    /// </summary>
    private Dictionary<string, object> BatchSetOverridesSingle(JsonElement data, Document doc, View view, FillPatternElement solidFillPattern)
    {
        if (!data.TryGetProperty("color", out JsonElement colorElement))
        {
            return new Dictionary<string, object>
            {
                {"success", false},
                {"error", "缺少 color 参数"}
            };
        }

        // Each channel is read as an int and cast to byte, which keeps only the low 8 bits in an
        // unchecked context, so 300 becomes 44. A missing or non-numeric field lands in the catch
        // instead.
        Color color;
        try
        {
            byte red = (byte)colorElement.GetProperty("red").GetInt32();
            byte green = (byte)colorElement.GetProperty("green").GetInt32();
            byte blue = (byte)colorElement.GetProperty("blue").GetInt32();
            color = new Color(red, green, blue);
        }
        catch
        {
            return new Dictionary<string, object>
            {
                {"success", false},
                {"error", "颜色参数格式错误，需要red、green、blue字段"}
            };
        }

        var elementIds = GetElementIdsFromRequest(data, doc);
        // Zero matches still count as success, so the caller can tell an empty filter apart from a
        // malformed request.
        if (elementIds.Count == 0)
        {
            var emptyFilterInfo = GetFilterInfo(data);
            return new Dictionary<string, object>
            {
                { "success", true },
                { "overriddenCount", 0 },
                { "filterInfo", emptyFilterInfo },
                { "message", "过滤器匹配到 0 个元素" }
            };
        }

        // The same settings object is applied to every id in this request: projection line color
        // and surface foreground pattern color both take the requested color.
        var graphicSettings = new OverrideGraphicSettings();
        graphicSettings.SetProjectionLineColor(color);
        graphicSettings.SetSurfaceForegroundPatternColor(color);

        if (solidFillPattern != null)
        {
            graphicSettings.SetSurfaceForegroundPatternId(solidFillPattern.Id);
            graphicSettings.SetSurfaceForegroundPatternVisible(true);
        }

        // Any exception from reading or setting the weight escapes to the per-request catch before
        // any element has been overridden.
        if (data.TryGetProperty("lineWeight", out JsonElement lineWeightElement))
        {
            int lineWeight = lineWeightElement.GetInt32();
            graphicSettings.SetProjectionLineWeight(lineWeight);
        }

        int overriddenCount = 0;
        foreach (var elementId in elementIds)
        {
            try
            {
                // Elements that reject overrides are skipped silently, so overriddenCount can be
                // lower than the number of matched ids.
                view.SetElementOverrides(elementId, graphicSettings);
                overriddenCount++;
            }
            catch
            {
                // 跳过无法设置覆盖的元素
            }
        }

        // This echoes only categoryName and the single "filter" object; conditions from the
        // "filters" array are not included.
        var filterInfo = GetFilterInfo(data);
        return new Dictionary<string, object>
        {
            { "success", true },
            { "overriddenCount", overriddenCount },
            { "color", new Dictionary<string, int> {
                { "red", color.Red },
                { "green", color.Green },
                { "blue", color.Blue }
            }},
            { "filterInfo", filterInfo }
        };
    }

    /// <summary>
    /// 获取过滤器信息
    /// </summary>
    private Dictionary<string, object> GetFilterInfo(JsonElement data)
    {
        var info = new Dictionary<string, object>();
        if (data.TryGetProperty("categoryName", out JsonElement catEl))
            info["categoryName"] = catEl.GetString();
        if (data.TryGetProperty("filter", out JsonElement filterEl))
        {
            if (filterEl.TryGetProperty("parameterName", out JsonElement pnEl))
                info["parameterName"] = pnEl.GetString();
            if (filterEl.TryGetProperty("value", out JsonElement vEl))
                info["value"] = vEl.GetString();
        }
        return info;
    }

    /// <summary>
    /// 重置所有元素的颜色覆盖
    /// </summary>
    private Dictionary<string, object> ResetAllOverrides(Document doc, View view, Transaction trans)
    {
        // The collector is scoped to the view and excludes element types, so only instance
        // elements it returns are reset.
        var allElements = new FilteredElementCollector(doc, view.Id)
            .WhereElementIsNotElementType()
            .ToElementIds()
            .ToList();

        // A freshly constructed OverrideGraphicSettings carries no overrides, so applying it
        // clears whatever the element had in this view.
        var graphicSettings = new OverrideGraphicSettings();
        int resetCount = 0;

        foreach (var elementId in allElements)
        {
            try
            {
                view.SetElementOverrides(elementId, graphicSettings);
                resetCount++;
            }
            catch
            {
                // 跳过无法重置的元素
            }
        }

        trans.Commit();

        return new Dictionary<string, object>
        {
            { "success", true },
            { "mode", "reset" },
            { "overriddenCount", resetCount },
            { "message", $"已重置颜色覆盖 {resetCount} 个元素" }
        };
    }

    /// <summary>
    /// 构建过滤后的元素ID列表
    /// </summary>
    private List<ElementId> GetElementIdsFromRequest(JsonElement data, Document doc)
    {
        var elementIds = new List<ElementId>();

        // 如果提供了 elementIds 数组，直接使用
        if (data.TryGetProperty("elementIds", out JsonElement idsElement) && idsElement.ValueKind == JsonValueKind.Array)
        {
            foreach (JsonElement idEl in idsElement.EnumerateArray())
            {
                // ToString gives a string element's text or a number's raw text, so both 123 and
                // "123" parse. Entries that don't parse are dropped, and ids are not checked for
                // existence here.
                if (long.TryParse(idEl.ToString(), out long id))
                {
                    elementIds.Add(new ElementId(id));
                }
            }
            return elementIds;
        }

        // 使用类别和过滤条件
        var collector = new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType();

        // 应用类别过滤
        if (data.TryGetProperty("categoryName", out JsonElement categoryElement))
        {
            var categoryName = categoryElement.GetString();
            var category = doc.Settings.Categories.Cast<Category>().FirstOrDefault(c => c.Name.Equals(categoryName, StringComparison.OrdinalIgnoreCase));
            // An unknown category name applies no category restriction, so every instance element
            // in the view remains a candidate.
            if (category != null)
            {
                collector = collector.OfCategoryId(category.Id);
            }
        }

        var elements = collector.ToElements();

        // 应用参数过滤
        if (data.TryGetProperty("filter", out JsonElement filterElement))
        {
            // ToList forces the lazy Where here, so a missing parameterName or value throws inside
            // this request's evaluation.
            elements = ApplyParameterFilter(elements, filterElement).ToList();
        }

        // 应用多条件过滤
        if (data.TryGetProperty("filters", out JsonElement filtersElement) && filtersElement.ValueKind == JsonValueKind.Array)
        {
            // When both "filter" and "filters" are present, they combine: elements must pass the
            // single filter and then every entry of the array.
            elements = ApplyMultipleFilters(elements, filtersElement).ToList();
        }

        return elements.Select(e => e.Id).ToList();
    }

    /// <summary>
    /// 应用参数过滤
    /// </summary>
    private IEnumerable<Element> ApplyParameterFilter(IEnumerable<Element> elements, JsonElement filter)
    {
        String paramName = filter.GetProperty("parameterName").GetString();
        String filterValue = filter.GetProperty("value").GetString();
        String condition = "equals";

        if (filter.TryGetProperty("condition", out JsonElement conditionElement))
        {
            condition = conditionElement.GetString()?.ToLower() ?? "equals";
        }

        return elements.Where(e =>
        {
            Parameter param = e.LookupParameter(paramName);
            // Elements lacking the named parameter never match.
            if (param == null) return false;

            // 将参数值转换为字符串后再比较
            String paramValue = GetParameterValueAsString(param);
            return MatchesCondition(paramValue, filterValue, condition);
        });
    }

    /// <summary>
    /// 应用多条件过滤（AND 逻辑）
    /// </summary>
    private IEnumerable<Element> ApplyMultipleFilters(IEnumerable<Element> elements, JsonElement filtersArray)
    {
        return elements.Where(e =>
        {
            // The array is re-read for each element. The first failing condition rejects the
            // element, and an empty array lets every element through.
            foreach (JsonElement filter in filtersArray.EnumerateArray())
            {
                String paramName = filter.GetProperty("parameterName").GetString();
                String filterValue = filter.GetProperty("value").GetString();
                String condition = filter.TryGetProperty("condition", out JsonElement condEl) ? condEl.GetString()?.ToLower() ?? "equals" : "equals";

                Parameter param = e.LookupParameter(paramName);
                if (param == null) return false;

                // 将参数值转换为字符串后再比较
                String paramValue = GetParameterValueAsString(param);
                if (!MatchesCondition(paramValue, filterValue, condition)) return false;
            }

            return true;
        });
    }

    /// <summary>
    /// 将参数值转换为字符串
    /// </summary>
    private String GetParameterValueAsString(Parameter param)
    {
        switch (param.StorageType)
        {
            case StorageType.String:
                // A null string value becomes empty, which MatchesCondition treats as no match.
                return param.AsString() ?? "";
            case StorageType.Integer:
                return param.AsInteger().ToString();
            case StorageType.Double:
                // This is the raw AsDouble number formatted with the current culture, not the
                // value as Revit displays it, so numeric comparisons run against that raw figure.
                return param.AsDouble().ToString();
            case StorageType.ElementId:
                return param.AsElementId().Value.ToString();
            default:
                return "";
        }
    }

    /// <summary>
    /// 检查参数值是否匹配条件
    /// </summary>
    private bool MatchesCondition(String paramValue, String filterValue, String condition)
    {
        // An empty or null parameter value fails every condition, including "equals" against an
        // empty filter value.
        if (String.IsNullOrEmpty(paramValue)) return false;

        switch (condition)
        {
            case "equals":
                return paramValue.Equals(filterValue, System.StringComparison.OrdinalIgnoreCase);
            case "contains":
                return paramValue.IndexOf(filterValue, System.StringComparison.OrdinalIgnoreCase) >= 0;
            case "startswith":
                return paramValue.StartsWith(filterValue, System.StringComparison.OrdinalIgnoreCase);
            // Both sides are parsed as doubles with the current culture. For example, "12.5"
            // greater "10" is true, while a non-numeric side gives false.
            case "greater":
                if (Double.TryParse(paramValue, out double paramNum) && Double.TryParse(filterValue, out double filterNum))
                {
                    return paramNum > filterNum;
                }
                return false;
            case "less":
                if (Double.TryParse(paramValue, out paramNum) && Double.TryParse(filterValue, out filterNum))
                {
                    return paramNum < filterNum;
                }
                return false;
            default:
                // Unrecognized condition names match nothing.
                return false;
        }
    }

    /// <summary>
    /// 获取实心填充图案
    /// </summary>
    private FillPatternElement GetSolidFillPattern(Document doc, string patternName)
    {
        // This returns the first element that is either a solid fill or matches the given name
        // case-insensitively, in collector order; it returns null when neither exists.
        return new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>().FirstOrDefault(fp => fp.GetFillPattern().IsSolidFill || fp.Name.Equals(patternName, System.StringComparison.OrdinalIgnoreCase));
    }
}
