/*
 * Bare dialog whose OK button sets DialogResult true and closes it, so ShowDialog returns true
 * only through that button.
 */
using System.Windows;
using TaldaTix.Controls;

namespace TaldaTix.Tools.ModelManagement;

/// <summary>
/// Interaction logic for frmModelManagementCreate.xaml
/// </summary>
public partial class frmModelManagementCreate : BsWindow
{
    public frmModelManagementCreate()
    {
        InitializeComponent();
    }

    private void btnOk_Clicked(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
