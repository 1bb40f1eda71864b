/*
 * Hosts a tool window whose side menu swaps one of three pre-built panels into a content host, all
 * sharing one view model that is also the window's DataContext. The constructor sets localized
 * captions, builds the panels, shows the main rebar panel and hooks the preview panel to input
 * inside the host and to changes in the support stirrup list. Switching to the main or stirrup
 * panel re-runs its section refresh, so it picks up a section chosen on the other panel.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.ColumnRebar.Model;
using TaldaTix.Tools.RebarPreview;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.ColumnRebar.View;

public partial class frmColumnRebarMain : BsWindow
{
	private frmStirrupRebar stirrupRebarView;

	private frmMainRebar mainRebarView;

	private frmVisibilitySettings visibilitySettingsView;

	private ColumnRebarViewModel viewModel;

	public RebarPreviewPanel PreviewPanel => previewPanel;

	public frmColumnRebarMain(ColumnRebarViewModel _viewModel)
	{
		viewModel = _viewModel;
		base.DataContext = viewModel;
		InitializeComponent();
		ColumnRebarFormModel columnRebarForm = LanguageModel.Instance.ToolForm.ColumnRebarForm;
		base.Title = columnRebarForm.Name;
		txtMainRebar.Text = columnRebarForm.MainRebar;
		txtStirrupRebar.Text = columnRebarForm.StirrupRebar;
		txtVisibilitySettings.Text = columnRebarForm.VisibilitySettings;
		btnCreate.Content = columnRebarForm.Create;
		btnCancel.Content = columnRebarForm.Cancel;
		// Selecting the menu item before the panels exist can raise SelectionChanged early; the
		// null guard in the handler turns that into a no-op, and the main panel is then shown
		// directly below.
		lstMenu.SelectedItem = itemMainRebar;
		stirrupRebarView = new frmStirrupRebar(viewModel);
		mainRebarView = new frmMainRebar(viewModel);
		visibilitySettingsView = new frmVisibilitySettings(viewModel);
		contentHost.Content = mainRebarView;
		previewPanel.WatchInputs(contentHost);
		viewModel.StirrupRebarViewModel.ListSupportStirrup.CollectionChanged += delegate
		{
			previewPanel.QueueRefresh();
		};
	}

	private void lstMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// The visibility panel is created last, so a null here means construction has not finished
		// and no panel can be shown yet.
		if (visibilitySettingsView == null)
		{
			return;
		}
		object selectedItem = lstMenu.SelectedItem;
		if (selectedItem == itemMainRebar)
		{
			ShowMainRebar(sender, e);
		}
		else if (selectedItem == itemStirrupRebar)
		{
			ShowStirrupRebar(sender, e);
		}
		else if (selectedItem == itemVisibilitySettings)
		{
			ShowVisibilitySettings(sender, e);
		}
	}

	private void ShowMainRebar(object sender, RoutedEventArgs e)
	{
		contentHost.Content = mainRebarView;
		// Both panels edit the same view model, so the section shown here may be stale until it is
		// redrawn.
		mainRebarView.RefreshSection();
	}

	private void ShowStirrupRebar(object sender, RoutedEventArgs e)
	{
		contentHost.Content = stirrupRebarView;
		stirrupRebarView.RefreshSection();
	}

	private void ShowVisibilitySettings(object sender, RoutedEventArgs e)
	{
		contentHost.Content = visibilitySettingsView;
	}
}
