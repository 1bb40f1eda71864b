/*
 * Shows the selection window, preset to the mode remembered under the key, then collects the
 * elements in the mode the user picks.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Language;
using TaldaTix.Tools.ElementSelection;

namespace TaldaTix.Helper.RevitUtils
{
    public static partial class ElementSelectionHelper
    {
        public static ElementSelectionResult Select(UIDocument uiDoc, BuiltInCategory category, string elementsLabel, string key, Func<Element, bool> canSelect = null)
        {
            return Select(uiDoc, CategoryFilter(category), elementsLabel, key, canSelect);
        }

        /// <summary>Asks in frmElementSelection how to take the elements (offering the current selection when it holds any), remembers the answer under the key and takes them.</summary>
        public static ElementSelectionResult Select(UIDocument uiDoc, ISelectionFilter filter, string elementsLabel, string key, Func<Element, bool> canSelect = null)
        {
            var strings = LanguageModel.Instance.ToolForm.ElementSelectionForm;
            // The count of already-selected elements that pass the filter lets the form offer the
            // current selection.
            var form = new frmElementSelection(elementsLabel, GetLastMode(key), GetSelected(uiDoc, filter).Count);
            // A closed or cancelled window gives false or null; the mode is then not remembered.
            if (form.ShowDialog() != true)
            {
                return new ElementSelectionResult { Cancelled = true };
            }
            // The mode is stored before collecting, so it is kept even if the pick is broken off.
            SetLastMode(key, form.SelectedMode);
            return Collect(uiDoc, filter, form.SelectedMode, canSelect, strings.PickPrompt, strings.RectanglePrompt);
        }
    }
}
