/*
 * Code-behind for the opening rebar dialog: it binds the window to the view model, gives the
 * preview panel a builder, and keeps the opening canvas in step with the selected opening. Canvas
 * side clicks flip the matching side row's Enabled flag, and corner clicks go through the view
 * model. Any toggle checked or unchecked inside Root refreshes the side rows and redraws the
 * canvas. SyncCanvas runs on every OpeningChanged event and once at the end of construction.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using TaldaTix.Controls;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Tools.OpeningRebar.Model;
using TaldaTix.Tools.OpeningRebar.ViewModel;
using TaldaTix.Tools.RebarCanvas;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.OpeningRebar.View;

public partial class frmOpeningRebar : BsWindow
{
    private readonly OpeningRebarViewModel _viewModel;

    public OpeningRebarViewModel ViewModel => _viewModel;

    public frmOpeningRebar(OpeningRebarViewModel viewModel)
    {
        _viewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;

        var strings = viewModel.Strings;

        PreviewPanel.SetTexts(viewModel.MeshStrings.PreviewTitle, viewModel.PreviewCaption);
        PreviewPanel.SetLegend(new (PreviewBarKind, string)[]
        {
            (PreviewBarKind.OpeningUBar, strings.UBars),
            (PreviewBarKind.OpeningMainBar, strings.MainBars),
            (PreviewBarKind.OpeningDiagonal, strings.DiagonalBars),
        });
        // Returns null instead of a model while no builder was supplied or IsValid fails, so the
        // preview is never built from settings that Create would reject.
        PreviewPanel.BuildPreview = () => viewModel.BuildPreview == null || !viewModel.IsValid()
            ? null
            : viewModel.BuildPreview(viewModel.Settings);
        PreviewPanel.WatchInputs(Root);

        Canvas.SideClicked += idx =>
        {
            // ElementAtOrDefault gives null for an index outside SideRows, so a click arriving
            // while no opening is selected (SideRows empty) does nothing.
            var row = viewModel.SideRows.ElementAtOrDefault(idx);
            if (row is not null)
                row.Enabled = !row.Enabled;
        };
        Canvas.CornerClicked += corner =>
        {
            // ToggleCorner raises OpeningChanged, which redraws the canvas; the preview refresh is
            // queued separately here.
            viewModel.ToggleCorner(corner);
            PreviewPanel.QueueRefresh();
        };

        viewModel.OpeningChanged += SyncCanvas;
        // Checked and Unchecked bubble up to Root from toggle buttons inside it, so this one pair
        // of handlers covers every checkbox in the window.
        Root.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler((_, _) => SyncPreview()));
        Root.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler((_, _) => SyncPreview()));
        // Initial draw is needed because the view model set SelectedOpening in its own
        // constructor, before this window subscribed to OpeningChanged.
        SyncCanvas();
    }

    private void SyncPreview()
    {
        // Rows are refreshed first so what they show matches Settings before the canvas reads the
        // same settings.
        foreach (var row in ViewModel.SideRows)
            row.Refresh();

        SyncCanvas();
    }

    private void SyncCanvas()
    {
        var opening = ViewModel.SelectedOpening;
        if (opening is null)
        {
            Canvas.Clear();
            return;
        }

        var settings = ViewModel.Settings;

        // Each side gets one of three states: NoHost when the opening has no host on that side,
        // otherwise Off or On from the settings; e.g. host on sides 0–2 with side 1 disabled gives
        // [On, Off, On, NoHost].
        var shown = Enumerable.Range(0, 4).Select(side => !opening.SideHasHost[side]
            ? OpeningPartState.NoHost
            : !settings.SideEnabled(opening.Key, side, opening.IsWall) ? OpeningPartState.Off : OpeningPartState.On).ToArray();
        var corners = Enumerable.Range(0, 4).Select(corner => !opening.CornerHasHost(corner)
            ? OpeningPartState.NoHost
            : !settings.CornerEnabled(opening.Key, corner) ? OpeningPartState.Off : OpeningPartState.On).ToArray();

        Canvas.SetOpening(opening.WidthMm, opening.HeightMm,
            opening.HostLoops.Select(l => (System.Collections.Generic.IList<System.Windows.Point>)l),
            shown, corners, Enumerable.Range(0, 4).Select(side => ViewModel.SideLabel(opening, side)).ToArray());
    }

    private void OnSideMouseEnter(object sender, MouseEventArgs e)
    {
        if (((FrameworkElement)sender).DataContext is OpeningSideRow row)
            Canvas.HighlightSide(row.Index);
    }

    /// <summary>
    /// Leaving a row passes -1, an index no side has, to HighlightSide.
    /// </summary>
    private void OnSideMouseLeave(object sender, MouseEventArgs e) => Canvas.HighlightSide(-1);

    private void OnResetClick(object sender, RoutedEventArgs e)
    {
        // Reset and apply-to-all change Settings outside the bound controls, so the preview
        // refresh is queued explicitly after each.
        ViewModel.ResetOpening();
        PreviewPanel.QueueRefresh();
    }

    private void OnApplyAllClick(object sender, RoutedEventArgs e)
    {
        ViewModel.ApplyToAllOpenings();
        PreviewPanel.QueueRefresh();
    }
}
