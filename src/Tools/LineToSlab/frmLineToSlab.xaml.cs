/*
 * Shows the line to slab dialog with a localized title and binds it to the view model, which
 * callers read through the public field once the dialog closes.
 */
using TaldaTix.Controls;
using TaldaTix.Language;

namespace TaldaTix.Tools.LineToSlab
{
    /// <summary>
    /// Interaction logic for frmLineToSlab.xaml
    /// </summary>
    public partial class frmLineToSlab : BsWindow
    {
        public LineToSlabViewModel viewModel;
        public frmLineToSlab(LineToSlabViewModel _viewModel)
        {
            InitializeComponent();
            this.Title = LanguageModel.Instance.ToolForm.FloorFromLineForm.Name;

            viewModel = _viewModel;
            this.DataContext = viewModel;
        }
    }
}
