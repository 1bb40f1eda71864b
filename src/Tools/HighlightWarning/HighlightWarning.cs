/*
 * Toggles a red highlight of warning elements in the active view. PreExecute gathers the elements
 * of every document warning. Execute then either overrides their colour or clears red overrides
 * across the document, commits, and flips and saves the HighlightWarning setting so the next run
 * does the opposite.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.HighlightWarning
{
    /// <summary>
    /// Colours the elements of the document's warnings in the active view; run again, it clears the colours.
    /// The HighlightWarning setting remembers which of the two comes next.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HighlightWarning : RevitBaseCommand
    {
        List<Element> warningElements { get; set; }

        public override IRevitBaseCommandResult PreExecute()
        {
            // Both the failing and the additional elements of each warning count. Distinct drops
            // ids shared by several warnings before lookup, and ids that resolve to no element are
            // left out.
            warningElements = doc.GetWarnings()
                .SelectMany(w => w.GetFailingElements().Concat(w.GetAdditionalElements()))
                .Distinct()
                .Select(id => doc.GetElement(id))
                .Where(e => e != null)
                .ToList();
            // Only a highlighting run needs elements, so a clearing run goes ahead even when the
            // model has no warnings.
            if (!Properties.Settings.Default.HighlightWarning && warningElements.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.DONT_HAVE_ANY_ELEMENTS);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            t.Start(LanguageModel.Instance.RibbonPanel.SupportPanel.HighLightWarningName);
            if (Properties.Settings.Default.HighlightWarning)
            {
                // Clears by colour rather than by the gathered list: every non-type element whose
                // surface foreground pattern colour in the active view is exactly 255, 0, 0 loses
                // its override, including elements that no longer have a warning.
                foreach (var element in new FilteredElementCollector(doc).WhereElementIsNotElementType()
                    .Where(e => doc.ActiveView.GetElementOverrides(e.Id).SurfaceForegroundPatternColor is Color c && c.IsValid && c.Red == 255 && c.Green == 0 && c.Blue == 0))
                {
                    ElementColorBaseUtils.ClearOverideColor(doc, element);
                }
            }
            else
            {
                ElementColorBaseUtils.OverideColor(doc, warningElements, 0, 255, 0, 0);
            }
            t.Commit();
            // The flag flips only after the commit, so a run that stops earlier leaves the next
            // action unchanged.
            Properties.Settings.Default.HighlightWarning = !Properties.Settings.Default.HighlightWarning;
            Properties.Settings.Default.Save();
            return this.OkResult();
        }
    }
}
