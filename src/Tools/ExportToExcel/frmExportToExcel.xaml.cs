/*
 * Builds the export window: takes the view model, sets the title from its localized strings and
 * makes it the binding source.
 */
using TaldaTix.Controls;

namespace TaldaTix.Tools.ExportToExcel
{
    public partial class frmExportToExcel : BsWindow
    {
        public ExportToExcelViewModel viewModel;

        public frmExportToExcel(ExportToExcelViewModel _viewModel)
        {
            InitializeComponent();
            this.viewModel = _viewModel;
            this.Title = _viewModel.Strings.Name;
            DataContext = this.viewModel;
        }
    }
}
