/*
 * Binds a window to the reminder view model and closes the window when the model raises
 * CloseRequested.
 */
namespace TaldaTix.Tools.Licensing.View;

using System;
using TaldaTix.Controls;
using Tools.Licensing.ViewModel;

public partial class frmLicenceReminder : BsWindow
{
    public frmLicenceReminder(ReminderViewModel viewModel)
    {
        this.InitializeComponent();
        this.DataContext = viewModel;
        viewModel.CloseRequested += this.OnCloseRequested;
    }

    private void OnCloseRequested(object s, EventArgs a) => this.Close();
}
