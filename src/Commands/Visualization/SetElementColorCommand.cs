/*
 * Applies or clears per-element graphic overrides in the active view of the current Revit
 * document. Execute reads an RGB color, which is required even when clearing, and a mode. It opens
 * a transaction and hands it to ApplyOverrides or ResetOverrides, and each of these commits or
 * rolls it back itself. Both gather their targets through GetElementIds, which merges explicit
 * ids, a category-name match, one parameter filter and a list of parameter filters from the active
 * view. MatchesFilter compares parameter values with the requested operation. Elements whose
 * override call throws are skipped and are not counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Visualization
{
    /// <summary>
    /// Command to set element color/graphic override
    /// </summary>
    public class SetElementColorCommand : RevitMCPCommandBase
    {
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            if (!IsDocumentAvailable(uiApp, out var error))
                return error;

            var doc = uiApp.ActiveUIDocument.Document;
            var activeView = doc.ActiveView;

            if (activeView == null)
                return CreateErrorResult(k.zv.qnu());

            // Get color from input
            if (!data.TryGetProperty(k.zv.neo(), out var colorElement))
                return CreateErrorResult(k.zv.qpb());

            Color color;
            try
            {
                // The color object must have all three channels as JSON integers; a missing
                // channel or a non-integer value throws inside this try and becomes the color
                // error result.
                byte r = (byte)colorElement.GetProperty(k.zv.myx()).GetInt32();
                byte g = (byte)colorElement.GetProperty(k.zv.qnf()).GetInt32();
                byte b = (byte)colorElement.GetProperty(k.zv.qdg()).GetInt32();
                color = new Color(r, g, b);
            }
            catch
            {
                return CreateErrorResult(k.zv.qpc());
            }

            // The mode defaults to the value from k.zv.qnx(); a supplied mode is lowercased before
            // it is compared with the constants.
            string mode = k.zv.qnx();
            if (data.TryGetProperty(k.zv.qny(), out var modeElement))
                mode = modeElement.GetString()?.ToLower() ?? k.zv.qnx();

            try
            {
                // The helpers return from inside this using block, so a helper that throws before
                // Commit leaves the started transaction to be disposed without committing, and the
                // catch below reports the error.
                using (var trans = new Transaction(doc, k.zv.qpd() + mode))
                {
                    trans.Start();

                    // Only the mode from k.zv.qoc() clears overrides; every other mode text,
                    // including an unknown one, applies the color.
                    if (mode == k.zv.qoc())
                    {
                        // Reset overrides
                        return ResetOverrides(data, doc, activeView, trans);
                    }
                    else
                    {
                        // Override mode
                        return ApplyOverrides(data, doc, activeView, color, trans);
                    }
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResult(k.zv.qpe() + ex.Message);
            }
        }

        /// <summary>
        /// Apply graphic overrides to elements
        /// </summary>
        private Dictionary<string, object> ApplyOverrides(
            JsonElement data,
            Document doc,
            View view,
            Color color,
            Transaction trans)
        {
            // Get element IDs to colorize
            var elementIds = GetElementIds(data, doc);

            // With no targets the transaction is rolled back, so nothing is changed in the
            // document.
            if (elementIds.Count == 0)
            {
                trans.RollBack();
                return CreateErrorResult(k.zv.qpf());
            }

            // Create graphic override
            var overrides = new OverrideGraphicSettings();
            overrides.SetProjectionLineColor(color);
            overrides.SetSurfaceForegroundPatternColor(color);

            // Optional: Set fill pattern
            if (data.TryGetProperty(k.zv.qpg(), out var patternElement))
            {
                // An unknown pattern name leaves the fill pattern unset without an error; a
                // non-string value makes GetString throw, and Execute's catch handles it.
                string patternName = patternElement.GetString();
                var fillPattern = GetFillPattern(doc, patternName);
                if (fillPattern != null)
                {
                    overrides.SetSurfaceForegroundPatternId(fillPattern.Id);
                }
            }

            // Optional: Set line weight
            if (data.TryGetProperty(k.zv.qop(), out var weightElement))
            {
                // A non-integer weight makes GetInt32 throw, and a value that Revit rejects throws
                // from the setter; either way the error reaches Execute's catch before anything is
                // committed.
                int weight = weightElement.GetInt32();
                overrides.SetProjectionLineWeight(weight);
            }

            // Apply to each element
            int coloredCount = 0;
            // The same id can appear more than once when several selection methods match one
            // element, and each repeat is applied and counted again.
            foreach (var elementId in elementIds)
            {
                try
                {
                    view.SetElementOverrides(elementId, overrides);
                    coloredCount++;
                }
                catch
                {
                    // Skip elements that cannot be overridden
                }
            }

            // The commit happens even when every element failed, so the result can report success
            // with a count of 0.
            trans.Commit();

            // The mode field always holds the value from k.zv.qnx(), whatever mode text the
            // request sent.
            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.qnx() },
                { k.zv.qoe(), coloredCount },
                { k.zv.neo(), new Dictionary<string, int>
                    {
                        { k.zv.myx(), color.Red },
                        { k.zv.qnf(), color.Green },
                        { k.zv.qdg(), color.Blue }
                    }
                },
                { k.zv.mta(), k.zv.qph() + coloredCount + k.zv.mpn() }
            };
        }

        /// <summary>
        /// Reset element overrides
        /// </summary>
        private Dictionary<string, object> ResetOverrides(
            JsonElement data,
            Document doc,
            View view,
            Transaction trans)
        {
            // With no ids, every non-type element collected for the view is targeted, so the reset
            // covers the whole view.
            var elementIds = GetElementIds(data, doc);

            if (elementIds.Count == 0)
            {
                // Reset all overrides if no specific IDs
                elementIds = new FilteredElementCollector(doc, view.Id)
                    .WhereElementIsNotElementType()
                    .ToElementIds()
                    .ToList();
            }

            // Create empty override (resets)
            var overrides = new OverrideGraphicSettings();

            int resetCount = 0;
            foreach (var elementId in elementIds)
            {
                try
                {
                    view.SetElementOverrides(elementId, overrides);
                    resetCount++;
                }
                catch
                {
                    // Skip elements that cannot be reset
                }
            }

            trans.Commit();

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.qoc() },
                { k.zv.qoe(), resetCount },
                { k.zv.mta(), k.zv.qot() + resetCount + k.zv.mpn() }
            };
        }

        /// <summary>
        /// Get element IDs from various input methods
        /// </summary>
        private ICollection<ElementId> GetElementIds(JsonElement data, Document doc)
        {
            // The four sources below are appended in order to one list without removing
            // duplicates; when none of the keys is present the list stays empty.
            var elementIds = new List<ElementId>();

            // Method 1: Direct element IDs
            if (data.TryGetProperty(k.zv.qma(), out var idsElement) &&
                idsElement.ValueKind == JsonValueKind.Array)
            {
                foreach (var idElement in idsElement.EnumerateArray())
                {
                    long id;
                    // Numbers and numeric strings are accepted, and anything else is skipped
                    // silently: for example [123, "456", 1.5] yields ids 123 and 456, because
                    // TryGetInt64 fails on 1.5.
                    if ((idElement.ValueKind == JsonValueKind.Number && idElement.TryGetInt64(out id)) ||
                        (idElement.ValueKind == JsonValueKind.String && long.TryParse(idElement.GetString(), out id)))
                    {
                        elementIds.Add(new ElementId(id));
                    }
                }
            }

            // Method 2: Filter by category
            if (data.TryGetProperty(k.zv.qoq(), out var catElement))
            {
                var categoryName = catElement.GetString();
                // The category match is an exact, case-sensitive comparison of names over the
                // elements collected for the active view.
                var collector = new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .WhereElementIsNotElementType();

                foreach (var elem in collector)
                {
                    if (elem.Category != null && elem.Category.Name == categoryName)
                    {
                        elementIds.Add(elem.Id);
                    }
                }
            }

            // Method 3: Filter by parameter value
            if (data.TryGetProperty(k.zv.qor(), out var filterElement))
            {
                var matchingElements = GetElementsByFilter(filterElement, doc);
                elementIds.AddRange(matchingElements);
            }

            // Method 4: Filter by multiple filters
            if (data.TryGetProperty(k.zv.qou(), out var filtersElement) &&
                filtersElement.ValueKind == JsonValueKind.Array)
            {
                // The multi-filter result is already free of duplicates, but its ids can still
                // repeat ids from the sources above.
                var matchingElements = GetElementsByMultipleFilters(filtersElement, doc);
                elementIds.AddRange(matchingElements);
            }

            return elementIds;
        }

        /// <summary>
        /// Get elements matching a single filter condition
        /// </summary>
        private IEnumerable<ElementId> GetElementsByFilter(JsonElement filterElement, Document doc)
        {
            var matchingIds = new List<ElementId>();

            // A filter needs both a name key and a value key; without either one it matches
            // nothing.
            if (!filterElement.TryGetProperty(k.zv.oyk(), out var paramNameEl) ||
                !filterElement.TryGetProperty(k.zv.qos(), out var paramValueEl))
                return matchingIds;

            var paramName = paramNameEl.GetString();
            // The value must be a JSON string such as "3"; a JSON number makes GetString throw,
            // and the request fails in Execute's catch.
            var paramValue = paramValueEl.GetString();

            string operation = k.zv.qov();
            if (filterElement.TryGetProperty(k.zv.qow(), out var opElement))
                operation = opElement.GetString()?.ToLower() ?? k.zv.qov();

            var collector = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .WhereElementIsNotElementType();

            foreach (Element elem in collector)
            {
                // LookupParameter finds a parameter by its name; elements that have no such
                // parameter are skipped.
                var param = elem.LookupParameter(paramName);
                if (param != null && MatchesFilter(param, paramValue, operation))
                {
                    matchingIds.Add(elem.Id);
                }
            }

            return matchingIds;
        }

        /// <summary>
        /// Get elements matching any of several filter conditions
        /// </summary>
        private IEnumerable<ElementId> GetElementsByMultipleFilters(JsonElement filtersArray, Document doc)
        {
            // A HashSet gives OR semantics: an element that matches any one filter is included
            // once, even if it matches several.
            var matchingIds = new HashSet<ElementId>();

            foreach (var filterElement in filtersArray.EnumerateArray())
            {
                // A malformed entry is skipped, and the remaining filters are still applied.
                if (!filterElement.TryGetProperty(k.zv.oyk(), out var paramNameEl) ||
                    !filterElement.TryGetProperty(k.zv.qos(), out var paramValueEl))
                    continue;

                var paramName = paramNameEl.GetString();
                var paramValue = paramValueEl.GetString();

                string operation = k.zv.qov();
                if (filterElement.TryGetProperty(k.zv.qow(), out var opElement))
                    operation = opElement.GetString()?.ToLower() ?? k.zv.qov();

                var collector = new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .WhereElementIsNotElementType();

                foreach (Element elem in collector)
                {
                    var param = elem.LookupParameter(paramName);
                    if (param != null && MatchesFilter(param, paramValue, operation))
                    {
                        matchingIds.Add(elem.Id);
                    }
                }
            }

            return matchingIds;
        }

        /// <summary>
        /// Check if parameter value matches filter criteria
        /// </summary>
        private bool MatchesFilter(Parameter param, string filterValue, string operation)
        {
            // Comparisons use raw stored values, so doubles are in Revit internal units and
            // ElementId parameters compare by number. For example, a length shown as 3000 mm is
            // stored as about 9.84 feet, so a filter value of 3000 will not match it.
            var paramValue = GetParameterValue(param);
            if (paramValue == null)
                return false;

            // The equality, contains and starts-with operations compare ToString of the value
            // without regard to case.
            if (operation == k.zv.qov())
                return paramValue.ToString().Equals(filterValue, StringComparison.OrdinalIgnoreCase);
            if (operation == k.zv.qox())
                return paramValue.ToString().IndexOf(filterValue, StringComparison.OrdinalIgnoreCase) >= 0;
            if (operation == k.zv.qoy())
                return paramValue.ToString().StartsWith(filterValue, StringComparison.OrdinalIgnoreCase);
            if (operation == k.zv.qoz())
            {
                // Both sides are parsed with double.TryParse under the current culture; if either
                // side is not numeric, the element does not match.
                if (double.TryParse(paramValue.ToString(), out double val1) && double.TryParse(filterValue, out double val2))
                    return val1 > val2;
                return false;
            }
            if (operation == k.zv.qpa())
            {
                if (double.TryParse(paramValue.ToString(), out double val3) && double.TryParse(filterValue, out double val4))
                    return val3 < val4;
                return false;
            }
            // An operation name that matches none of the constants falls back to case-insensitive
            // equality.
            return paramValue.ToString().Equals(filterValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Get parameter value as object
        /// </summary>
        private object GetParameterValue(Parameter param)
        {
            // AsString can return null, and MatchesFilter treats a null value as no match.
            if (param == null) return null;

            switch (param.StorageType)
            {
                case StorageType.String:
                    return param.AsString();
                case StorageType.Integer:
                    return param.AsInteger();
                case StorageType.Double:
                    return param.AsDouble();
                case StorageType.ElementId:
                    return param.AsElementId().Value;
                default:
                    return param.AsValueString();
            }
        }

        /// <summary>
        /// Get FillPatternElement by name
        /// </summary>
        private FillPatternElement GetFillPattern(Document doc, string patternName)
        {
            // All fill patterns in the document are searched, and the first whose name matches
            // without regard to case is returned.
            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(FillPatternElement))
                .Cast<FillPatternElement>();

            foreach (var pattern in collector)
            {
                if (pattern.Name.Equals(patternName, StringComparison.OrdinalIgnoreCase))
                    return pattern;
            }

            return null;
        }
    }
}
