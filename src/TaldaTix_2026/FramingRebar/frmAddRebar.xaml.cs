/*
 * Hosts the Add Rebar panel: it labels its controls from the language model, draws two fixed
 * illustration canvases and keeps a top and a bottom section preview current. Each preview first
 * tries the real section through BeamSectionDrawing, showing the main bars in blue with the bars
 * to add highlighted. When no usable section exists, it falls back to a fixed schematic built from
 * DrawCanvasGenerator calls. Redraws come from any AddRebarViewModel property change and from the
 * three selection handlers.
 */
using System.Linq;
using System.Windows.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.ViewModel;

namespace TaldaTix.Tools.FramingRebar.View;

public partial class frmAddRebar : UserControl
{
    public frmAddRebar(FramingRebarViewModel _viewModel)
    {
        this._viewModel = _viewModel;
        // The DataContext is set before InitializeComponent, so the markup's bindings resolve
        // against the add-rebar view model from the start.
        DataContext = this._viewModel.AddRebarViewModel;
        TaldaTix.Controls.BsTheme.ApplyStyles(Resources);

        InitializeComponent();
        // The labels are set from the language model after InitializeComponent, because the named
        // controls exist only from that point.
        chkAddTopRebar.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.AddTopRebar;
        chkAddBottomRebar.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.AddBottomRebar;
        linAddTopRebarContent.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.OnLayer;
        linAddTopRebarNumberContent.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
        linAddTopRebarDiameterContent.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
        linAddBottomRebarNumberContent.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
        linAddBottomRebarDiameterContent.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;

        _viewModel.DrawCanvasGenerator.DrawAddTopRebar(canAddTopRebarContent);
        _viewModel.DrawCanvasGenerator.DrawAddBottomRebar(canAddBottomRebarContent);
        RefreshSections();
        // Any property change on the add-rebar view model redraws both previews, not only the
        // affected one.
        _viewModel.AddRebarViewModel.PropertyChanged += (_, _) => RefreshSections();
    }

    private readonly FramingRebarViewModel _viewModel;

    /// <summary>
    /// Returns true when the real section was drawn. It returns false for a null canvas, a missing
    /// section, or a zero or negative size, which tells the caller to draw the schematic instead.
    /// The size check also keeps the scale division in BeamSectionDrawing meaningful.
    /// </summary>
    private bool Draw(Canvas? canvas, bool top)
    {
        var section = _viewModel.SectionView;
        if (canvas is null || section is null || section.WidthMm <= 0 || section.HeightMm <= 0)
            return false;
        // The context is every main bar, top then bottom, so the added bars are shown against the
        // full existing layout. Only AddBars for the chosen side is highlighted.
        var context = _viewModel.MainBars(section, true).Concat(_viewModel.MainBars(section, false)).ToList();
        BeamSectionDrawing.Draw(canvas, _viewModel.DrawCanvasGenerator, section, _viewModel.StirrupDiameterMm(),
            context, _viewModel.AddBars(section, top));
        return true;
    }

    public void RefreshSections()
    {
        DrawAddTopRebarSection(canAddTopRebarSectionContent);
        DrawAddBottomRebarSection(canAddBottomRebarSectionContent);
    }

