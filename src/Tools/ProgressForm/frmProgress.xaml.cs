/*
 * Code-behind for the progress window. It creates and binds its own view model, takes its title
 * from the language settings, and marks the operation cancelled whenever the window closes.
 */
using System.ComponentModel;
using System.Windows.Controls;

using TaldaTix.Controls;

namespace TaldaTix.Tools.ProgressForm;

public partial class frmProgress : BsWindow
{
    public ProgressFormViewModel viewModel;

    public frmProgress()
    {
        this.InitializeComponent();
        // Falls back to a fixed title when any level of the language model is missing.
        this.Title = TaldaTix.Language.LanguageModel.Instance?.ToolForm?.ProgressForm?.Name ?? "BIMSDoing";
        this.viewModel = new ProgressFormViewModel();
        this.DataContext = this.viewModel;
        this.Closing += this.OnWindowClosing;
    }

    private void OnWindowClosing(object sender, CancelEventArgs e)
    {
        this.viewModel.RequestCancel();
    }
}
