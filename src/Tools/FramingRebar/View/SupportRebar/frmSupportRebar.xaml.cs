/*
 * Code-behind for the support rebar panel, bound to the shared view model's SupportRebarViewModel.
 * After localizing its controls, it draws a support rebar sketch and a beam cross-section. It then
 * subscribes to the support view model's PropertyChanged so the section is redrawn. The section
 * comes from the model's SectionView when that has a positive width and height. Otherwise a fixed
 * sample beam is drawn, with a hook added when IsStirrupRebar is set. RefreshSections and the
 * button handler run the same redraw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.ViewModel;
using ComboBox = System.Windows.Controls.ComboBox;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace TaldaTix.Tools.FramingRebar.View;

public partial class frmSupportRebar
{
    private readonly FramingRebarViewModel _framingRebarViewModel;

    public frmSupportRebar(FramingRebarViewModel _viewModel)
    {
        _framingRebarViewModel = _viewModel;
        DataContext = _framingRebarViewModel.SupportRebarViewModel;
        BsTheme.ApplyStyles(Resources);
        
        InitializeComponent();
        chkSupportRebar.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.AddSupportRebar;
        chkIsStirrupRebar.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.UsingStirrupRebar;
        StirrupSpacing.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.StirrupSpacing;
        StirrupDiameter.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.StirrupDiameter;
        cboSideBarDiameter.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
        SideBarsPerFace.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.SideBarsPerFace;
        _framingRebarViewModel.DrawCanvasGenerator.DrawSupportRebar(SupportRebarCanvas);
        DrawSideRebarSection(canvasSectionSideRebar);

        // Every property change, whatever its name, redraws the section, so the preview follows
        // each edit in the bound controls.
        _framingRebarViewModel.SupportRebarViewModel.PropertyChanged += SupportRebarViewModel_PropertyChanged;
    }

    /// <summary>Refreshes the cross-section from the current model (e.g. when the tab becomes visible).</summary>
    public void RefreshSections()
    {
        DrawSideRebarSection(canvasSectionSideRebar);
    }

    /// <summary>
    /// Returns false without drawing when there is no SectionView or its width or height is zero or
    /// negative, which leaves the caller to draw the sample. Otherwise it passes the side bars, the
    /// stirrup diameter, and the main bars for both values of MainBars' flag, concatenated into one
    /// list, to BeamSectionDrawing.Draw.
    /// </summary>
    private bool TryDrawSectionFromModel(Canvas canvas)
    {
        var section = _framingRebarViewModel.SectionView;
        if (section == null || section.WidthMm <= 0 || section.HeightMm <= 0)
            return false;

        var (sideRebarSelf, sideRebarGroup) = _framingRebarViewModel.SideBars(section);
        var bottomMainRebarSelfInLayers = _framingRebarViewModel.MainBars(section, true).Concat(_framingRebarViewModel.MainBars(section, false)).ToList();
        BeamSectionDrawing.Draw(canvas, _framingRebarViewModel.DrawCanvasGenerator, section,
            _framingRebarViewModel.StirrupDiameterMm(),
            bottomMainRebarSelfInLayers, 
            sideRebarSelf, 
            null,
            sideRebarGroup);
        return true;
    }

    public void DrawSideRebarSection(Canvas canvas)
    {
        // A section from the model takes precedence; the sample below is drawn only when that
        // attempt returns false.
        if (TryDrawSectionFromModel(canvas)) return;
        
        //Beam with stirrup rebar
        var beamWidth = 120;
        var beamHeight = 180;
        var cover = 5;
        var stirrupDia = 2;
        var sideRebarDia = 12;
        var sideBeamOffSet = 70;
        var canvasBoard = 30;
        var scale = 1;
        var numberOfRebarLayers1 = 3;
        // The cast avoids integer division: (2 + 12) / (2 * 1) = 7.0.
        var averageHeightOfSideRebarLayer1 = (double)(stirrupDia + sideRebarDia) / (2 * scale);
        
        // Cleared first so each redraw of the sample replaces the previous drawing instead of
        // stacking on top of it.
        canvas.Children.Clear();
        //Self beam rebar
        _framingRebarViewModel.DrawCanvasGenerator.DrawStirrup( //Self stirrup
            canvas,
            sideBeamOffSet,
            canvasBoard,
            scale,
            beamWidth,
            beamHeight,
            cover,
            stirrupDia,
            sideRebarDia,
            _framingRebarViewModel.DrawCanvasGenerator.blue
        );
        _framingRebarViewModel.DrawCanvasGenerator.DrawBeamSection( //Concrete beam
            canvas,
            scale,
            sideBeamOffSet,
            canvasBoard,
            beamWidth,
            beamHeight,
            _framingRebarViewModel.DrawCanvasGenerator.blue
        );
        // Vertical position of the upper layer: 30 + (5 + 7 + 2 / 2) / 1 = 43.
        _framingRebarViewModel.DrawCanvasGenerator.DrawLayerMainBarSection(
            //Upper main rebar
            canvas,
            sideBeamOffSet,
            canvasBoard + (cover + averageHeightOfSideRebarLayer1 + (double)stirrupDia / 2) / scale,
            scale,
            beamWidth,
            cover,
            stirrupDia,
            sideRebarDia,
            numberOfRebarLayers1,
            _framingRebarViewModel.DrawCanvasGenerator.blue
        );
        // Vertical position of the lower layer: 30 + (180 − 5 − 7 − 1) / 1 = 197.
        _framingRebarViewModel.DrawCanvasGenerator.DrawLayerMainBarSection(
            //Lower main rebar
            canvas,
            sideBeamOffSet,
            canvasBoard + (beamHeight - cover - averageHeightOfSideRebarLayer1 - (double)stirrupDia / 2) / scale,
            scale,
            beamWidth,
            cover,
            stirrupDia,
            sideRebarDia,
            numberOfRebarLayers1,
            _framingRebarViewModel.DrawCanvasGenerator.blue
        );
        //Side beam rebar
        _framingRebarViewModel.DrawCanvasGenerator.DrawLayerMainBarSection( //Upper Beam main rebar
            canvas,
            sideBeamOffSet,
            canvasBoard + beamHeight / 2 / scale,
            scale,
            beamWidth,
            cover,
            stirrupDia,
            sideRebarDia,
            1,
            _framingRebarViewModel.DrawCanvasGenerator.yellow
        );

        // The hook is drawn at the same height as the yellow side layer with an angle argument of
        // Math.PI, and only when IsStirrupRebar is true.
        if (_framingRebarViewModel.SupportRebarViewModel.IsStirrupRebar)
        {
            //Support Rebar
            _framingRebarViewModel.DrawCanvasGenerator.DrawHook(canvas,
                sideBeamOffSet,
                canvasBoard + beamHeight / 2 / scale,
                1,
                beamWidth,
                cover,
                stirrupDia,
                sideRebarDia,
                _framingRebarViewModel.DrawCanvasGenerator.yellow,
                Math.PI
            );
        }
    }

    /// <summary>
    /// Redraws on demand, using the same path as the constructor and property changes.
    /// </summary>
    private void Output_btnSideBarS_OnClick(object sender, RoutedEventArgs e)
    {
        DrawSideRebarSection(canvasSectionSideRebar);
    }

    #region Event
    
    private void SupportRebarViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        DrawSideRebarSection(canvasSectionSideRebar);
    }
    #endregion
}
