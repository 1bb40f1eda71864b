using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Model
{
    /// <summary>
    /// MCP command: batch-apply an ordered list of other Revit model actions
    /// as one atomic chain. Every step runs inside a single Revit transaction
    /// group; if any step fails the whole group rolls back so the document is
    /// left untouched.
    /// </summary>
    public class ApplyChangesCommand : RevitMCPCommandBase
    {
        /// <summary>Actions permitted inside a batch; any other action
        /// rejects the whole batch.</summary>
        private static readonly HashSet<string> BatchAllowlist = new HashSet<string>
        {
            k.zv.moo(), k.zv.mot(), k.zv.mos(), k.zv.mox(), k.zv.moy()
        };

        /// <summary>
        /// Live action dispatch (name + params -> result dictionary).
        /// </summary>
        private readonly Func<UIApplication, string, JsonElement, Dictionary<string, object>> dispatch;
        public ApplyChangesCommand(Func<UIApplication, string, JsonElement, Dictionary<string, object>> dispatch)
        {
            this.dispatch = dispatch;
        }

        /// <summary>
        /// Executes an ordered list of actions atomically.
        /// </summary>
        /// <param name="uiApp">Revit UI application</param>
        /// <param name="data">Command parameters: an optional label and a
        /// non-empty array of actions, each naming an action and its
        /// optional parameters</param>
        /// <returns>Command execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            if (!IsDocumentAvailable(uiApp, out var error)) return error;

            var doc = uiApp.ActiveUIDocument.Document;

            // Optional human-readable label for the transaction group.
            string label = data.TryGetProperty(k.zv.qre(), out var labelEl) ? labelEl.GetString() : null;
            if (string.IsNullOrWhiteSpace(label)) label = k.zv.qrf();

            if (!data.TryGetProperty(k.zv.qrg(), out var actionsEl)
                || actionsEl.ValueKind != JsonValueKind.Array
                || actionsEl.GetArrayLength() == 0)
                return CreateErrorResult(k.zv.qrh());

            // Pre-validate the whole list BEFORE opening any Revit transaction,
            // so an action outside the allowlist rejects the batch while the
            // document is still untouched and a malformed list never
            // half-runs. Runs before the group starts, so no explicit
            // rollback is needed on any reject path.
            foreach (var entry in actionsEl.EnumerateArray())
            {
                string actionName = entry.TryGetProperty(k.zv.moa(), out var nameEl)
                    ? nameEl.GetString() : null;
                if (actionName == null || !BatchAllowlist.Contains(actionName))
                    return CreateErrorResult(k.zv.qlw() + actionName + k.zv.qri());
            }

            var stepResults = new List<Dictionary<string, object>>();

            // TransactionGroup is IDisposable: an exception in ANY step (not
            // just the explicit failure-rollback paths below) must still roll
            // the group back rather than leaving it open and half-applied.
            using var txGroup = new Autodesk.Revit.DB.TransactionGroup(doc, k.zv.qrj() + label);
            txGroup.Start();

            int index = 0;
            foreach (var stepElement in actionsEl.EnumerateArray())
            {
                index++;
                var actionName = stepElement.GetProperty(k.zv.moa()).GetString();
                var parameters = stepElement.TryGetProperty(k.zv.mvp(), out var paramsEl)
                    ? paramsEl
                    : default(JsonElement);

                // Dispatch the sub-action through the live action dispatch.
                Dictionary<string, object> stepResult;
                try
                {
                    stepResult = dispatch(uiApp, actionName, parameters);
                }
                catch (Exception ex)
                {
                    stepResult = CreateErrorResult(ex.Message);
                }

                bool failed = stepResult.TryGetValue(k.zv.moh(), out var successVal)
                    && successVal is bool b && !b;

                if (failed)
                {
                    txGroup.RollBack(); // discard the entire group atomically
                    string reason = stepResult.TryGetValue(k.zv.moi(), out var reasonVal)
                        ? reasonVal?.ToString() : k.zv.lug();
                    return CreateErrorResult(
                        k.zv.qrk() + index + k.zv.mrc() + actionName
                        + k.zv.qrl() + reason + k.zv.qrm());
                }

                stepResults.Add(new Dictionary<string, object>
                {
                    { k.zv.qrn(), index },
                    { k.zv.moa(), actionName },
                    { k.zv.mta(), stepResult.TryGetValue(k.zv.mta(), out var msgVal) ? msgVal : null }
                });
            }

            txGroup.Assimilate(); // merge all sub-actions into one undo entry

            return new Dictionary<string, object>
            {
                { k.zv.moh(), true },
                { k.zv.oit(), k.zv.qrj() + label },
                { k.zv.qrg(), stepResults },
                { k.zv.mta(), k.zv.qoj() + stepResults.Count + k.zv.qro() + label + k.zv.qlw() }
            };
        }
    }
}