    /// <summary>
    /// Ve vach cat
    /// </summary>
    /// <param name="canvas"> Canvas </param>
    public void DrawAddTopRebarSection(Canvas canvas)
    {
        // The real section was drawn, so the schematic below is skipped.
        if (Draw(canvas, true)) return;
        if (canvas.IsNotNull())
        {
            // The fallback schematic uses fixed pixels at scale 1: a 120 x 180 beam with cover 5,
            // 12 bars, spacing 2, and one base layer at the top and one at the bottom.
            var nWidth = 120.0;
            var nHeight = 180.0;
            var nCover = 5.0;
            var nStirrupSpace = 2.0;
            var nMainBarDiameter = 12.0;
            var nMarginLeft = 70.0;
            var nMarginTop = 30.0;
            var nScale = 1.0;
            var nTopBarLayers = 1;
            var nBottomBarLayers = 1;

            // With these values the radius term is (2 + 12) / 2 = 7. The top base layer therefore
            // sits at y = 30 + (5 + 7 + 1) = 43, and the bottom one at 30 + (180 - 5 - 7 - 1) =
            // 197.
            var   nMainBarRadius = (nStirrupSpace + nMainBarDiameter) / (2 * nScale);

            // The canvas is cleared so each redraw starts from empty.
            canvas.Children.Clear();
            //Ve Stirrup
            _viewModel.DrawCanvasGenerator.DrawStirrup(canvas,
            nMarginLeft,
            nMarginTop,
            nScale,
            nWidth,
            nHeight,
            nCover,
            nStirrupSpace,
            nMainBarDiameter,
            _viewModel.DrawCanvasGenerator.blue);

            //Ve section Section
            _viewModel.DrawCanvasGenerator.DrawBeamSection(canvas,
            nScale,
            nMarginLeft,
            nMarginTop,
            nWidth,
            nHeight,
            _viewModel.DrawCanvasGenerator.blue);

            //Ve main rebar Section
            _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
            nMarginLeft,
            nMarginTop + ((nCover + nMainBarRadius + nStirrupSpace / 2) / nScale),
            nScale,
            nWidth,
            nCover,
            nStirrupSpace,
            nMainBarDiameter,
            nTopBarLayers,
            _viewModel.DrawCanvasGenerator.blue);

            _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
            nMarginLeft,
            nMarginTop + ((nHeight - nCover - nMainBarRadius - nStirrupSpace / 2) / nScale),
            nScale,
            nWidth,
            nCover,
            nStirrupSpace,
            nMainBarDiameter,
            nBottomBarLayers,
            _viewModel.DrawCanvasGenerator.blue);

            // Index 0 puts the added bars on the first layer; any other index puts them 20 px
            // lower as a second layer.
            if (_viewModel.AddRebarViewModel.AddTopRebarLayerSelectedIndex == 0) //Layer 1
            {
                var nConfiguration = _viewModel.AddRebarViewModel.TopRebarNumbersSelectedIndex;
                // The added bars are inset 20 px on each side (x from 90, width 80) and drawn
                // yellow after the blue base layer. The selected number index itself is passed in
                // the slot where the base layers pass their layer count.
                _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
                    nMarginLeft + 20,
                    nMarginTop + ((nCover + nMainBarRadius + nStirrupSpace / 2) / nScale),
                    nScale,
                    nWidth - 40,
                    nCover,
                    nStirrupSpace,
                    nMainBarDiameter,
                    nConfiguration,
                    _viewModel.DrawCanvasGenerator.yellow);

