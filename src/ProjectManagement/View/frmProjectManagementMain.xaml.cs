/*
 * Main project management window that swaps its content area between a project information page
 * and a users page according to the selected category. The constructor builds one view model from
 * the Revit document and model id and creates each page once, so switching back and forth keeps
 * their state. On close it deletes the temporary snapshot images that the view model recorded.
 */
#region

using System.IO;
using System.Linq;
using System.Windows.Controls;

using Autodesk.Revit.DB;

using TaldaTix.Controls;
using TaldaTix.Tools.ProjectManagement.ViewModel;

#endregion

namespace TaldaTix.Tools.ProjectManagement.View;

/// <summary>
///     Interaction logic for frmProjectManagementMain.xaml
/// </summary>
public partial class frmProjectManagementMain
{
    frmProjectInformation projectInformationControl;
    frmProjectUsersManagement productUsersManagementControl;
    private ProjectInformationViewModel projectViewModel;

    public frmProjectManagementMain(Document doc, string modelId)
    {
        this.InitializeComponent();
        this.projectViewModel = new ProjectInformationViewModel(doc, modelId);
        this.projectInformationControl = new frmProjectInformation(this.projectViewModel);
        this.productUsersManagementControl = new frmProjectUsersManagement();
        // The information page is shown first.
        this.mainContent.Content = this.projectInformationControl;
    }

    private void CatagoryList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Guards against the handler running before mainContent exists, which can happen while the
        // XAML is still loading and sets an initial selection.
        if (this.mainContent == null)
        {
            return;
        }

        // Index 1 selects the users page; any other index, including -1 for no selection, falls
        // back to the information page.
        if (this.leftContent.SelectedIndex == 1)
        {
            this.mainContent.Content = this.productUsersManagementControl;
        }
        else
        {
            this.mainContent.Content = this.projectInformationControl;
        }
    }

    private void frmProjectManagementMain_OnClosed(object sender, EventArgs e)
    {
        // Each recorded snapshot file that still exists is deleted, and a failed delete is ignored
        // so closing the window goes ahead.
        if (this.projectViewModel.ImagePaths.Any() && this.projectViewModel.ImagePaths.Count > 0)
        {
            foreach (var imagePath in this.projectViewModel.ImagePaths)
            {
                if (File.Exists(imagePath))
                {
                    try
                    {
                        File.Delete(imagePath);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
