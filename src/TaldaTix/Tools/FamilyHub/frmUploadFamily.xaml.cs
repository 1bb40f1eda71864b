using TaldaTix.Controls;

namespace TaldaTix.Tools.FamilyHub;

/// <summary>
/// Window for uploading the open family to the Family Hub.
/// </summary>
public partial class frmUploadFamily : BsWindow
{
    public frmUploadFamily(UploadFamilyViewModel viewModel)
    {
        DataContext = viewModel;
        InitializeComponent();
    }
}
