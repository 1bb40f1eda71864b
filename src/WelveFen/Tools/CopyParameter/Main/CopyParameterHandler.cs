/*
 * Copies one parameter into another on a set of elements, inside Revit's API context. The view
 * model stores the element ids and the two names through SetData and then raises the external
 * event. Revit later calls Execute, which copies everything in one transaction and sends the
 * counts back to the view model. SetData has to run before the event fires, because Execute reads
 * only the stored fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Language;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.CopyParameter
{
    /// <summary>
    /// Copies the value of the source parameter into the target parameter of each element, in Revit's API context.
    /// </summary>
    public class CopyParameterHandler : IExternalEventHandler
    {
        /// <summary>
        /// Starts out empty, so an Execute that runs before any SetData loops over nothing.
        /// </summary>
        private List<ElementId> _elementIds = new List<ElementId>();
        private string _sourceParameter;
        private string _targetParameter;
        private CopyParameterViewModel _viewModel;

        /// <summary>
        /// Both counts are reset each time a run passes the checks, so they describe only the
        /// latest copy.
        /// </summary>
        public int CopiedCount { get; private set; }
        public int ReadOnlyCount { get; private set; }

        public void SetData(List<ElementId> elementIds, string sourceParameter, string targetParameter, CopyParameterViewModel viewModel)
        {
            // A null list becomes an empty one, so the loop below never sees null.
            _elementIds = elementIds ?? new List<ElementId>();
            _sourceParameter = sourceParameter;
            _targetParameter = targetParameter;
            _viewModel = viewModel;
        }

        public void Execute(UIApplication app)
        {
            try
            {
                var doc = app.ActiveUIDocument?.Document;
                // Without an open document or one of the names, this returns quietly: nothing is
                // written, the counts are not reset and the view model is not told.
                if (doc == null || string.IsNullOrEmpty(_sourceParameter) || string.IsNullOrEmpty(_targetParameter)) return;
                CopiedCount = 0;
                ReadOnlyCount = 0;
                using (Transaction t = new Transaction(doc, LanguageModel.Instance.ToolForm.CopyParameterForm.Name))
                {
                    t.Start();
                    foreach (var id in _elementIds)
                    {
                        var element = doc.GetElement(id);
                        var source = element?.LookupParameter(_sourceParameter);
                        var target = element?.LookupParameter(_targetParameter);
                        // Elements that are gone from the document, or that lack either parameter,
                        // are skipped and not counted. So copied plus read-only can come to less
                        // than the number of ids.
                        if (source == null || target == null) continue;
                        // Read-only targets are counted apart so that the window can report them.
                        if (target.IsReadOnly)
                        {
                            ReadOnlyCount++;
                            continue;
                        }
                        // Only a write that returns true is counted; a false return leaves the
                        // element out of both counts.
                        if (CopyValue(source, target)) CopiedCount++;
                    }
                    // All the writes go in one commit, so they form a single undo step.
                    t.Commit();
                }
                // Runs only after the commit. An exception skips it and shows the error dialog
                // instead.
                _viewModel?.ShowResult(CopiedCount, ReadOnlyCount);
            }
            catch (Exception ex)
            {
                BsDialog.Error(ex.Message, ex.ToString(), LanguageModel.Instance.ToolForm.CopyParameterForm.Name);
            }
        }

        private static bool CopyValue(Parameter source, Parameter target)
        {
            // When both storage types match, the raw value is copied, e.g. a Double keeps its
            // internal units with no conversion.
            if (source.StorageType == target.StorageType)
            {
                switch (source.StorageType)
                {
                    // A null string is written as an empty one.
                    case StorageType.String: return target.Set(source.AsString() ?? string.Empty);
                    case StorageType.Double: return target.Set(source.AsDouble());
                    case StorageType.Integer: return target.Set(source.AsInteger());
                    case StorageType.ElementId: return target.Set(source.AsElementId());
                }
            }
            // Mismatched types, and matching types that have no case above, go through text. The
            // formatted value is used when Revit gives one, otherwise the raw string. A String
            // target takes that text as it is; any other target parses it with SetValueString, and
            // its result is what gets counted.
            string text = source.AsValueString() ?? source.AsString() ?? string.Empty;
            return target.StorageType == StorageType.String ? target.Set(text) : target.SetValueString(text);
        }

        public string GetName()
        {
            return LanguageModel.Instance.ToolForm.CopyParameterForm.Name;
        }
    }
}
