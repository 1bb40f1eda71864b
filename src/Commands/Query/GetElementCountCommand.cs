/*
 * Counts every non-type element in the active document and returns that count with the document
 * title and a flag, under keys from k.zv; any exception becomes an error result with the exception
 * message appended.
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
    /// Command to get element count
    /// </summary>
    public class GetElementCountCommand : RevitMCPCommandBase
    {
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            try
            {
                if (!IsDocumentAvailable(uiApp, out var error))
                    return error;

                var doc = uiApp.ActiveUIDocument.Document;

                // ToElements builds the full list of matching elements only so its Count can be
                // read, so cost grows with model size.
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                // Get all elements
                var elements = collector
                    .WhereElementIsNotElementType()
                    .ToElements();

                // Unlike the category tally, this count also includes elements that have no
                // category.
                return new Dictionary<string, object>
                {
                    { k.zv.qog(), elements.Count },
                    { k.zv.qpz(), doc.Title },
                    { k.zv.moh(), true }
                };
            }
            catch (Exception ex)
            {
                return CreateErrorResult(k.zv.qqa() + ex.Message);
            }
        }
    }
}
