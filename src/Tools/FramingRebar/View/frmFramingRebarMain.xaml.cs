using System.Linq;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.ViewModel;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.RebarPreview;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.FramingRebar.View
{
  /// <summary>
  /// Interaction logic for frmFramingRebarMain.xaml
  /// </summary>
  public partial class frmFramingRebarMain : BsWindow
  {
    /// <summary>
    /// Stirrup tab (<see cref="frmStirrupRebar"/>).
    /// </summary>
    private frmStirrupRebar frmStirrupRebarUc;
    /// <summary>
    /// Main rebar tab (<see cref="frmMainRebar"/>).
    /// </summary>
    private frmMainRebar frmMainRebarUc;
    /// <summary>
    /// Added rebar tab (<see cref="frmAddRebar"/>).
    /// </summary>
    private frmAddRebar frmAddRebarUc;
    /// <summary>
    /// Support rebar tab (<see cref="frmSupportRebar"/>).
    /// </summary>
    private frmSupportRebar frmSupportRebarUc;
    /// <summary>
    /// Flange rebar tab (<see cref="frmFlangeRebar"/>).
    /// </summary>
    private frmFlangeRebar frmFlangeRebarUc;
    /// <summary>
    /// Visibility settings tab (<see cref="frmVisibilitySettings"/>).
    /// </summary>
    private frmVisibilitySettings frmVisibilitySettingsUc;
    /// <summary>
    /// View model shared with the inner tabs.
    /// </summary>
    private FramingRebarViewModel viewModel;

    /// <summary>
    /// Initializes the window, sections combo box, preview, and selected tab.
    /// </summary>
    /// <param name="_viewModel">View model shared with the inner tabs.</param>
    /// <example>
    /// Example:
    /// ```csharp
    ///  frmFramingRebarMain window = new frmFramingRebarMain(viewModel);
    /// ```
    /// </example>
    public frmFramingRebarMain(FramingRebarViewModel _viewModel)
    {
      viewModel = _viewModel;
      DataContext = viewModel;
      InitializeComponent();
      Title = LanguageModel.Instance.ToolForm.FramingRebarForm.Name;
      beamSectionListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.StirrupRebar;
      mainRebarListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.MainRebar;
      addRebarListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.AddRebar;
      supportRebarListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.SupportRebar;
      visibilityListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.VisibilitySettings;
      createButton.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.Create;
      cancelButton.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.Cancel;
      panel.SelectedItem = beamSectionListBoxItem;
      frmStirrupRebarUc = new frmStirrupRebar(viewModel);
      frmMainRebarUc = new frmMainRebar(viewModel);
      frmAddRebarUc = new frmAddRebar(viewModel);
      frmSupportRebarUc = new frmSupportRebar(viewModel);
      frmFlangeRebarUc = new frmFlangeRebar(viewModel);
      flangeRebarListBoxItemTextBlock.Text = LanguageModel.Instance.ToolForm.FramingRebarForm.FlangeRebar;
      flangeRebarListBoxItem.Visibility = viewModel.HasFlangedSections ? Visibility.Visible : Visibility.Collapsed;
      sectionHeaderedContentControl.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Section;
      sectionComboBox.ItemsSource = viewModel.Sections;
      sectionComboBox.SelectedItem = viewModel.SectionView;
      sectionHeaderedContentControl.Visibility = viewModel.Sections.Any() ? Visibility.Visible : Visibility.Collapsed;
      frmVisibilitySettingsUc = new frmVisibilitySettings(viewModel);
      contentControl.Content = frmStirrupRebarUc;
      previewPanel.WatchInputs(contentControl);
    }

    /// <summary>
    /// Routes the sidebar selection to the matching tab and Revit preview.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void UPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (frmMainRebarUc == null)
      {
        return;
      }

      object selectedItem = panel.SelectedItem;
      if (selectedItem == beamSectionListBoxItem)
      {
        ListBoxItem_Selected(sender, e);
        return;
      }

      if (selectedItem == mainRebarListBoxItem)
      {
        ListBoxItem_Selected_1(sender, e);
        return;
      }

      if (selectedItem == addRebarListBoxItem)
      {
        ListBoxItem_Selected_2(sender, e);
        return;
      }

      if (selectedItem == supportRebarListBoxItem)
      {
        ListBoxItem_Selected_3(sender, e);
        return;
      }

      if (selectedItem == flangeRebarListBoxItem)
      {
        FlangeRebarListBoxItem_Selected(sender, e);
        return;
      }

      if (selectedItem != visibilityListBoxItem)
      {
        return;
      }

      ListBoxItem_Selected_4(sender, e);
    }

    /// <summary>
    /// Gets the preview panel.
    /// </summary>
    public RebarPreviewPanel PreviewPanel => previewPanel;
    /// <summary>
    /// Refreshes all child tabs that depend on the selected section.
    /// </summary>
    private void RefreshAddRebarSections()
    {
      frmMainRebarUc.RefreshSections();
      frmAddRebarUc.RefreshSections();
      frmSupportRebarUc.RefreshSections();
      frmFlangeRebarUc.RefreshSections();
    }
    /// <summary>
    /// Selects a section and refreshes section dependent tab data.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Selection changed arguments.</param>
    private void SectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      BeamCanvasSection selected = sectionComboBox.SelectedItem as BeamCanvasSection;
      if (selected == null || frmMainRebarUc == null)
      {
        return;
      }

      viewModel.SectionView = selected;
      RefreshAddRebarSections();
    }
    /// <summary>
    /// Shows the flange tab and refreshes its section dependent data.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void FlangeRebarListBoxItem_Selected(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmFlangeRebarUc;
      frmFlangeRebarUc.RefreshSections();
    }
    /// <summary>
    /// Shows the stirrup tab.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmStirrupRebarUc;
    }
    /// <summary>
    /// Shows the main rebar tab and refreshes its section dependent data.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void ListBoxItem_Selected_1(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmMainRebarUc;
      frmMainRebarUc.RefreshSections();
    }
    /// <summary>
    /// Shows the added rebar tab and refreshes its section dependent data.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void ListBoxItem_Selected_2(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmAddRebarUc;
      frmAddRebarUc.RefreshSections();
    }
    /// <summary>
    /// Shows the support rebar tab and refreshes its section dependent data.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void ListBoxItem_Selected_3(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmSupportRebarUc;
      frmSupportRebarUc.RefreshSections();
    }
    /// <summary>
    /// Shows the visibility settings tab.
    /// </summary>
    /// <param name="sender">WPF sender.</param>
    /// <param name="e">Click arguments.</param>
    private void ListBoxItem_Selected_4(object sender, RoutedEventArgs e)
    {
      contentControl.Content = frmVisibilitySettingsUc;
    }
  }
}
