namespace TaldaTix.Tools.ProjectManagement.View;

/// <summary>
///     Interaction logic for frmProjectUsersManagement.xaml
/// </summary>
public partial class frmProjectUsersManagement
{
    public frmProjectUsersManagement()
    {
        // Loads the XAML markup; named controls stay null until this runs.
        this.InitializeComponent();
    }
}
