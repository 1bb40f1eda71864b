/*
 * Dockable Revit page listing families from FamilyHubViewModel, which it uses as DataContext. It
 * loads all families when first loaded and swaps the list's binding between all and favourite
 * families when the view toggles. It fetches the next page when scrolled to the bottom, downloads
 * a family on double-click and opens the batch upload dialog.
 */
using Autodesk.Revit.UI;
using TaldaTix.Models.FamilyHub;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TaldaTix.Tools.FamilyHub
{
    /// <summary>
    /// Khung Family Hub gắn vào Revit: tìm kiếm, lọc, tải family về và upload
    /// </summary>
    public partial class frmFamilyHub : Page, IDockablePaneProvider
    {
        private readonly FamilyHubViewModel _viewModel;

        public frmFamilyHub(FamilyHubViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            // The first fetch waits for Loaded, so the list fills after the page is shown.
            Loaded += async (s, e) => await _viewModel.GetFamilyAsync();
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            // The pane starts docked on the right.
            data.InitialState = new DockablePaneState { DockPosition = DockPosition.Right };
        }

        private async void OnViewChanged(object sender, RoutedEventArgs e)
        {
            // InitializeComponent runs before _viewModel is set, so an event raised while the XAML
            // loads finds it null.
            if (_viewModel == null) return;
            // The binding path is rebuilt on each toggle, pointing the same list at
            // AllFamilies.items or MyFamilies.items of the DataContext.
            lstFamilies.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(_viewModel.IsAllViewActive ? "AllFamilies.items" : "MyFamilies.items"));
            if (_viewModel.IsAllViewActive)
                await _viewModel.GetFamilyAsync();
            else
                await _viewModel.GetMyFavouriteFamiliesAsync();
        }

        private async void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Loads more only at the very end. Offset 800, extent 1200 and viewport 400 give 800 <
            // 800, which is false, so the next page loads; at offset 790 nothing happens.
            if (e.VerticalOffset < e.ExtentHeight - e.ViewportHeight) return;
            if (_viewModel.IsAllViewActive)
                await _viewModel.LoadMoreFamilyAsync();
            else
                await _viewModel.LoadMoreMyFavouriteFamiliesAsync();
        }

        private void OnFamilyDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Needs a selected FamilyModel; a double-click on empty space does nothing.
            if (lstFamilies.SelectedItem is FamilyModel family)
                _viewModel.DownloadFamily(family);
        }

        private void OnBatchUpload(object sender, RoutedEventArgs e)
        {
            _viewModel.OpenBatchUploadDialog();
        }
    }
}
