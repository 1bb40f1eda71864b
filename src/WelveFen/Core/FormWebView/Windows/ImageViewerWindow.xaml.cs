/*
 * Displays a remote image in a window where the user can zoom, pan, open the URL through the
 * shell, or save the image to disk. The constructor starts the bitmap load at once. Wheel, drag
 * and button handlers all change one shared zoom factor and the ImageScale/ImageTranslate
 * transforms, through SetZoom or ResetZoom. Loading state and the size or error text are set in
 * whichever of four places finishes the load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Net.Http;
using System.IO;
using TaldaTix.Controls;
using TaldaTix.Tools.DiscordChat;
using TaldaTix.Tools.DiscordChat.Properties;
using Microsoft.Win32;

namespace TaldaTix.Tools.DiscordChat
{
    /// <summary>
    /// Ventana de visualización de imágenes de Discord
    /// </summary>
    public partial class ImageViewerWindow : BsWindow
    {
        public string ImageSource { get; }
        public string ImageTitle { get; }
        
        /// <summary>
        /// Current scale applied to both axes; SetZoom keeps it within MinZoom..MaxZoom, and
        /// ResetZoom sets it back to 1.0.
        /// </summary>
        private double _zoomFactor = 1.0;
        private bool _isPanning = false;
        private Point _panStart;
        private const double ZoomStep = 0.25;
        private const double MinZoom = 0.1;
        private const double MaxZoom = 5.0;
        
        private bool _isLoading = true;
        public bool IsLoading
        {
            get => _isLoading;
            set => _isLoading = value;
        }

        public ImageViewerWindow(string imageUrl, string title = "Image")
        {
            ImageSource = imageUrl;
            ImageTitle = title;
            // DataContext is set before InitializeComponent so XAML bindings resolve against this
            // window's properties as soon as they are created.
            DataContext = this;
            InitializeComponent();
            
            LoadImage();
        }

        private void LoadImage()
        {
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // A relative or malformed string makes the Uri constructor throw, and that lands
                // in the catch below.
                bitmap.UriSource = new Uri(ImageSource);
                // OnLoad reads the whole image into memory once it has loaded.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                
                bitmap.DownloadCompleted += (s, e) =>
                {
                    IsLoading = false;
                    LoadingSpinner.Visibility = System.Windows.Visibility.Collapsed;
                    ImageSize.Text = $"{bitmap.PixelWidth} × {bitmap.PixelHeight}";
                };
                
                bitmap.DownloadFailed += (s, e) =>
                {
                    IsLoading = false;
                    LoadingSpinner.Visibility = System.Windows.Visibility.Collapsed;
                    ImageSize.Text = "Error loading image";
                };
                
                MainImage.Source = bitmap;

                // An image that finished loading inside EndInit raises no DownloadCompleted, so
                // the spinner and size text are updated here instead.
                if (!bitmap.IsDownloading)
                {
                    IsLoading = false;
                    LoadingSpinner.Visibility = System.Windows.Visibility.Collapsed;
                    ImageSize.Text = $"{bitmap.PixelWidth} × {bitmap.PixelHeight}";
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                LoadingSpinner.Visibility = System.Windows.Visibility.Collapsed;
                ImageSize.Text = $"Error: {ex.Message}";
            }
        }

        /// <summary>
        /// The percentage is truncated, so 0.1 shows as "10%" and 1.25 as "125%".
        /// </summary>
        private void UpdateZoomDisplay() => ZoomPercent.Text = $"{(int)(_zoomFactor * 100)}%";

        private void SetZoom(double newZoom, Point? zoomCenter = null)
        {
            // Clamps before the ratio is computed: zooming out from 0.25 gives 0.0, which becomes
            // 0.1.
            newZoom = Math.Max(MinZoom, Math.Min(MaxZoom, newZoom));
            
            if (zoomCenter.HasValue)
            {
                double centerX = zoomCenter.Value.X;
                double centerY = zoomCenter.Value.Y;
                // The translation is scaled about the cursor. From zoom 1.0 to 1.25 at centerX =
                // 100 with X = 0, ratio is 1.25 and X becomes 100 - 100 * 1.25 = -25, so the
                // distance from the cursor grows by the same ratio as the image.
                double ratio = newZoom / _zoomFactor;
                
                ImageTranslate.X = centerX - (centerX - ImageTranslate.X) * ratio;
                ImageTranslate.Y = centerY - (centerY - ImageTranslate.Y) * ratio;
            }
            
            _zoomFactor = newZoom;
            ImageScale.ScaleX = _zoomFactor;
            ImageScale.ScaleY = _zoomFactor;
            UpdateZoomDisplay();
        }

        private void ImageViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var position = e.GetPosition(ImageContainer);
            // Only the sign of Delta is used, so each wheel notch changes the zoom by exactly
            // ZoomStep, however large the reported delta is.
            double delta = e.Delta > 0 ? ZoomStep : -ZoomStep;
            SetZoom(_zoomFactor + delta, position);
        }

        private void ImageViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click resets the view and does not start a pan.
            if (e.ClickCount == 2)
            {
                ResetZoom();
                return;
            }
            
            _isPanning = true;
            _panStart = e.GetPosition(ImageContainer);
            // Capturing the mouse keeps move and up events coming when the pointer leaves the
            // container, so the pan always ends in MouseLeftButtonUp.
            ImageContainer.CaptureMouse();
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void ImageViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isPanning = false;
            ImageContainer.ReleaseMouseCapture();
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void ImageViewer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!_isPanning) return;
            
            var currentPos = e.GetPosition(ImageContainer);
            var diff = currentPos - _panStart;
            
            ImageTranslate.X += diff.X;
            ImageTranslate.Y += diff.Y;
            
            // Moving the reference point means each event adds only the movement since the
            // previous event; without this the offset would be added again on every move.
            _panStart = currentPos;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) => this.Close();

        private void ZoomInButton_Click(object sender, RoutedEventArgs e) => SetZoom(_zoomFactor + ZoomStep);

        private void ZoomOutButton_Click(object sender, RoutedEventArgs e) => SetZoom(_zoomFactor - ZoomStep);

        private void ResetZoomButton_Click(object sender, RoutedEventArgs e) => ResetZoom();

        private void ResetZoom()
        {
            _zoomFactor = 1.0;
            ImageScale.ScaleX = 1.0;
            ImageScale.ScaleY = 1.0;
            ImageTranslate.X = 0;
            ImageTranslate.Y = 0;
            UpdateZoomDisplay();
        }

        private void CopyUrlButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hands the URL to the shell, which opens it with the system's default handler for
                // that kind of address.
                Process.Start(new ProcessStartInfo
                {
                    FileName = ImageSource,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                BsDialog.Error(ChatResources.ErrorTitle_ImageLoad, ex.Message);
            }
        }

        /// <summary>
        /// Async void is allowed here because it is an event handler; the try block catches
        /// failures from both the dialog and the awaited download.
        /// </summary>
        private async void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var uri = new Uri(ImageSource);
                // LocalPath leaves out the query string, so ".../photo.JPG?x=1" gives "photo.JPG"
                // and then ".jpg", which selects the JPEG filter.
                var fileName = Path.GetFileName(uri.LocalPath);
                
                // A URL path that ends in "/" gives an empty file name, so "image.png" is
                // suggested instead.
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = "image.png";
                }
                
                var extension = Path.GetExtension(fileName).ToLower();
                var filter = extension switch
                {
                    ".jpg" or ".jpeg" => ChatResources.SaveDialogFilter_JPEG,
                    ".png" => ChatResources.SaveDialogFilter_PNG,
                    ".gif" => ChatResources.SaveDialogFilter_GIF,
                    ".webp" => ChatResources.SaveDialogFilter_WEBP,
                    _ => ChatResources.SaveDialogFilter_AllFiles
                };
                
                var saveDialog = new SaveFileDialog
                {
                    FileName = fileName,
                    Filter = filter,
                    Title = ChatResources.SaveDialogTitle_SaveImage
                };
                
                // ShowDialog returns a nullable bool, and comparing with true treats both cancel
                // and null as "do not save".
                if (saveDialog.ShowDialog() == true)
                {
                    using var httpClient = new HttpClient();
                    // The image is downloaded again, separately from the displayed bitmap, and
                    // held fully in memory before it is written.
                    var imageBytes = await httpClient.GetByteArrayAsync(ImageSource);
                    System.IO.File.WriteAllBytes(saveDialog.FileName, imageBytes);
                    
                    BsDialog.Show(ChatResources.SuccessTitle_Image, ChatResources.SuccessMessage_ImageSaved, BsTone.Ok);
                }
            }
            catch (Exception ex)
            {
                BsDialog.Error(ChatResources.ErrorTitle_DownloadImage, ex.Message);
            }
        }

        /// <summary>
        /// Show is modeless, so this returns right away and the viewer stays open independently of
        /// its caller.
        /// </summary>
        public static void ShowImage(string imageUrl, string title = "Image")
        {
            var viewer = new ImageViewerWindow(imageUrl, title);
            viewer.Show();
        }
    }
}
