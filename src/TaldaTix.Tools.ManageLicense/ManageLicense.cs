/*
 * Revit command in manual transaction mode that shows the licence screens through LicenseFlow and
 * then returns an OK result.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.Licensing;
using TaldaTix.Extensions;

namespace TaldaTix.Tools.ManageLicense;

[TransactionAttribute(TransactionMode.Manual)]
public class ManageLicense : RevitBaseCommand
{
    public override IRevitBaseCommandResult Execute()
    {
        LicenseFlow.ShowLicences();
        return this.OkResult();
    }
}
