/*
 * Shows the line to column dialog with a localized title and binds it to the view model, which
 * stays reachable through the public field after ShowDialog returns.
 */
using TaldaTix.Controls;
using TaldaTix.Language;

namespace TaldaTix.Tools.LineToColumn
{
    /// <summary>
    /// Interaction logic for frmLineToColumn.xaml
    /// </summary>
    public partial class frmLineToColumn : BsWindow
    {
        public LineToColumnViewModel viewModel;
        public frmLineToColumn(LineToColumnViewModel _viewModel)
        {
            InitializeComponent();
            this.Title = LanguageModel.Instance.ToolForm.ColumnFromLineForm.Name;

            viewModel = _viewModel;
            this.DataContext = viewModel;
        }
    }
}
