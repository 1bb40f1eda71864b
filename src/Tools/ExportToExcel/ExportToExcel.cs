/*
 * Collects the document's non-template schedules sorted by name and opens the export dialog over
 * them. PreExecute fills listSchedule, which Execute then hands, with the document title, to the
 * view model before showing the dialog modally, so PreExecute must run first.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.ExportToExcel
{
    /// <summary>
    /// Lists the schedules of the project and exports the chosen ones to Excel.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ExportToExcel : RevitBaseCommand
    {
        List<ViewSchedule> listSchedule { get; set; }

        public override IRevitBaseCommandResult PreExecute()
        {
            listSchedule = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSchedule))
                .Cast<ViewSchedule>()
                .Where(x => !x.IsTemplate)
                .OrderBy(x => x.Name)
                .ToList();
            // A project with no non-template schedule gives the error result instead of OK.
            if (listSchedule.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.DONT_HAVE_ANY_ELEMENTS);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            var frm = new frmExportToExcel(new ExportToExcelViewModel(listSchedule, doc.Title));
            frm.ShowDialog();
            return this.OkResult();
        }
    }
}
