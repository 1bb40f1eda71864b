/*
 * Draws the main rebar tab: elevation diagrams of the top and bottom main bars, and a section
 * preview for each face. The constructor fills the captions, draws both elevations with one layer,
 * and calls RefreshSections. It then subscribes to PropertyChanged on MainRebarViewModel so that
 * any property change redraws both section canvases. Each section draw first tries
 * DrawRebarSection, which uses the real dimensions of the selected BeamCanvasSection. Only when
 * that returns false does it draw a fixed schematic, with bar counts read from the combo boxes.
 * Layer combo handlers redraw the elevation and the section; bar count handlers redraw only the
 * section.
 */
using System.Linq;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.ViewModel;
using TaldaTix.Tools.RebarCanvas;
using System.Windows.Controls;

namespace TaldaTix.Tools.FramingRebar.View
{
  /// <summary>
  /// Interaction logic for frmMainRebar.xaml
  /// </summary>
  public partial class frmMainRebar : UserControl
  {
    /// <summary>
    /// Shared Framing Rebar view model.
    /// </summary>
    private FramingRebarViewModel viewModel;
    /// <summary>
    /// Initializes localized captions, sections, and main rebar tab state.
    /// </summary>
    /// <param name="_viewModel">Shared view model.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmMainRebar view = new frmMainRebar(viewModel);
    /// ```
    /// </example>
    public frmMainRebar(FramingRebarViewModel _viewModel)
    {
      // The styles go into this control's resource dictionary before InitializeComponent, so they
      // are already there when the XAML elements are created.
      BsTheme.ApplyStyles(Resources);
      InitializeComponent();
      // XAML bindings resolve against the main rebar sub-model rather than the shared view model.
      // The viewModel field is still needed for the selected section, diameters, bar layouts and
      // the drawing generator.
      viewModel = _viewModel;
      DataContext = viewModel.MainRebarViewModel;
      topMainRebarTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.TopMainRebar;
      bottomMainRebarTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.BottomMainRebar;
      numberOfLayersTopMainRebarHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfLayer;
      numberOfBarsTopRebarHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
      numberOfBarsBottomRebarHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
      diameterTopRebarHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
      diameterBottomRebarHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
      numberOfLayersTopRebarSectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfLayer;
      numberOfBarsTopRebarSectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
      numberOfBarsBottomRebarSectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.NumberOfRebar;
      diameterTopRebarSectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
      diameterBottomRebarSectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;

      // Both elevations start at one layer; the layer combo handlers later redraw them with 1 or 2
      // layers.
      viewModel.DrawCanvasGenerator.DrawTopMainRebar(topMainRebarCanvas, 1);
      viewModel.DrawCanvasGenerator.DrawBottomMainRebar(bottomMainRebarCanvas, 1);

      // The first draw happens before the subscription. The handler ignores sender and e and
      // redraws both faces for any property that changes.
      RefreshSections();
      viewModel.MainRebarViewModel.PropertyChanged += (sender, e) => RefreshSections();
    }

