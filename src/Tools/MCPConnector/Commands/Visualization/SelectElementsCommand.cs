/*
 * Selects the elements whose IDs are read from the request's "elementIds" field in the active
 * Revit document, then tries to show them in the view, returning success with the selected count.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;
using System.Collections.Generic;
using System.Text.Json;

namespace TaldaTix.Tools.MCPConnector.Commands.Visualization;

public class SelectElementsCommand : RevitMCPCommandBase
{
    public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
    {
        if (!IsDocumentAvailable(uiApp, out var earlyResult))
            return earlyResult;

        var uidoc = uiApp.ActiveUIDocument;

        // 获取元素 ID 列表
        List<ElementId> elementIds = ElementIds.Read(data, uidoc.Document, "elementIds");

        // An empty list returns an error before the current selection is changed.
        if (elementIds.Count == 0)
        {
            return CreateErrorResult("没有有效的元素 ID");
        }

        // 将元素加入选择集，并在视图中显示它们
        uidoc.Selection.SetElementIds(elementIds);

        // The selection is set first, so it stays in place even when showing the elements throws
        // and the exception is ignored.
        try
        {
            // 将视图缩放到这些元素
            uidoc.ShowElements(elementIds);
        }
        catch
        {
            // 如果当前视图无法显示这些元素，静默忽略
        }

        return new Dictionary<string, object> {
            { "success", true },
            { "selectedCount", elementIds.Count },
            { "message", $"成功选中 {elementIds.Count} 个元素" }
        };
    }
}
