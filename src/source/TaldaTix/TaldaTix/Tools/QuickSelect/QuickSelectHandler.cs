/*
 * Runs quick-select work inside Revit's API context as an external event handler. Callers first
 * call either SetAction with a one-off delegate or SetElementsToSelect with ids, mode, view and a
 * hidden-id list, then raise the event. Execute runs the delegate if one is set; otherwise it
 * opens a transaction on the active document. In that transaction it unhides whatever earlier runs
 * hid, then selects, isolates or hides the requested elements. Ids hidden in a run are recorded so
 * the next run can restore them. Any exception escaping the work is shown through BsDialog.Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;

namespace TaldaTix.Tools.QuickSelect
{
    public class QuickSelectHandler : IExternalEventHandler
    {
        /// <summary>
        /// A one-shot delegate that, while set, runs instead of the element action.
        /// </summary>
        private Action<UIApplication> _action;
        private List<ElementId> _elementIds;
        private ElementActionMode _mode;
        private View _activeView;
        /// <summary>
        /// Ids this handler hid in the active view. The list is kept between Execute calls so the
        /// next call can unhide them first.
        /// </summary>
        private List<ElementId> _hiddenElementIds;

        public QuickSelectHandler()
        {
            _elementIds = new List<ElementId>();
            _hiddenElementIds = new List<ElementId>();
            _mode = ElementActionMode.Select;
        }

        /// <summary>
        /// Sets the elements to select/isolate/hide
        /// </summary>
        public void SetElementsToSelect(List<ElementId> elementIds, ElementActionMode mode, View activeView, List<ElementId> hiddenElementIds)
        {
            // Null lists become empty lists so Execute can call Any() safely. A non-null hidden
            // list is stored by reference, so later AddRange and Clear calls change the caller's
            // list too.
            _elementIds = elementIds ?? new List<ElementId>();
            _mode = mode;
            _activeView = activeView;
            _hiddenElementIds = hiddenElementIds ?? new List<ElementId>();
        }

        /// <summary>
        /// Sets a custom action to execute
        /// </summary>
        public void SetAction(Action<UIApplication> action)
        {
            _action = action;
        }

        public void Execute(UIApplication app)
        {
            try
            {
                // The custom action takes priority and is reset afterwards, so the next Execute
                // falls back to element mode. If the action throws, the reset is skipped and the
                // action stays set.
                if (_action != null)
                {
                    _action.Invoke(app);
                    _action = null;
                }
                else
                {
                    UIDocument uidoc = app.ActiveUIDocument;
                    // Without an active document or a view from SetElementsToSelect, nothing is
                    // changed and no transaction is opened.
                    if (uidoc == null || _activeView == null)
                        return;

                    // HideElements and UnhideElements modify the view, which Revit only allows
                    // inside an open transaction.
                    using (Transaction t = new Transaction(uidoc.Document, "Element Action Handler"))
                    {
                        t.Start();

                        // First, unhide any elements that were hidden by this tool
                        if (_hiddenElementIds.Any())
                        {
                            // The list is cleared on success and on failure alike, so ids that
                            // failed to unhide are not retried on later runs.
                            try
                            {
                                _activeView.UnhideElements(_hiddenElementIds);
                                _hiddenElementIds.Clear();
                            }
                            catch (Exception)
                            {
                                // Ignore errors when unhiding elements
                                _hiddenElementIds.Clear();
                            }
                        }

                        // Unhiding has already happened, so each mode starts from the view as it
                        // was before this tool's last hide.
                        switch (_mode)
                        {
                            case ElementActionMode.Select:
                                // Select mode: just select the elements without hiding anything
                                uidoc.Selection.SetElementIds(_elementIds);
                                break;

                            case ElementActionMode.Isolate:
                                // Isolate mode: hide all other visible elements in the view
                                if (_elementIds.Any())
                                {
                                    // Get all element IDs in the view
                                    FilteredElementCollector collector = new FilteredElementCollector(uidoc.Document, _activeView.Id).WhereElementIsNotElementType();
                                    // The view-scoped collector returns the non-type elements in
                                    // the active view. Except then removes the search results and
                                    // any duplicates. Example: view ids {1,2,3,4} with results
                                    // {2,4} leave {1,3} as candidates to hide.
                                    List<ElementId> allElementIds = collector.ToElementIds().ToList();
                                    
                                    // Find all visible elements that are not in the search result
                                    List<ElementId> allCurrentVisible = allElementIds
                                        .Except(_elementIds)
                                        .ToList();

                                    // Filter elements that can be hidden
                                    List<ElementId> elementsToHide = FilterHideableElements(uidoc.Document, allCurrentVisible);
                                    
                                    // Hide all other visible elements
                                    if (elementsToHide.Any())
                                    {
                                        // Ids are recorded only after HideElements succeeds, so
                                        // the next unhide covers exactly what was hidden. A failed
                                        // hide leaves the view unchanged and is not reported.
                                        try
                                        {
                                            _activeView.HideElements(elementsToHide);
                                            _hiddenElementIds.AddRange(elementsToHide);
                                        }
                                        catch (Exception)
                                        {
                                            // Ignore hide errors
                                        }
                                    }

                                    // Select the elements
                                    uidoc.Selection.SetElementIds(_elementIds);
                                }
                                else
                                {
                                    // No elements found, just clear selection
                                    uidoc.Selection.SetElementIds(new List<ElementId>());
                                }
                                break;

                            case ElementActionMode.Hide:
                                // Hide mode: hide the found elements
                                if (_elementIds.Any())
                                {
                                    // Hide mode hides the found elements themselves, keeping only
                                    // those that pass the hideable check. Selection is cleared
                                    // afterwards in every case, including an empty result.
                                    List<ElementId> elementsToHide = FilterHideableElements(uidoc.Document, _elementIds);
                                    
                                    if (elementsToHide.Any())
                                    {
                                        try
                                        {
                                            _activeView.HideElements(elementsToHide);
                                            _hiddenElementIds.AddRange(elementsToHide);
                                        }
                                        catch (Exception)
                                        {
                                            // Ignore hide errors
                                        }
                                    }
                                }

                                // Clear selection
                                uidoc.Selection.SetElementIds(new List<ElementId>());
                                break;
                        }

                        // If an exception escapes before this line, the using block disposes the
                        // uncommitted transaction and Revit rolls back its changes.
                        t.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // The localized title text is joined directly to the exception message; the full
                // exception text is passed as detail.
                BsDialog.Error($"{TaldaTix.Language.LanguageModel.Instance.ToolForm.SearchElementForm.CommanErrorTitle}" + ex.Message, ex.ToString(), "TaldaTix");
            }
        }

        /// <summary>
        /// Filters elements that can be hidden and returns their IDs
        /// </summary>
        private List<ElementId> FilterHideableElements(Document doc, List<ElementId> elementIds)
        {
            // Keeps input order and drops ids that resolve to no element, that cannot be hidden,
            // or whose lookup or check throws. The check uses the _activeView field, so it depends
            // on SetElementsToSelect having set a view.
            List<ElementId> hideableIds = new List<ElementId>();
            
            foreach (ElementId id in elementIds)
            {
                try
                {
                    Element element = doc.GetElement(id);
                    if (element == null)
                        continue;
                    
                    // Check if element can be hidden using CanBeHidden method
                    if (element.CanBeHidden(_activeView))
                    {
                        hideableIds.Add(id);
                    }
                }
                catch { }
            }
            
            return hideableIds;
        }

        /// <summary>
        /// Returns the name of this external event handler
        /// </summary>
        public string GetName()
        {
            // Revit calls this to name the handler; the value is the localized commander title.
            return TaldaTix.Language.LanguageModel.Instance.General.CommanderTitle;
        }
    }
}
