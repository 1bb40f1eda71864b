/*
 * Code-behind for the dialog that sets its localized title and makes the supplied view model the
 * data context for its bindings.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using System.Windows;

namespace TaldaTix.Tools.AssignText
{
    public partial class frmAssignText : BsWindow
    {
        public AssignTextViewModel viewModel;

        public frmAssignText(AssignTextViewModel _viewModel)
        {
            InitializeComponent();
            Title = LanguageModel.Instance.ToolForm.AssignTextNoteForm.Name;
            viewModel = _viewModel;
            DataContext = viewModel;
        }
    }
}
