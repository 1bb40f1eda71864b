/*
 * Changes element visibility in the active view of the current Revit document. Execute requires a
 * mode and opens a transaction. It then dispatches to Isolate, Hide, Unhide or Reset, and each of
 * these commits the transaction itself; an unrecognized mode rolls it back and returns an error
 * that names the mode. The three element-based modes find their targets through GetElementIds,
 * which combines explicit ids, a category name and one parameter equality filter. Isolate and
 * Reset act on the view's temporary hide/isolate state, while Hide and Unhide change hidden state
 * that stays with the view.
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
    /// Command to set element visibility
    /// </summary>
    public class SetElementVisibilityCommand : RevitMCPCommandBase
    {
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            if (!IsDocumentAvailable(uiApp, out var error))
                return error;

            if (!data.TryGetProperty(k.zv.qny(), out var mode))
                return CreateErrorResult(k.zv.qpi());

            // A null mode string leaves actionMode null, so it matches no mode and ends in the
            // unknown-mode error.
            var actionMode = mode.GetString()?.ToLower();
            var doc = uiApp.ActiveUIDocument.Document;
            var activeView = doc.ActiveView;

            if (activeView == null)
                return CreateErrorResult(k.zv.qnu());

            try
            {
                using (var trans = new Transaction(doc, k.zv.qpj() + actionMode))
                {
                    trans.Start();

                    // The helpers return from inside the using block, and each one commits or
                    // rolls back before it returns.
                    if (actionMode == k.zv.ohr())
                        return Isolate(data, doc, activeView, trans);

                    if (actionMode == k.zv.qpk())
                        return Hide(data, doc, activeView, trans);

                    if (actionMode == k.zv.qpl())
                        return Unhide(data, doc, activeView, trans);

                    if (actionMode == k.zv.qoc())
                        return Reset(doc, activeView, trans);

                    // Rolling back before returning means an unrecognized mode leaves the document
                    // untouched.
                    trans.RollBack();
                    return CreateErrorResult(k.zv.qpm() + actionMode + k.zv.qpn());
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResult(k.zv.qpo() + ex.Message);
            }
        }

        /// <summary>
        /// Isolate elements temporarily (hide all others)
        /// </summary>
        private Dictionary<string, object> Isolate(
            JsonElement data,
            Document doc,
            View view,
            Transaction trans)
        {
            var elementIds = GetElementIds(data, doc);

            if (elementIds.Count == 0)
            {
                trans.RollBack();
                return CreateErrorResult(k.zv.qpp());
            }

            // The count reported below is the number of ids requested, duplicates included, not
            // the number of elements Revit actually isolated.
            view.IsolateElementsTemporary(elementIds);
            trans.Commit();

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.ohr() },
                { k.zv.qoe(), elementIds.Count },
                { k.zv.mta(), k.zv.qpq() + elementIds.Count + k.zv.qpr() }
            };
        }

        /// <summary>
        /// Hide elements
        /// </summary>
        private Dictionary<string, object> Hide(
            JsonElement data,
            Document doc,
            View view,
            Transaction trans)
        {
            var elementIds = GetElementIds(data, doc);

            if (elementIds.Count == 0)
            {
                trans.RollBack();
                return CreateErrorResult(k.zv.qps());
            }

            // The whole list is passed in one call, so an exception from Revit fails the request
            // and nothing is committed, rather than one element being skipped.
            view.HideElements(elementIds);
            trans.Commit();

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.qpk() },
                { k.zv.qoe(), elementIds.Count },
                { k.zv.mta(), k.zv.qpt() + elementIds.Count + k.zv.qpr() }
            };
        }

        /// <summary>
        /// Unhide elements
        /// </summary>
        private Dictionary<string, object> Unhide(
            JsonElement data,
            Document doc,
            View view,
            Transaction trans)
        {
            var elementIds = GetElementIds(data, doc);

            if (elementIds.Count == 0)
            {
                trans.RollBack();
                return CreateErrorResult(k.zv.qpu());
            }

            // As with Hide, the whole list goes to Revit in one call, and a failure is reported
            // through Execute's catch.
            view.UnhideElements(elementIds);
            trans.Commit();

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.qpl() },
                { k.zv.qoe(), elementIds.Count },
                { k.zv.mta(), k.zv.qpv() + elementIds.Count + k.zv.qpr() }
            };
        }

        /// <summary>
        /// Reset temporary hide/isolate mode
        /// </summary>
        private Dictionary<string, object> Reset(
            Document doc,
            View view,
            Transaction trans)
        {
            // Only the temporary hide/isolate mode is turned off; elements hidden through Hide
            // stay hidden.
            view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
            trans.Commit();

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.qny(), k.zv.qoc() },
                { k.zv.mta(), k.zv.qpw() }
            };
        }

        /// <summary>
        /// Get element IDs from various input methods
        /// </summary>
        private ICollection<ElementId> GetElementIds(JsonElement data, Document doc)
        {
            // The three sources are appended without removing duplicates; unlike the color
            // command, there is no multiple-filter source here.
            var elementIds = new List<ElementId>();

            // Method 1: Direct element IDs
            if (data.TryGetProperty(k.zv.qma(), out var idsElement) &&
                idsElement.ValueKind == JsonValueKind.Array)
            {
                foreach (var idElement in idsElement.EnumerateArray())
                {
                    // ToString accepts both number and string ids, and values that do not parse,
                    // such as 1.5, are skipped silently.
                    if (long.TryParse(idElement.ToString(), out long id))
                    {
                        elementIds.Add(new ElementId(id));
                    }
                }
            }

            // Method 2: Filter by category
            if (data.TryGetProperty(k.zv.qoq(), out var catElement))
            {
                var categoryName = catElement.GetString();
                var collector = new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .WhereElementIsNotElementType();

                foreach (var elem in collector)
                {
                    // The category name must match exactly, including case.
                    if (elem.Category != null && elem.Category.Name == categoryName)
                    {
                        elementIds.Add(elem.Id);
                    }
                }
            }

            // Method 3: Filter by parameter
            if (data.TryGetProperty(k.zv.qor(), out var filterElement))
            {
                var matchingElements = GetElementsByFilter(filterElement, doc);
                elementIds.AddRange(matchingElements);
            }

            return elementIds;
        }

        /// <summary>
        /// Get elements matching filter criteria
        /// </summary>
        private IEnumerable<ElementId> GetElementsByFilter(JsonElement filterElement, Document doc)
        {
            // Only equality is supported here, compared without regard to case; there is no
            // operation key.
            var matchingIds = new List<ElementId>();

            if (!filterElement.TryGetProperty(k.zv.oyk(), out var paramNameEl) ||
                !filterElement.TryGetProperty(k.zv.qos(), out var paramValueEl))
                return matchingIds;

            var paramName = paramNameEl.GetString();
            var paramValue = paramValueEl.GetString();

            var collector = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .WhereElementIsNotElementType();

            foreach (Element elem in collector)
            {
                var param = elem.LookupParameter(paramName);
                if (param != null)
                {
                    var value = GetParameterValue(param);
                    // The comparison is on raw stored values, so doubles are in internal units and
                    // ElementId parameters compare as numbers.
                    if (value != null && value.ToString().Equals(paramValue, StringComparison.OrdinalIgnoreCase))
                    {
                        matchingIds.Add(elem.Id);
                    }
                }
            }

            return matchingIds;
        }

        /// <summary>
        /// Get parameter value as object
        /// </summary>
        private object GetParameterValue(Parameter param)
        {
            // The default branch covers any storage type outside the four named cases and returns
            // the display string.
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
    }
}