                // This legend call uses fixed pixel arguments, identical in both branches.
                _viewModel.DrawCanvasGenerator.HorizontalGroupSection(canvas,
                    82.5,
                    20,
                    20,
                    12,
                    5,
                    5,
                    LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfGroupRebar,
                    _viewModel.DrawCanvasGenerator.blue,
                    _viewModel.DrawCanvasGenerator.yellow,
                    1);
            }
            else //Layer 2
            {
                var nConfiguration = _viewModel.AddRebarViewModel.TopRebarNumbersSelectedIndex;
                // Same as the layer-1 call, but shifted 20 px down to y = 63.
                _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
                    nMarginLeft + 20,
                    nMarginTop + 20 + ((nCover + nMainBarRadius + nStirrupSpace / 2) / nScale),
                    nScale,
                    nWidth - 40,
                    nCover,
                    nStirrupSpace,
                    nMainBarDiameter,
                    nConfiguration,
                    _viewModel.DrawCanvasGenerator.yellow);

                _viewModel.DrawCanvasGenerator.HorizontalGroupSection(canvas,
                    82.5,
                    20,
                    20,
                    12,
                    5,
                    5,
                    LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfGroupRebar,
                    _viewModel.DrawCanvasGenerator.blue,
                    _viewModel.DrawCanvasGenerator.yellow,
                    1);
            }
        }
    }

    /// <summary>
    /// Ve vach cat
    /// </summary>
    /// <param name="canvas"> Canvas </param>
    public void DrawAddBottomRebarSection(Canvas canvas)
    {
        // The real section was drawn; otherwise the same schematic as the top preview follows.
        if (Draw(canvas, false)) return;
        if (canvas.IsNotNull())
        {
            var nWidth = 120.0;
            var nHeight = 180.0;
            var nCover = 5.0;
            // Holds the same value as nStirrupSpace in the top preview.
            var nSpace = 2.0;
            var nMainBarDiameter = 12.0;
            var nMarginLeft = 70.0;
            var nMarginTop = 30.0;
            var nScale = 1.0;
            var nTopBarLayers = 1;
            var nBottomBarLayers = 1;


            var nMainBarRadius = (nSpace + nMainBarDiameter) / (2 * nScale);

            canvas.Children.Clear();

            //Ve Stirrup
            _viewModel.DrawCanvasGenerator.DrawStirrup(canvas,
            nMarginLeft,
            nMarginTop,
            nScale,
            nWidth,
            nHeight,
            nCover,
            nSpace,
            nMainBarDiameter,
            _viewModel.DrawCanvasGenerator.blue);

            //Ve section Section
            _viewModel.DrawCanvasGenerator.DrawBeamSection(canvas,
            nScale,
            nMarginLeft,
            nMarginTop,
            nWidth,
            nHeight,
            _viewModel.DrawCanvasGenerator.blue);

            //Ve main rebar Section
            _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
            nMarginLeft,
            nMarginTop + ((nCover + nMainBarRadius + nSpace / 2) / nScale),
            nScale,
            nWidth,
            nCover,
            nSpace,
            nMainBarDiameter,
            nTopBarLayers,
            _viewModel.DrawCanvasGenerator.blue);

            _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
            nMarginLeft,
            nMarginTop + ((nHeight - nCover - nMainBarRadius - nSpace / 2) / nScale),
            nScale,
            nWidth,
            nCover,
            nSpace,
            nMainBarDiameter,
            nBottomBarLayers,
            _viewModel.DrawCanvasGenerator.blue);

            // The bottom preview ignores the layer selection. The added bars always share the
            // bottom base layer's y of 197 and are drawn yellow over it.
            var nConfiguration = _viewModel.AddRebarViewModel.BottomRebarNumbersSelectedIndex;

            _viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas,
            nMarginLeft + 20,
            nMarginTop + (((nHeight - nCover - nMainBarRadius - nSpace / 2) / nScale)),
            nScale,
            nWidth - 40,
            nCover,
            nSpace,
            nMainBarDiameter,
            nConfiguration,
            _viewModel.DrawCanvasGenerator.yellow);

            _viewModel.DrawCanvasGenerator.HorizontalGroupSection(canvas,
            82.5,
            20,
            20,
            12,
            5,
            5,
            LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfGroupRebar,
            _viewModel.DrawCanvasGenerator.blue,
            _viewModel.DrawCanvasGenerator.yellow,
            1);
        }
    }

    /// <summary>
    /// Redraws only the top preview.
    /// </summary>
    private void cmbAddTopRebarLayerInfoItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        DrawAddTopRebarSection(canAddTopRebarSectionContent);
    }

    private void TopRebarNumberChanged(object sender, SelectionChangedEventArgs e)
    {
        DrawAddTopRebarSection(canAddTopRebarSectionContent);
    }

    /// <summary>
    /// Redraws only the bottom preview.
    /// </summary>
    private void BottomRebarNumberChanged(object sender, SelectionChangedEventArgs e)
    {
        DrawAddBottomRebarSection(canAddBottomRebarSectionContent);
    }
}
