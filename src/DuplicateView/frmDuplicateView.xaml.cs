/*
 * Dialog window for choosing target sheets: it sets the localized title, binds to the given view
 * model before InitializeComponent, and exposes the view model for the command to read afterwards.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using System.Windows;

namespace TaldaTix.Tools.DuplicateView
{
    public partial class frmDuplicateView : BsWindow
    {
        public DuplicateViewViewModel viewModel;
        public frmDuplicateView(DuplicateViewViewModel _viewModel)
        {
            this.Title = LanguageModel.Instance.ToolForm.DuplicateViewForm.Name;
            this.viewModel = _viewModel;
            this.DataContext = viewModel;

            InitializeComponent();
        }
    }
}
