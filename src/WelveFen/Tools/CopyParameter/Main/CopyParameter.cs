/*
 * Revit command that checks the current selection, keeps only element instances, and opens a
 * modeless form with them. It returns an error result when nothing usable is selected.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using Autodesk.Revit.DB;
using TaldaTix.Models.RevitCommandErrorCode;
using System.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace TaldaTix.Tools.CopyParameter
{
    /// <summary>
    /// With Manual mode Revit opens no transaction, so any model changes made by the form must
    /// start their own.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CopyParameter : RevitBaseCommand
    {
        public override IRevitBaseCommandResult PreExecute()
        {
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            var selectedIds = uiDoc.Selection.GetElementIds();
            if (!selectedIds.Any())
            {
                return this.ErrorResult(RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }

            // Element types are filtered out, so a selection made up only of types fails the
            // second check.
            var selectedElems = new FilteredElementCollector(doc, selectedIds)
                .WhereElementIsNotElementType()
                .ToList();

            if (selectedElems.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }
            frmCopyParameterNew frmCopyParameterNew = new frmCopyParameterNew(doc, selectedElems);
            // The form is modeless, so OkResult is returned while it is still open.
            frmCopyParameterNew.Show();
            return this.OkResult();
        }
    }
}
