/*
 * Code-behind for the mesh rebar window. It sets the view model as DataContext and gives the
 * preview control its title, caption and a five-entry legend. The legend pairs each bar kind with
 * its layer and direction labels. It also gives the preview a builder delegate, then lets the
 * preview watch the input panel for changes.
 */
using TaldaTix.Controls;
using TaldaTix.Tools.MeshRebar.ViewModel;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.MeshRebar;

/// <summary>
/// Floor and wall mesh form with a 3D preview.
/// </summary>
public partial class frmMeshRebar : BsWindow {
    public frmMeshRebar(MeshRebarViewModel viewModel) {
        InitializeComponent();
        DataContext = viewModel;

        preview.SetTexts(viewModel.Strings.PreviewTitle, viewModel.PreviewCaption);
        preview.SetLegend(new (PreviewBarKind, string)[] {
            (PreviewBarKind.Layer1Major, viewModel.Layer1 + " · " + viewModel.Major), (PreviewBarKind.Layer1Minor, viewModel.Layer1 + " · " + viewModel.Minor),
            (PreviewBarKind.Layer2Major, viewModel.Layer2 + " · " + viewModel.Major), (PreviewBarKind.Layer2Minor, viewModel.Layer2 + " · " + viewModel.Minor),
            (PreviewBarKind.EdgeBar, viewModel.EdgeBars),
        });
        // The preview gets null instead of a model when no builder was supplied or the current
        // settings fail IsValid, so invalid input never reaches the builder.
        preview.BuildPreview = () => viewModel.BuildPreview is not null && viewModel.IsValid() ? viewModel.BuildPreview(viewModel.Settings) : null;
        preview.WatchInputs(panel);
    }
}
