using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>What the selection gave: the elements kept, how many were left out by the command's own check, or that it was cancelled.</summary>
    public class ElementSelectionResult
    {
        public bool Cancelled { get; set; }

        public List<Element> Elements { get; set; } = new List<Element>();

        public int SkippedCount { get; set; }
    }

    /// <summary>
    /// Takes the elements a command works on, the way the user chooses in frmElementSelection: the current
    /// selection, a pick, a rectangle or the whole active view; the choice is remembered per key for the session.
    /// This part names no window; Select (ElementSelectionHelper.Select.cs) shows it.
    /// </summary>
    public static partial class ElementSelectionHelper
    {
        /// <summary>A selection key shared by the commands that pass it (OpeningRebar remembers its choice under it).</summary>
        public const string ApplyKeyword = "Apply";

        private static readonly Dictionary<string, ElementSelectionMode> lastModes = new Dictionary<string, ElementSelectionMode>();

        public static ElementSelectionMode GetLastMode(string key)
        {
            return key != null && lastModes.TryGetValue(key, out ElementSelectionMode mode) ? mode : ElementSelectionMode.Pick;
        }

        public static void SetLastMode(string key, ElementSelectionMode mode)
        {
            if (key != null) lastModes[key] = mode;
        }

        /// <summary>A selection filter that lets through the elements of the category.</summary>
        public static ISelectionFilter CategoryFilter(BuiltInCategory category)
        {
            return new SelectionFilter(e => e.Category != null && e.Category.BuiltInCategory == category);
        }

        /// <summary>The elements of the current selection that pass the filter.</summary>
        public static List<Element> GetSelected(UIDocument uiDoc, ISelectionFilter filter)
        {
            return uiDoc.Selection.GetElementIds()
                .Select(uiDoc.Document.GetElement)
                .Where(e => e != null && (filter == null || filter.AllowElement(e)))
                .ToList();
        }

        /// <summary>
        /// Takes the elements that pass the filter the way chosen, then keeps those canSelect accepts and counts
        /// the others as skipped; a pick or rectangle the user breaks off gives a cancelled result.
        /// </summary>
        public static ElementSelectionResult Collect(UIDocument uiDoc, ISelectionFilter filter, ElementSelectionMode mode, Func<Element, bool> canSelect, string pickPrompt, string rectanglePrompt)
        {
            Document doc = uiDoc.Document;
            ISelectionFilter pickFilter = filter ?? new SelectionFilter(e => true);
            List<Element> candidates;
            try
            {
                switch (mode)
                {
                    case ElementSelectionMode.Selected:
                        candidates = GetSelected(uiDoc, filter);
                        break;
                    case ElementSelectionMode.Pick:
                        candidates = uiDoc.Selection.PickObjects(ObjectType.Element, pickFilter, pickPrompt).Select(r => doc.GetElement(r.ElementId)).ToList();
                        break;
                    case ElementSelectionMode.Rectangle:
                        candidates = uiDoc.Selection.PickElementsByRectangle(pickFilter, rectanglePrompt).ToList();
                        break;
                    default:
                        candidates = new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType()
                            .Where(pickFilter.AllowElement).ToList();
                        break;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new ElementSelectionResult { Cancelled = true };
            }

            ElementSelectionResult result = new ElementSelectionResult();
            foreach (Element element in candidates.Where(e => e != null).GroupBy(e => e.Id).Select(g => g.First()))
            {
                if (canSelect == null || canSelect(element)) result.Elements.Add(element);
                else result.SkippedCount++;
            }
            return result;
        }

        private class SelectionFilter : ISelectionFilter
        {
            private readonly Func<Element, bool> allow;

            public SelectionFilter(Func<Element, bool> allow) { this.allow = allow; }

            public bool AllowElement(Element element) => allow(element);

            public bool AllowReference(Reference reference, XYZ position) => false;
        }
    }
}
