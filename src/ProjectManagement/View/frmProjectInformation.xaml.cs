/*
 * Hosts the project information page and binds it to the view model its caller supplies, so one
 * view model can be shared with other windows.
 */
#region

using TaldaTix.Controls;
using TaldaTix.Tools.ProjectManagement.ViewModel;

#endregion

namespace TaldaTix.Tools.ProjectManagement.View;

/// <summary>
///     Interaction logic for frmProjectInformation.xaml
/// </summary>
public partial class frmProjectInformation
{
    public frmProjectInformation(ProjectInformationViewModel viewModel)
    {
        // Theme styles are merged into Resources before InitializeComponent, so they are already
        // there when the XAML elements are created.
        BsTheme.ApplyStyles(this.Resources);
        this.InitializeComponent();
        this.DataContext = viewModel;
    }
}
