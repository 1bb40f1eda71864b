using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.UnhideElements
{
    /// <summary>
    /// Shows again every element that is hidden in the active view.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class UnhideElements : RevitBaseCommand
    {
        List<ElementId> hiddenElementIds { get; set; }

        public override IRevitBaseCommandResult PreExecute()
        {
            // A collector on the view leaves out what is hidden in it, so the whole document is searched
            hiddenElementIds = new FilteredElementCollector(doc)
                .WhereElementIsNotElementType()
                .Where(e => e.IsHidden(doc.ActiveView))
                .Select(e => e.Id)
                .ToList();
            if (hiddenElementIds.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.DONT_HAVE_ANY_ELEMENTS);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            t.Start(LanguageModel.Instance.RibbonPanel.SupportPanel.UnhideElementsName);
            doc.ActiveView.UnhideElements(hiddenElementIds);
            t.Commit();
            return this.OkResult();
        }
    }
}
