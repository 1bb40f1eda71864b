/*
 * Code-behind for the render window. The view model is its data context. Scrolling to the bottom
 * asks the view model for more results. Clicking an image opens its file or link in the default
 * shell application. The screenshot button starts a background reload while it also requests a new
 * screenshot.
 */
using TaldaTix.Controls;
using TaldaTix.Models.Render;
using TaldaTix.Tools.Render.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.Render.View
{
    /// <summary>
    /// Interaction logic for frmRender.xaml
    /// </summary>
    public partial class frmRender : BsWindow
    {
        RenderViewModel viewModel;
        public frmRender(RenderViewModel viewModel)
        {
            InitializeComponent();

            this.viewModel = viewModel;

            this.DataContext = viewModel;

            scroll.ScrollChanged += OnscrollChanged;
        }

        private async void OnscrollChanged(object sender, ScrollChangedEventArgs e)
        {

            if (viewModel != null)
            {
                var scrollViewer = (ScrollViewer)sender;

                // Equality means the view is at its lowest point. The check also passes when the
                // content fits without scrolling, since both values are then zero. So any scroll
                // or extent change in that state triggers LoadMore.
                if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)
                {
                    await viewModel.LoadMore();
                }
            }
        }

        /// <summary>
        /// Errors from Initial are caught and dropped, so a failed reload leaves the window as it
        /// was.
        /// </summary>
        private async void LoadInitial()
        {
            try
            {
                await viewModel.Initial();
            }
            catch
            {
            }
        }

        private void OnImageClick(object sender,System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each image element is bound to one RenderResponseModel, so the clicked element's
            // DataContext is that item.
            var image = (RenderResponseModel)((FrameworkElement)sender).DataContext;
            // UseShellExecute hands Image to the shell, which opens it with whatever application
            // is registered for that path or URL.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = image.Image, UseShellExecute = true });
        }

        private async void OnClickNewScreenshot(object sender, RoutedEventArgs e)
        {
            if(viewModel != null)
            {
                // The reload runs on a thread-pool task and is not awaited. TakeNewScreenshot is
                // called right away and does not wait for it.
                new Task(LoadInitial).Start();
                viewModel.TakeNewScreenshot();
            }
        }
    }
}
