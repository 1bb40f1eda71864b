/*
 * WPF window bound to a FoundationRebarViewModel. It opens on a tab chosen by which foundation
 * kinds are present and sets up the 3D preview's texts, legend and builder. It also gives the pile
 * and beam tie panels the settings' SectionTies. The preview refreshes through its own input
 * watching and through tie changes. The section panels refresh through a 350 ms debounce timer fed
 * by checkbox, text and selection changes inside panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using TaldaTix.Controls;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.FoundationRebar.ViewModel;
using TaldaTix.Tools.RebarCanvas;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.FoundationRebar.View;

/// <summary>
/// Foundation reinforcement form with a 3D preview and tie section panels for piles and beams.
/// </summary>
public partial class frmFoundationRebar : BsWindow {
    private readonly FoundationRebarViewModel _viewModel;
    private readonly DispatcherTimer _previewTimer;

    public FoundationRebarViewModel ViewModel => _viewModel;

    public frmFoundationRebar(FoundationRebarViewModel viewModel) {
        _viewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;

        // Preference order is footing, strip, beam, then pile; slab is the fallback.
        tabs.SelectedItem = viewModel.HasFootings ? tabFooting : viewModel.HasStrips ? tabStrip : viewModel.HasBeams ? tabBeam : viewModel.HasPiles ? tabPile : tabSlab;

        FoundationRebarFormModel text = viewModel.Strings;
        preview.SetTexts(viewModel.MeshStrings.PreviewTitle, viewModel.PreviewCaption);
        preview.SetLegend(new (PreviewBarKind, string)[] {
            (PreviewBarKind.Layer2Major, text.LegendBottom1), (PreviewBarKind.Layer2Minor, text.LegendBottom2),
            (PreviewBarKind.Layer1Major, text.LegendTop1), (PreviewBarKind.Layer1Minor, text.LegendTop2),
            (PreviewBarKind.EdgeBar, text.LegendEdge),
            (PreviewBarKind.MainBar, text.LegendPileBars), (PreviewBarKind.Stirrup, text.LegendStirrups),
        });
        // Yields null rather than building when there is no builder or the settings are invalid.
        preview.BuildPreview = () => viewModel.BuildPreview is not null && viewModel.IsValid() ? viewModel.BuildPreview(viewModel.Settings) : null;
        preview.WatchInputs(panel);

        foreach (SectionTiesPanel panelSection in new[] { pilePanel, beamPanel }) {
            // Both panels receive the same SectionTies value, and an edit in either queues a
            // preview refresh.
            panelSection.Ties = viewModel.Settings.SectionTies;
            panelSection.TiesChanged += preview.QueueRefresh;
        }

        _previewTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(350) };
        // Stopping on the first tick makes each burst of edits refresh only once.
        _previewTimer.Tick += (s, a) => {
            _previewTimer.Stop();
            RefreshSections();
        };
        // Restarting resets the interval, so three keystrokes 100 ms apart give one refresh 350 ms
        // after the last.
        RoutedEventHandler restart = (_, _) => {
            _previewTimer.Stop();
            _previewTimer.Start();
        };
        // Handlers on panel catch the bubbling events of every child control.
        panel.AddHandler(ToggleButton.CheckedEvent, restart);
        panel.AddHandler(ToggleButton.UncheckedEvent, restart);
        panel.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((_, a) => restart(this, a)));
        panel.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler((_, a) => restart(this, a)));

        // Fills the section panels at once instead of waiting for the first edit.
        RefreshSections();
    }

    /// <summary>Updates the pile and beam tie section panels from the current settings.</summary>
    private void RefreshSections() {
        // Invalid settings leave the panels showing their earlier sections.
        if (_viewModel.DescribeSections is null || !_viewModel.IsValid()) return;
        List<TieSection> sections;
        // A failing description is ignored, again keeping the previous sections.
        try { sections = _viewModel.DescribeSections(_viewModel.Settings); }
        catch (Exception) { return; }
        // Sections are split between the two panels by key prefix.
        if (_viewModel.HasPiles) pilePanel.SetSections(sections.Where(s => s.Key.StartsWith(_31_82795802_tool.rb0000181)).ToList());
        if (_viewModel.HasBeams) beamPanel.SetSections(sections.Where(s => s.Key.StartsWith(_32_61394218_tool.rb0000196)).ToList());
    }
}
