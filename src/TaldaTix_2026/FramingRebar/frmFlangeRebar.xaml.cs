/*
 * Hosts the Flange Rebar panel: it labels its controls from the language model and keeps one
 * section preview in step with FlangeRebarViewModel. The preview shows the beam's main bars as
 * context, with the flange layout's bars highlighted and its ties drawn as closed shapes.
 */
using System.Linq;
using System.Windows.Controls;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.ViewModel;

namespace TaldaTix.Tools.FramingRebar.View;

/// <summary>Flange rebar panel</summary>
public partial class frmFlangeRebar : UserControl
{
    public frmFlangeRebar(FramingRebarViewModel _viewModel)
    {
        this._viewModel = _viewModel;
        DataContext = this._viewModel.FlangeRebarViewModel;
        TaldaTix.Controls.BsTheme.ApplyStyles(Resources);
        InitializeComponent();
        var nText = LanguageModel.Instance.ToolForm.FramingRebarForm;
        lblFlangeHint.Text = nText.FlangeHint;
        chkAddFlangeRebar.Content = nText.FlangeBars;
        linFlangeBarPerOutstandContent.Header = nText.FlangeBarsPerOutstand;
        linFlangeDiameterContent.Header = nText.Diameter;
        chkAddFlangeTie.Content = nText.FlangeTies;
        linFlangeTieSpacingContent.Header = nText.FlangeTieSpacing;
        linFlangeTieDiameterContent.Header = nText.Diameter;

        // Subscribes before the first draw, so every later view-model change redraws the preview.
        this._viewModel.FlangeRebarViewModel.PropertyChanged += (_, _) => RefreshSections();
        RefreshSections();
    }

    private readonly FramingRebarViewModel _viewModel;

    public void RefreshSections()
    {
        var section = _viewModel.SectionView;
        // There is no schematic fallback here; a missing or zero-size section just leaves an empty
        // canvas.
        if (section is null || section.WidthMm <= 0 || section.HeightMm <= 0)
        {
            canFlangeRebarSectionContent.Children.Clear();
            return;
        }
        var layout = _viewModel.FlangeLayout(section);
        var context = _viewModel.MainBars(section, true).Concat(_viewModel.MainBars(section, false)).ToList();
        // No links are passed, so only the layout's ties and bars are drawn over the context.
        BeamSectionDrawing.Draw(canFlangeRebarSectionContent, _viewModel.DrawCanvasGenerator, section,
            _viewModel.StirrupDiameterMm(), context, layout.Bars, layout.Ties);
    }
}
