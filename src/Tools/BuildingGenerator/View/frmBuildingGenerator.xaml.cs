/*
 * Code-behind for the generator dialog: it keeps the supplied view model, builds the XAML content,
 * sets the localized title, then makes the view model the data context for bindings.
 */
using TaldaTix.Controls;
using TaldaTix.Tools.BuildingGenerator.ViewModel;
using System.Windows.Controls;

namespace TaldaTix.Tools.BuildingGenerator.View
{
    /// <summary>
    /// frmBuildingGenerator.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class frmBuildingGenerator : BsWindow
    {
        public BuildingGeneratorViewModel viewModel;
        public frmBuildingGenerator(BuildingGeneratorViewModel _viewModel)
        {
            viewModel = _viewModel;
            this.InitializeComponent();
            this.Title = TaldaTix.Language.LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Name;
            this.DataContext = _viewModel;

        }
    }
}
