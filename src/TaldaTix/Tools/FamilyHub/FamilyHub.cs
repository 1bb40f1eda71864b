using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.FamilyHub
{
    /// <summary>
    /// Nút Family Hub trên ribbon: mở khung Family Hub đã đăng ký lúc khởi động
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FamilyHub : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            DockablePane pane = uiApp.GetDockablePane(new DockablePaneId(FamilyHubPanelGuid.TALDATIX_FAMILYHUB_PANEL));
            pane.Show();
            return this.OkResult();
        }
    }
}
