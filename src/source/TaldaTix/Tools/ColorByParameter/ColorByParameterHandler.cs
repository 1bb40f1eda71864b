/*
 * Applies and clears colour overrides in the active Revit document from inside an external event.
 * The form first stores work with SetColorData or SetAction and then raises the event. When Revit
 * calls Execute, a pending one-shot action wins and is consumed. Otherwise each selected colour
 * group is matched against the collected elements by parameter value and recoloured in one
 * transaction, while the view model's progress properties are updated. ClearColors removes element
 * and category overrides across the whole document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static TaldaTix.Controls.BsDialog;
namespace TaldaTix.Tools.ColorByParameter
{
    public class ColorByParameterHandler : IExternalEventHandler
    {
        /// <summary>
        /// The groups, elements and key stay stored after a run, so a later raise with no action
        /// set repeats the last colouring.
        /// </summary>
        private List<ColorGroupModel> _colorGroups;
        private List<Element> _collector;
        private string _parameterName;
        /// <summary>
        /// Holds either the parameter's Guid or its Definition. It is cast to dynamic so that the
        /// GetParameterValue overload is chosen at run time by the actual type.
        /// </summary>
        private object _targetParameterGuid;
        private ColorByParameterViewModel _viewModel;
        /// <summary>
        /// One-shot callback; when set, Execute runs it instead of colouring.
        /// </summary>
        private Action<UIApplication> _action;
        public ColorByParameterHandler()
        {
        }
        public void SetAction(Action<UIApplication> action)
        {
            _action = action;
        }
        /// <summary>
        /// Only stores references. Execute silently returns if the groups, elements or view model
        /// are null.
        /// </summary>
        public void SetColorData(List<ColorGroupModel> colorGroups, List<Element> collector, string parameterName, object targetParameterGuid, ColorByParameterViewModel viewModel)
        {
            _colorGroups = colorGroups;
            _collector = collector;
            _parameterName = parameterName;
            _targetParameterGuid = targetParameterGuid;
            _viewModel = viewModel;
        }
        public void Execute(UIApplication app)
        {
            try
            {
                if (_action != null)
                {
                    _action(app);
                    // Cleared after running so that the next raise falls through to the colouring
                    // path.
                    _action = null;
                    return;
                }
                
                if (_colorGroups == null || _collector == null || _viewModel == null)
                {
                    return;
                }
                
                var uiDoc = app.ActiveUIDocument;
                if (uiDoc == null)
                {
                    return;
                }
                
                var doc = uiDoc.Document;
                // Only ticked groups are processed. With none ticked, nothing changes and the
                // progress state is never set.
                var selectedGroups = _colorGroups.Where(a => a.IsSelected).ToList();
                
                if (selectedGroups.Count == 0)
                {
                    return;
                }

                // Show progress window
                _viewModel.IsProcessing = true;
                _viewModel.MaxProgress = selectedGroups.Count;
                _viewModel.CurrentProgress = 0;

                // One transaction covers every group, so the recolouring is a single undo step. If
                // anything throws, the transaction is disposed uncommitted and its changes are
                // rolled back.
                using (Transaction trans = new Transaction(doc, "Color By Parameter"))
                {
                    trans.Start();

                    int currentIndex = 0;
                    foreach (var group in selectedGroups)
                    {
                        _viewModel.ProgressText = $"Applying color for group: {group.GroupName}";
                        // Post-increment reports the zero-based index: with 3 groups the progress
                        // shows 0, 1, 2 and never reaches MaxProgress before processing ends.
                        _viewModel.CurrentProgress = currentIndex++;
                        // The loop blocks the Revit thread, so pending messages are pumped here
                        // for the bound progress to repaint.
                        System.Windows.Forms.Application.DoEvents(); // Allow UI to update

                        // Groups with blank names are skipped but still advance the progress
                        // counter.
                        if (!string.IsNullOrWhiteSpace(group.GroupName))
                        {
                            // An element matches when its parameter value equals the group name.
                            // The comparison is dynamic, so its result is cast back to bool, and a
                            // group with no matches passes an empty list.
                            var elements = _collector.Where(a => (bool)(RevitParameterBaseUtils.GetParameterValue(a, (dynamic)_targetParameterGuid) == group.GroupName)).ToList();
                            int red = group.SelectedColor.R;
                            int green = group.SelectedColor.G;
                            int blue = group.SelectedColor.B;
                            ElementColorBaseUtils.OverideColor(doc, elements, 0, red, green, blue);
                        }
                    }

                    trans.Commit();
                }

                // Hide progress window
                _viewModel.IsProcessing = false;
                _viewModel.ProgressText = "";
            }
            catch (Exception e)
            {
                // Hide progress window on error
                if (_viewModel != null)
                {
                    _viewModel.IsProcessing = false;
                    _viewModel.ProgressText = "";
                }
                // The failure is shown with the message, the full exception text and the tool
                // title, and is not rethrown.
                Error("Error when applying colors to elements: " + e.Message, e.ToString(), "Color By Parameter");
            }
        }
        /// <summary>
        /// Name Revit uses to identify this external event handler.
        /// </summary>
        public string GetName()
        {
            return "Color By Parameter";
        }
        /// <summary>
        /// Reached through SetAction from the form, so it runs inside Execute where document
        /// changes are allowed.
        /// </summary>
        public void ClearColors(UIApplication app)
        {
            try
            {
                var uiDoc = app.ActiveUIDocument;
                if (uiDoc == null)
                {
                    return;
                }
                
                var doc = uiDoc.Document;
                
                using (Transaction trans = new Transaction(doc, "Clear Color By Parameter"))
                {
                    trans.Start();
                    
                    // Clear from all elements of the document
                    var collector = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToList();
                    foreach (Element i in collector)
                    {
                        ElementColorBaseUtils.ClearOverideColor(doc, i);
                    }
                    // Elements without a category are dropped because the grouping below reads
                    // Category.Id.
                    collector = collector.Where(a => a.Category != null).ToList();
                    
                    // Clear from elements of categories
                    foreach (var cat in collector.GroupBy(a => a.Category.Id))
                    {
                        ElementColorBaseUtils.ClearOverideCategoryColor(doc, cat.Key);
                    }
                    
                    trans.Commit();
                }
            }
            catch (Exception u)
            {
                Error("Error when clearing colors: " + u.Message, u.ToString(), "Color By Parameter");
            }
        }
    }
}
