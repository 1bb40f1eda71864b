/*
 * Summarizes the current selection: counts and per-category totals cover every selected element,
 * while per-element details are capped, and the active view and document title are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;
namespace TaldaTix.Tools.MCPConnector.Commands.Query
{
    public class GetSelectionCommand : RevitMCPCommandBase
    {
        /// <summary>
        /// Caps the element preview; e.g. 350 selected elements give count 350, 200 preview entries
        /// and previewTruncated true.
        /// </summary>
        private const int AiPreviewLimit = 200;

        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            if (!IsDocumentAvailable(uiApp, out var error)) return error;
            var ui = uiApp.ActiveUIDocument;
            var doc = ui.Document;
            // Ids that no longer resolve to an element are dropped before counting.
            var selected = ui.Selection.GetElementIds()
                .Select(doc.GetElement)
                .Where(e => e != null)
                .ToList();
            var preview = selected.Take(AiPreviewLimit).Select(e => new Dictionary<string, object>
            {
                { "id", Commands.Base.ElementIds.Text(e.Id) },
                { "category", e.Category?.Name ?? "" },
                { "name", e.Name ?? "" },
                { "typeName", (doc.GetElement(e.GetTypeId()) as ElementType)?.Name ?? "" }
            }).ToList();
            var view = doc.ActiveView;
            // Elements without a category appear under Unknown in the totals but with an empty
            // category in the preview; activeView is null when the document has no active view.
            return new Dictionary<string, object>
            {
                { "success", true },
                { "count", selected.Count },
                { "categories", selected.GroupBy(e => e.Category?.Name ?? "Unknown").ToDictionary(g => g.Key, g => g.Count()) },
                { "elements", preview },
                { "previewTruncated", selected.Count > AiPreviewLimit },
                { "activeView", view != null ? new Dictionary<string, object> {
                    { "id", Commands.Base.ElementIds.Text(view.Id) }, { "name", view.Name }, { "typeName", view.ViewType.ToString() }, { "level", view.GenLevel?.Name ?? "" } } : null },
                { "latestDocument", doc.Title }
            };
        }
    }
}
