using System.Windows.Interop;
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.MockupUI.View;

namespace TaldaTix.Tools.MockupUI
{
    /// <summary>
    /// Gọi mockup UI của toàn bộ addin trong cửa sổ riêng.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class MockupUI : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            var dlg = new frmMockupGallery();
            new WindowInteropHelper(dlg).Owner = uiApp.MainWindowHandle;
            dlg.Show();
            return this.OkResult();
        }
    }
}
