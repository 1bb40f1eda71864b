/*
 * Window of the RebarShape tool: binds the given view model and shows its title and line-style
 * label in the current language.
 */
using TaldaTix.Controls;
using TaldaTix.Language;

namespace TaldaTix.Tools.RebarShape
{
    public partial class frmRebarShape : BsWindow
    {
        public RebarShapeViewModel viewModel;
        public frmRebarShape(RebarShapeViewModel _viewModel)
        {
            this.Title = LanguageModel.Instance.ToolForm.RebarShapeForm.Name;
            this.viewModel = _viewModel;
            this.DataContext = viewModel;

            InitializeComponent();
            // Set after InitializeComponent, which creates the label.
            lblLineStyle.Text = LanguageModel.Instance.ToolForm.RebarShapeForm.LineStyle;
        }
    }
}
