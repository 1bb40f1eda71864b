/*
 * Revit command that opens the floor plaster window without blocking, returning success once it is
 * shown, or the exception message if creating or showing the window throws.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.FloorPlaster;

[Transaction(TransactionMode.Manual)]
public class FloorPlaster : RevitBaseCommand
{
    public override IRevitBaseCommandResult Execute()
    {
        try
        {
            var frm = new frmFloorPlasterNew(doc);
            frm.Show();
            return this.OkResult();
        }
        catch (Exception ex)
        {
            return this.ErrorResult(ex.Message);
        }
    }
}
