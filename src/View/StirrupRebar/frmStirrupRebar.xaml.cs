/*
 * Drives the support-tie editor for the selected column section. A filtered view of the shared
 * support-stirrup list fills the grid, and the rebar canvas shows the section so the user can pick
 * 2, 3 or 4 bars to form a tie. RefreshSection resyncs the section combo and refilters the grid.
 * For rectangular sections it also deletes ties that fail the layout check, then redraws the
 * canvas. OnStateChanged then works out which remaining ties still have every bar key on the
 * canvas. A finished pick adds a model to the shared list, while undo, clear and row delete remove
 * one, and each path ends in OnStateChanged and RefreshTieButtons so the canvas, hints and buttons
 * follow the list.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Tools.ColumnRebar.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TaldaTix.Tools.ColumnRebar.View;

public partial class frmStirrupRebar : UserControl
{
    private ColumnRebarViewModel viewModel;
    /// <summary>
    /// Ties sent to the canvas, in canvas order; row hover maps a model to its canvas index through
    /// this list.
    /// </summary>
    private List<SupportStirrupModel> displayedTies = [];
    /// <summary>
    /// Bar keys of the section last drawn; calls to OnStateChanged without a set reuse these keys.
    /// </summary>
    private HashSet<string> placedKeys = [];
    private readonly ListCollectionView dropsView;
    /// <summary>
    /// Set while RefreshSection writes the combo's items and selection, so OnSectionChanged ignores
    /// the SelectionChanged this raises and does not re-enter RefreshSection.
    /// </summary>
    private bool suppressSelection;

    public frmStirrupRebar(ColumnRebarViewModel _viewModel)
    {
        viewModel = _viewModel;
        DataContext = viewModel.StirrupRebarViewModel;
        Resources.ApplyStyles();

        InitializeComponent();

        var rebarCanvas = LanguageModel.Instance.ToolForm.RebarCanvas;
        PickCTieButton.Content = rebarCanvas.CTie;
        PickTriangleButton.Content = rebarCanvas.TriangleTie;
        PickRectangleButton.Content = rebarCanvas.RectangleTie;
        UndoPickButton.Content = rebarCanvas.Undo;
        ClearPickButton.Content = rebarCanvas.Clear;

        var t = LanguageModel.Instance.ToolForm.ColumnRebarForm;
        SectionHeader.Header = t.Section;
        MainTieLabel.Text = t.MainTies;
        SupportTieLabel.Text = t.SupportTies;

        // 箍筋类型和直径
        StirrupRebarTypeHeader.Header = t.StirrupType;
        StirrupSpacingHeader.Header = t.Type1Spacing;
        Stirrup4SpacingHeader.Header = t.Type2Spacing;
        StirrupDiameterHeader.Header = Stirrup4DiameterHeader.Header = t.Diameter;

        // DataGrid 列头
        DropsGrid.Columns[0].Header = t.TieColumn;
        DropsGrid.Columns[1].Header = t.SpacingColumn;
        DropsGrid.Columns[2].Header = t.Diameter;

        // 用当前截面的过滤视图作为列表数据源
        var view = new ListCollectionView(viewModel.StirrupRebarViewModel.ListSupportStirrup);
        // The filter reads SelectedSection each time it runs, so the grid only follows a section
        // change once dropsView.Refresh is called.
        view.Filter = o => ((SupportStirrupModel)o).SectionKey == viewModel.SelectedSection.TieKey;
        dropsView = view;
        DropsGrid.ItemsSource = dropsView;

        // 画布事件：拾取完成即落地一条布箍 → 刷新列表
        RebarCanvas.TieCompleted += OnTieCompleted;
        RebarCanvas.PickStateChanged += RefreshTieButtons;

        // Must run after dropsView is assigned, since RefreshSection refreshes it.
        RefreshSection();
        RefreshTieButtons();

        // 主箍绘制
        DrawMainStirrup(StirrupRebar, viewModel.StirrupRebarViewModel.StirrupTypeSelectedIndex != 0 ? 1 : 0);
    }

    /// <summary>当前选定断面的全部布箍（含已判为无效的，丢弃时需区分）。</summary>
    private List<SupportStirrupModel> SectionStirrups =>
        viewModel.SupportStirrupsOf(viewModel.SelectedSection);

    /// <summary>截面变化：刷新下拉选中项、按断面筛选箍筋列表、重绘画布。</summary>
    public void RefreshSection()
    {
        suppressSelection = true;
        // ItemsSource is reassigned only when the sections collection is a different instance, so
        // an unchanged list is not rebound.
        if (ReferenceEquals(SectionCombo.ItemsSource, viewModel.Sections) == false)
        {
            SectionCombo.ItemsSource = viewModel.Sections;
        }

        SectionCombo.SelectedItem = viewModel.SelectedSection;
        suppressSelection = false;

        dropsView.Refresh();                     // 按当前断面重新筛选
        DroppedHint.Visibility = Visibility.Collapsed;

        // 截面变化：剔除不在新截面里的布箍
        if (viewModel.SelectedSection.Shape == ColumnShape.Rectangle)
        {
            var layout = viewModel.SectionLayout();
            var outOfSection = SectionStirrups.Where(d => !layout.IsValid(d.Bars)).ToList();
            foreach (var dropped in outOfSection)
            {
                viewModel.StirrupRebarViewModel.ListSupportStirrup.Remove(dropped);
            }

            if (outOfSection.Count > 0)
            {
                DroppedHint.Text = string.Format(LanguageModel.Instance.ToolForm.RebarCanvas.DroppedTies, outOfSection.Count);
                DroppedHint.Visibility = Visibility.Visible;
            }
        }

        // 直接重绘画布，不动拾取状态。
        ColumnCanvasSection section;
        try { section = viewModel.CanvasSection(); }
        catch { return; }          // 截面数据不可用时跳过重绘

        RebarCanvas.SetSection(
            section.WidthMm, section.HeightMm, section.CoverMm, section.StirrupDiameterMm,
            section.Bars,
            section.Outline?.Select(p => (System.Collections.Generic.IList<System.Windows.Point>)p),
            section.Ties?.Select(p => (System.Collections.Generic.IList<System.Windows.Point>)p));
        // The keys of the bars just drawn become the placed set that decides which stored ties are
        // still shown.
        OnStateChanged(section.Bars.Select(b => b.Key).ToHashSet());
        RefreshTieButtons();
    }

    /// <summary>筛出有效布箍并送画布显示，统计被隐藏的布箍。</summary>
    /// <param name="placedKeys">当前画布筋点键集；为 null 则沿用上一次的结果。</param>
    private void OnStateChanged(HashSet<string> placedKeys = null)
    {
        if (placedKeys != null)
        {
            this.placedKeys = placedKeys;
        }

        var all = SectionStirrups;
        // Example: three stored ties where one names a bar key missing from placedKeys gives two
        // displayed ties and a hint count of 1.
        displayedTies = all.Where(IsValidInSection).ToList();
        RebarCanvas.SetTies(displayedTies.Select(d => d.Bars));

        var dropped = all.Count - displayedTies.Count;
        // The hint is only made visible here; RefreshSection and OnStartPick collapse it
        // beforehand.
        if (dropped > 0)
        {
            DroppedHint.Text = string.Format(LanguageModel.Instance.ToolForm.RebarCanvas.HiddenTies, dropped);
            DroppedHint.Visibility = Visibility.Visible;
        }
    }

    private void OnTieCompleted(List<string> bars)
    {
        // The bar count selects the label from PickRebarTypes, so it must be 2, 3 or 4. The tie is
        // tagged with the current TieKey so the grid filter and SectionStirrups include it.
        viewModel.StirrupRebarViewModel.ListSupportStirrup.Add(new SupportStirrupModel
        {
            StirrupType = PickRebarTypes[bars.Count],
            Bars = bars,
            SectionKey = viewModel.SelectedSection.TieKey,
        });
        // Called without keys, so the new tie is checked against the bars from the last
        // RefreshSection.
        OnStateChanged();
    }

    private void RefreshTieButtons()
    {
        const string activeStyle = "TieTypeButtonActiveStyle";
        const string pickStyle = "TieTypeButtonStyle";

        var rebarCanvas = LanguageModel.Instance.ToolForm.RebarCanvas;
        // PickCount is the bar count of the active pick mode, or 0 when idle.
        var pick = RebarCanvas.PickCount;
        var buttons = new Dictionary<int, Button>
        {
            [2] = PickCTieButton,
            [3] = PickTriangleButton,
            [4] = PickRectangleButton,
        };

        foreach (var (count, button) in buttons)
        {
            // The button whose count equals the pick mode gets the active style; with pick 0 every
            // button gets the plain style.
            button.Style = (Style)FindResource(count == pick ? activeStyle : pickStyle);
        }

        // Example: rectangle mode with one bar already picked formats the rectangle label, step 2,
        // of 4; a nonzero pick must be a key of buttons.
        HintText.Text = pick == 0
            ? rebarCanvas.IdleHint
            : string.Format(rebarCanvas.PickHint,
                buttons[pick].Content, RebarCanvas.PickedCount + 1, pick);

        var section = SectionStirrups;
        // Any stored tie of the section enables undo and clear, including ties hidden from the
        // canvas.
        var canUndo = section.Any();
        UndoPickButton.IsEnabled = canUndo;
        ClearPickButton.IsEnabled = canUndo;
    }

    /// <summary>点击拾取按钮：停止拾取 / 切换到该类型继续拾取。</summary>
    private void OnStartPick(int count)
    {
        DroppedHint.Visibility = Visibility.Collapsed;
        // Clicking the button of the active mode passes 0 and stops picking; any other button
        // switches to its bar count.
        RebarCanvas.StartPick(RebarCanvas.PickCount == count ? 0 : count);
    }

    /// <summary>
    /// 绘制钢筋
    /// </summary>
    /// <param name="type">箍筋类型: 0 – L 型 | 1 – L4 型</param>
    public void DrawMainStirrup(Canvas canvas, int type = 0)
    {
        if (type == 0)
        {
            // Both variants get the same fixed arguments; only the generator method differs.
            viewModel.DrawCanvasGenerator.DrawColumnStirrupTypeL(canvas, 150, 30, 150, 300, 80, 20);
        }
        else
        {
            viewModel.DrawCanvasGenerator.DrawColumnStirrupTypeL4(canvas, 150, 30, 150, 300, 80, 20);
        }
    }

    private void OnSectionChanged(object sender, SelectionChangedEventArgs e)
    {
        e.Handled = true;
        // Ignores changes raised while RefreshSection sets the selection, and any selected item
        // that is not a ColumnSectionChoice, such as null.
        if (suppressSelection || SectionCombo.SelectedItem is not ColumnSectionChoice choice)
        {
            return;
        }

        // Picking stops before SelectedSection changes, so the canvas is idle when RefreshSection
        // redraws it.
        RebarCanvas.StartPick(0);   // 中途停止拾取箍筋
        viewModel.SelectedSection = choice;
        RefreshSection();
    }

    private void OnPickCTie(object sender, RoutedEventArgs e) => OnStartPick(2);
    private void OnPickTriangle(object sender, RoutedEventArgs e) => OnStartPick(3);
    private void OnPickRectangle(object sender, RoutedEventArgs e) => OnStartPick(4);

    /// <summary>撤销：移除当前断面的最后一条布箍。</summary>
    private void OnUndoPick(object sender, RoutedEventArgs e)
    {
        // The section's last stored tie is removed even if it is hidden from the canvas.
        var lastTie = SectionStirrups.LastOrDefault();
        if (lastTie != null)
        {
            viewModel.StirrupRebarViewModel.ListSupportStirrup.Remove(lastTie);
        }

        OnStateChanged();
        RefreshTieButtons();
    }

    /// <summary>清空：移除当前断面的全部布箍并回到待拾状态。</summary>
    private void OnClearPick(object sender, RoutedEventArgs e)
    {
        foreach (var dropped in SectionStirrups)
        {
            viewModel.StirrupRebarViewModel.ListSupportStirrup.Remove(dropped);
        }

        // Clear also leaves pick mode by passing 0.
        RebarCanvas.StartPick(0);
        OnStateChanged();
        RefreshTieButtons();
    }

    private void OnDeleteDrop(object sender, RoutedEventArgs e)
    {
        // Only a sender whose DataContext is a tie model is acted on.
        if (((FrameworkElement)sender).DataContext is not SupportStirrupModel selected)
        {
            return;
        }

        var ties = viewModel.StirrupRebarViewModel.ListSupportStirrup;
        ties.Remove(selected);

        // Passing -1 clears the highlight, because the row under the pointer is gone and the
        // remaining canvas indices shift.
        RebarCanvas.HighlightTie(-1);
        OnStateChanged();
        RefreshTieButtons();
    }

    private void OnRowMouseEnter(object sender, MouseEventArgs e)
    {
        if (((FrameworkElement)sender).DataContext is SupportStirrupModel tie)
        {
            // A tie that is not displayed gives -1 from IndexOf, the same value sent on mouse
            // leave.
            RebarCanvas.HighlightTie(displayedTies.IndexOf(tie));
        }
    }

    private void OnRowMouseLeave(object sender, MouseEventArgs e)
    {
        RebarCanvas.HighlightTie(-1);
    }

    private void OnRebarTypeChanged(object sender, SelectionChangedEventArgs e)
    {
        // Redraws the main stirrup with the same index-to-type rule as the constructor.
        DrawMainStirrup(StirrupRebar, viewModel.StirrupRebarViewModel.StirrupTypeSelectedIndex != 0 ? 1 : 0);
    }

    /// <summary>筋点数 → 箍筋类型标签：C箍 / 三角箍 / 矩形箍。</summary>
    private static readonly Dictionary<int, string> PickRebarTypes = new()
    {
        [2] = "C箍",
        [3] = "三角箍",
        [4] = "矩形箍",
    };

    /// <summary>筋点全部仍存在于当前画布才有意义。</summary>
    private bool IsValidInSection(SupportStirrupModel support) => support.Bars?.All(placedKeys.Contains) == true;
}
