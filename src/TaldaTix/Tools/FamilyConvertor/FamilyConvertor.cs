/*
 * Revit external command, run in a manual transaction, that opens the family converter dialog
 * modally with the document's family template path and returns an OK result after it closes.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.FamilyConvertor
{
    [Transaction(TransactionMode.Manual)]
    public class FamilyConvertor : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
         frmFamilyConvertor fc =new frmFamilyConvertor(new FamilyConvertorViewModel(doc.Application.FamilyTemplatePath),doc);
            fc.ShowDialog();


            return this.OkResult();
        }
    }
}
