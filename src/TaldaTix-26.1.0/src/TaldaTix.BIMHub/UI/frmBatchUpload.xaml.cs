/*
 * Code-behind for a batch upload window that forwards scan, upload and select-all clicks to one
 * view model, handing this window to the scan and upload calls.
 */
using System.Windows;
using TaldaTix.Controls;

namespace TaldaTix.Tools.FamilyHub;

/// <summary>
/// Window for batch upload of family files.
/// </summary>
public partial class frmBatchUpload : BsWindow
{
    private readonly BatchUploadViewModel _viewModel;

    public frmBatchUpload(BatchUploadViewModel viewModel)
    {
        _viewModel = viewModel;
        // The data context is set before InitializeComponent, so markup bindings find the view
        // model as they are created.
        DataContext = viewModel;
        InitializeComponent();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        // Cancel only closes the window and never calls the view model.
        Close();
    }

    private void btnScan_Click(object sender, RoutedEventArgs e)
    {
        _viewModel.ScanFamilies(this);
    }

    private void btnUpload_Click(object sender, RoutedEventArgs e)
    {
        _viewModel.StartUpload(this);
    }

    private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
    {
        _viewModel?.SelectAll();
    }

    private void chkSelectAll_Unchecked(object sender, RoutedEventArgs e)
    {
        _viewModel?.DeselectAll();
    }
}