    /// <summary>
    /// Draws one face of the section preview using the current user layout.
    /// </summary>
    /// <param name="canvas">Preview canvas.</param>
    /// <param name="top">True for the top face; false for the bottom face.</param>
    /// <returns>True only when the section has usable dimensions.</returns>
    private bool DrawRebarSection(Canvas canvas, bool top)
    {
      // Without a section, or with a zero or negative width or height, nothing is drawn here and
      // the caller falls back to the schematic.
      BeamCanvasSection section = viewModel.SectionView;
      if (section == null || section.WidthMm <= 0 || section.HeightMm <= 0)
      {
        return false;
      }

      // The opposite face's main bars (!top) and the flange layout bars are joined into one list.
      // The requested face's own bars are passed separately as the last argument to
      // BeamSectionDrawing.Draw.
      System.Collections.Generic.List<SectionBar> bars = viewModel
        .MainBars(section, !top)
        .Concat(viewModel.FlangeLayout(section).Bars)
        .ToList();
      BeamSectionDrawing.Draw(canvas, viewModel.DrawCanvasGenerator, section, viewModel.StirrupDiameterMm(), bars, viewModel.MainBars(section, top));
      return true;
    }
    /// <summary>
    /// Redraws both main rebar section previews for the selected section.
    /// </summary>
    public void RefreshSections()
    {
      // Index 0 picks the one-layer draw and any other index, including -1, picks the two-layer
      // draw. Both draws begin with the same DrawRebarSection call, so with a usable section the
      // branch only changes the fallback schematic.
      int selectedTopLayer = SelectedLayers(true);
      if (selectedTopLayer == 0)
      {
        DrawTopRebarSection(topRebarSectionCanvas);
      }
      else
      {
        DrawTopRebarWith2LayersSection(topRebarSectionCanvas);
      }

      int selectedBottomLayer = SelectedLayers(false);
      if (selectedBottomLayer == 0)
      {
        DrawBottomRebarSection(bottomRebarSectionCanvas);
      }
      else
      {
        DrawBottomRebarWith2LayersSection(bottomRebarSectionCanvas);
      }
    }

    /// <summary>
    /// Reads the layer selection from the view model, not from the combo boxes, so it reflects
    /// bound state after a PropertyChanged.
    /// </summary>
    private int SelectedLayers(bool top)
    {
      return top
        ? viewModel.MainRebarViewModel.NumberOfLayersTopRebarSelectedIndex
        : viewModel.MainRebarViewModel.NumberOfLayersBottomRebarSelectedIndex;
    }

