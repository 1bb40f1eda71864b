/*
 * Counts the non-type elements of the active Revit document by category name and returns them as
 * name/count entries, sorted from highest to lowest count. Execute checks the document first,
 * tallies into a dictionary, turns each pair into a small dictionary keyed by strings from k.zv,
 * and then sorts the list. Any exception becomes an error result whose message is a k.zv string
 * followed by the exception text.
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
    /// Command to get element categories and counts
    /// </summary>
    public class GetCategoriesCommand : RevitMCPCommandBase
    {
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            try
            {
                // If the check fails, its out value is returned as the result, so ActiveUIDocument
                // is only read once the check passes.
                if (!IsDocumentAvailable(uiApp, out var error))
                    return error;

                var doc = uiApp.ActiveUIDocument.Document;

                // Count elements by category
                var categoryCounts = new Dictionary<string, int>();

                var collector = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType();

                foreach (Element elem in collector)
                {
                    // Elements with no category, or a category with no name, are skipped and
                    // counted nowhere; for example, three walls, one door and one uncategorised
                    // element give Walls=3 and Doors=1.
                    if (elem.Category != null && elem.Category.Name != null)
                    {
                        string categoryName = elem.Category.Name;
                        if (categoryCounts.ContainsKey(categoryName))
                        {
                            categoryCounts[categoryName]++;
                        }
                        else
                        {
                            categoryCounts[categoryName] = 1;
                        }
                    }
                }

                // Convert to list format for JSON
                var categoriesList = new List<Dictionary<string, object>>();
                // Dictionary order is not defined, so the later sort decides the output order, and
                // List.Sort leaves categories with equal counts in no fixed order.
                foreach (var kvp in categoryCounts)
                {
                    categoriesList.Add(new Dictionary<string, object>
                    {
                        { k.zv.nbq(), kvp.Key },
                        { k.zv.mpi(), kvp.Value }
                    });
                }

                // Sort by count (descending)
                categoriesList.Sort((a, b) =>
                    ((int)b[k.zv.mpi()]).CompareTo((int)a[k.zv.mpi()]));

                // The total entry is the number of distinct categories, not the number of elements
                // counted.
                return new Dictionary<string, object>
                {
                    { k.zv.mpk(), categoriesList },
                    { k.zv.qpx(), categoriesList.Count },
                    { k.zv.moh(), true }
                };
            }
            catch (Exception ex)
            {
                return CreateErrorResult(k.zv.qpy() + ex.Message);
            }
        }
    }
}