    /// <summary>
    /// Maps a combo index to a diameter from viewModel.Diameters and returns 0 for any index
    /// outside the list, such as -1 when nothing is selected.
    /// </summary>
    private double BarDiameterMillimeters(int selectedIndex)
    {
      return selectedIndex >= 0 && selectedIndex < viewModel.Diameters.Count
        ? viewModel.Diameters[selectedIndex].Value()
        : 0;
    }
    /// <summary>
    /// Draws the top main rebar section preview for one layer.
    /// </summary>
    /// <param name="canvas">Preview canvas.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmMainRebar m = new frmMainRebar(viewModel);
    ///  m.DrawTopRebarSection(topRebarSectionCanvas);
    /// ```
    /// </example>
    public void DrawTopRebarSection(Canvas canvas)
    {
      // A usable section ends the method here; everything below is the fixed schematic.
      if (DrawRebarSection(canvas, true)) return;
      // The schematic is a fixed 120 by 180 box in canvas units at scale 1, with its left edge at
      // x 70 and its top at y 30.
      const double widthB = 120;
      const double heightH = 180;
      const double clearCover = 5;
      const double stirrupDia = 2;
      const double rebarDia = 12;
      const double marginX = 70;
      const double marginYTop = 30;
      const double unitScale = 1;
      int rebarCount = 2;
      // (2 + 12) / 2 gives 7, the offset from the stirrup line to a bar centre.
      double halfRebarLength = (stirrupDia + rebarDia) / (2 * unitScale);
      // The count is the combo index plus one, so index 0 draws 1 bar and index -1 draws 0. The
      // initial value of 2 is replaced here.
      rebarCount = topAddRebarNumberComboBox.SelectedIndex + 1;
      // The canvas is reused on every redraw, so its old shapes are removed first; otherwise
      // drawings would pile up.
      canvas.Children.Clear();
      viewModel.DrawCanvasGenerator.DrawStirrup(canvas, marginX, marginYTop, unitScale, widthB, heightH, clearCover, stirrupDia, rebarDia, viewModel.DrawCanvasGenerator.blue);
      viewModel.DrawCanvasGenerator.DrawBeamSection(canvas, unitScale, marginX, marginYTop, widthB, heightH, viewModel.DrawCanvasGenerator.blue);
      // The layer's y is 30 + (5 + 7 + 1) / 1, which is 43, just inside the top cover and stirrup.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, marginYTop + (clearCover + halfRebarLength + (stirrupDia / 2)) / unitScale, unitScale, widthB, clearCover, stirrupDia, rebarDia, rebarCount, viewModel.DrawCanvasGenerator.yellow);
    }
    /// <summary>
    /// Draws the top main rebar section preview for two layers.
    /// </summary>
    /// <param name="canvas">Preview canvas.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmMainRebar m = new frmMainRebar(viewModel);
    ///  m.DrawTopRebarWith2LayersSection(topRebarSectionCanvas);
    /// ```
    /// </example>
    public void DrawTopRebarWith2LayersSection(Canvas canvas)
    {
      if (DrawRebarSection(canvas, true)) return;
      const double widthB = 120;
      const double heightH = 180;
      const double clearCover = 5;
      const double stirrupDia = 2;
      const double rebarDia = 12;
      const double marginX = 70;
      const double marginYTop = 30;
      const double unitScale = 1;
      int rebarCountLayer1 = 2;
      int rebarCountLayer2 = 2;
      double halfRebarLength = (stirrupDia + rebarDia) / (2 * unitScale);

      // Each layer takes its bar count from its own combo box, again as index plus one.
      rebarCountLayer1 = topAddRebarNumberComboBox.SelectedIndex + 1;
      rebarCountLayer2 = topAddRebarLayer2NumberComboBox.SelectedIndex + 1;

      canvas.Children.Clear();
      viewModel.DrawCanvasGenerator.DrawStirrup(canvas, marginX, marginYTop, unitScale, widthB, heightH, clearCover, stirrupDia, rebarDia, viewModel.DrawCanvasGenerator.blue);
      viewModel.DrawCanvasGenerator.DrawBeamSection(canvas, unitScale, marginX, marginYTop, widthB, heightH, viewModel.DrawCanvasGenerator.blue);
      // The first layer sits at y 43, the same as in the one-layer draw.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, marginYTop + (clearCover + halfRebarLength + (stirrupDia / 2)) / unitScale, unitScale, widthB, clearCover,
          stirrupDia, rebarDia, rebarCountLayer1, viewModel.DrawCanvasGenerator.yellow);
      // The second layer is 20 units lower: 30 + 13 + 20 / 1 gives 63. Only the 20 is divided by
      // unitScale, which makes no difference while the scale is 1.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, marginYTop + (clearCover + halfRebarLength + (stirrupDia / 2)) + 20 / unitScale, unitScale, widthB,
        clearCover, stirrupDia, rebarDia, rebarCountLayer2, viewModel.DrawCanvasGenerator.yellow);
    }
    /// <summary>
    /// Draws the top main rebar preview after the layer combo changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void TopMainRebarLayerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // viewModel is assigned after InitializeComponent, so selection events raised while the XAML
      // loads find it unset. These IsNotNull checks then skip drawing.
      if (topMainRebarCanvas.IsNotNull()
        && topMainRebarLayerComboBox.IsNotNull()
        && viewModel.IsNotNull()
        && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        // Index 0 draws one layer in both the elevation and the section; any other index draws
        // two.
        if (topMainRebarLayerComboBox.SelectedIndex == 0)
        {
          viewModel.DrawCanvasGenerator.DrawTopMainRebar(topMainRebarCanvas, 1);
          DrawTopRebarSection(topRebarSectionCanvas);
        }
        else
        {
          viewModel.DrawCanvasGenerator.DrawTopMainRebar(topMainRebarCanvas, 2);
          DrawTopRebarWith2LayersSection(topRebarSectionCanvas);
        }
      }
    }
    /// <summary>
    /// Draws the top rebar section after the first layer bar count changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void TopAddRebarNumberComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // A bar count change leaves the elevation alone and only redraws the section. The layer
      // count is read from the combo box itself.
      if (topMainRebarCanvas.IsNotNull()
        && topMainRebarLayerComboBox.IsNotNull()
        && viewModel.IsNotNull()
        && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        if (topMainRebarLayerComboBox.SelectedIndex == 0)
        {
          DrawTopRebarSection(topRebarSectionCanvas);
        }
        else
        {
          DrawTopRebarWith2LayersSection(topRebarSectionCanvas);
        }
      }
    }
    /// <summary>
    /// Draws a matching top section after the second layer count changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void TopAddRebarLayer2NumberComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // When the layer index is 0, a change to the second-layer count still redraws, but the
      // one-layer draw ignores that count.
      if (topMainRebarCanvas.IsNotNull()
      && topMainRebarLayerComboBox.IsNotNull()
      && viewModel.IsNotNull()
      && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        if (topMainRebarLayerComboBox.SelectedIndex == 0)
        {
          DrawTopRebarSection(topRebarSectionCanvas);
        }
        else
        {
          DrawTopRebarWith2LayersSection(topRebarSectionCanvas);
        }
      }
    }
    /// <summary>
    /// Draws the bottom main rebar section preview for one layer.
    /// </summary>
    /// <param name="canvas">Preview canvas.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmMainRebar m = new frmMainRebar(viewModel);
    ///  m.DrawBottomRebarSection(bottomRebarSectionCanvas);
    /// ```
    /// </example>
    public void DrawBottomRebarSection(Canvas canvas)
    {
      // Same fallback as the top face, with the bar row measured up from the bottom of the box.
      if (DrawRebarSection(canvas, false)) return;
      const double widthB = 120;
      const double heightH = 180;
      const double clearCover = 5;
      const double stirrupDia = 2;
      const double rebarDia = 12;
      const double marginX = 70;
      const double marginYBot = 30;
      const double unitScale = 1;
      int rebarCount = 2;
      // As on the top face, this offset is 7.
      double halfRebarLength = (stirrupDia + rebarDia) / (2 * unitScale);

      rebarCount = bottomAddRebarNumberComboBox.SelectedIndex + 1;
      canvas.Children.Clear();
      viewModel.DrawCanvasGenerator.DrawStirrup(canvas, marginX, marginYBot, unitScale, widthB, heightH, clearCover, stirrupDia, rebarDia, viewModel.DrawCanvasGenerator.blue);
      viewModel.DrawCanvasGenerator.DrawBeamSection(canvas, unitScale, marginX, marginYBot, widthB, heightH, viewModel.DrawCanvasGenerator.blue);
      // The bar row sits at (30 + (180 - 5 - 7 - 1)) / 1, which is y 197, just inside the bottom
      // cover and stirrup.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, (marginYBot + (heightH - clearCover - halfRebarLength - (stirrupDia / 2))) / unitScale, unitScale, widthB,
          clearCover, stirrupDia, rebarDia, rebarCount, viewModel.DrawCanvasGenerator.yellow);
    }
    /// <summary>
    /// Draws the bottom main rebar section preview for two layers.
    /// </summary>
    /// <param name="canvas">Preview canvas.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmMainRebar m = new frmMainRebar(viewModel);
    ///  m.DrawBottomRebarWith2LayersSection(bottomRebarSectionCanvas);
    /// ```
    /// </example>
    public void DrawBottomRebarWith2LayersSection(Canvas canvas)
    {
      if (DrawRebarSection(canvas, false)) return;
      const double widthB = 120;
      const double heightH = 180;
      const double clearCover = 5;
      const double stirrupDia = 2;
      const double rebarDia = 12;
      const double marginX = 70;
      const double marginYBot = 30;
      const double unitScale = 1;
      int rebarCountLayer1 = 2;
      int rebarCountLayer2 = 2;
      double halfRebarLength = (stirrupDia + rebarDia) / (2 * unitScale);

      // Layer 1 and layer 2 each take their count from their own bottom combo box, as index plus
      // one.
      rebarCountLayer1 = bottomAddRebarNumberComboBox.SelectedIndex + 1;
      rebarCountLayer2 = bottomAddRebarLayer2NumberComboBox.SelectedIndex + 1;

      canvas.Children.Clear();
      viewModel.DrawCanvasGenerator.DrawStirrup(canvas, marginX, marginYBot, unitScale, widthB, heightH, clearCover, stirrupDia, rebarDia, viewModel.DrawCanvasGenerator.blue);
      viewModel.DrawCanvasGenerator.DrawBeamSection(canvas, unitScale, marginX, marginYBot, widthB, heightH, viewModel.DrawCanvasGenerator.blue);
      // Layer 1 is drawn 20 units above the bottom row, at y 177, so on this face the first layer
      // is the inner one.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, (marginYBot + (heightH - clearCover - halfRebarLength - (stirrupDia / 2)) - 20) / unitScale, unitScale, widthB,
          clearCover, stirrupDia, rebarDia, rebarCountLayer1, viewModel.DrawCanvasGenerator.yellow);
      // Layer 2 is drawn on the bottom row at y 197, the position the one-layer draw uses.
      viewModel.DrawCanvasGenerator.DrawLayerMainBarSection(canvas, marginX, (marginYBot + (heightH - clearCover - halfRebarLength - (stirrupDia / 2))) / unitScale, unitScale, widthB,
          clearCover, stirrupDia, rebarDia, rebarCountLayer2, viewModel.DrawCanvasGenerator.yellow);
    }
    /// <summary>
    /// Draws the bottom main rebar preview after the layer combo changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void ButtomMainRebarLayerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Mirrors the top layer handler for the bottom face, using buttomMainRebarLayerComboBox and
      // bottomMainRebarCanvas.
      if (bottomMainRebarCanvas.IsNotNull()
         && buttomMainRebarLayerComboBox.IsNotNull()
         && viewModel.IsNotNull()
         && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        // Index 0 redraws the bottom elevation and section with one layer; any other index redraws
        // both with two.
        if (buttomMainRebarLayerComboBox.SelectedIndex == 0)
        {
          viewModel.DrawCanvasGenerator.DrawBottomMainRebar(bottomMainRebarCanvas, 1);
          DrawBottomRebarSection(bottomRebarSectionCanvas);
        }
        else
        {
          viewModel.DrawCanvasGenerator.DrawBottomMainRebar(bottomMainRebarCanvas, 2);
          DrawBottomRebarWith2LayersSection(bottomRebarSectionCanvas);
        }
      }
    }
    /// <summary>
    /// Draws the bottom rebar section after the first layer bar count changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void BottomAddRebarNumberComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // A first-layer count change redraws only the bottom section, picking one or two layers from
      // the bottom layer combo.
      if (bottomMainRebarCanvas.IsNotNull()
         && buttomMainRebarLayerComboBox.IsNotNull()
         && viewModel.IsNotNull()
         && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        if (buttomMainRebarLayerComboBox.SelectedIndex == 0)
        {
          DrawBottomRebarSection(bottomRebarSectionCanvas);
        }
        else
        {
          DrawBottomRebarWith2LayersSection(bottomRebarSectionCanvas);
        }
      }
    }
    /// <summary>
    /// Draws a matching bottom section after the second layer count changes.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void BottomAddRebarLayer2NumberComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // When the layer index is 0, the one-layer draw runs and ignores the second-layer count.
      if (bottomMainRebarCanvas.IsNotNull()
        && buttomMainRebarLayerComboBox.IsNotNull()
        && viewModel.IsNotNull()
        && viewModel.DrawCanvasGenerator.IsNotNull())
      {
        if (buttomMainRebarLayerComboBox.SelectedIndex == 0)
        {
          DrawBottomRebarSection(bottomRebarSectionCanvas);
        }
        else
        {
          DrawBottomRebarWith2LayersSection(bottomRebarSectionCanvas);
        }
      }
    }
  }
}
