/*
 * WPF sign-in window that is its own binding source and switches between a sign-in prompt and a
 * signed-in profile card through IsLoggedIn and IsNotLoggedIn. The constructor seeds the state
 * from persisted settings; the login button runs OidcAuthService.LoginAsync under a cancellation
 * source that carries its timeout, then fills the profile, enables the add-in tabs and notifies
 * the Gipsy panel. Logout delegates clearing of stored credentials to LoginToTaldaTixService and
 * resets the bound fields. Closing the window cancels a login still in progress, which ends the
 * awaited call through its OperationCanceledException handler.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.Language;
using TaldaTix.Models.Token;
using TaldaTix.Tools.Gipsy.Views;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TaldaTix.Controls;
using Application = TaldaTix.Application;

namespace TaldaTix.Services.Login
{
    /// <summary>
    /// Interaction logic for frmLoginTaldaTix.xaml
    /// </summary>
    public partial class frmLoginTaldaTix : BsWindow, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Owns the cancellation for the login in flight; it is replaced on each click and
        /// cancelled and dropped when the window closes.
        /// </summary>
        private CancellationTokenSource _loginCts;

        private bool _isLoggedIn;
        public bool IsLoggedIn
        {
            get => _isLoggedIn;
            // IsNotLoggedIn is computed from this value, so it has to be notified here too or
            // bindings on it would go stale.
            set { _isLoggedIn = value; OnPropertyChanged(nameof(IsLoggedIn)); OnPropertyChanged(nameof(IsNotLoggedIn)); }
        }
        public bool IsNotLoggedIn => !IsLoggedIn;

        private string _username;
        public string Username
        {
            get => _username;
            // UserInitial is derived from Username and needs its own notification for the avatar
            // placeholder to update.
            set { _username = value; OnPropertyChanged(nameof(Username)); OnPropertyChanged(nameof(UserInitial)); }
        }

        private string _email;
        public string Email
        {
            get => _email;
            set { _email = value; OnPropertyChanged(nameof(Email)); OnPropertyChanged(nameof(HasEmail)); }
        }
        public bool HasEmail => !string.IsNullOrEmpty(Email);

        private ImageSource _avatarImage;
        public ImageSource AvatarImage
        {
            get => _avatarImage;
            set { _avatarImage = value; OnPropertyChanged(nameof(AvatarImage)); OnPropertyChanged(nameof(HasAvatarImage)); }
        }
        public bool HasAvatarImage => AvatarImage != null;

        /// <summary>
        /// Examples: null or blank gives "G"; "jane q doe" gives "JD" from the first and last
        /// words; "jane" gives "J".
        /// </summary>
        public string UserInitial
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Username)) return "G";
                var parts = Username.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2) return $"{parts[0][0]}{parts[parts.Length - 1][0]}".ToUpper();
                // Reached only when Username has non-space text, so parts has at least one
                // non-empty entry.
                return parts[0].Substring(0, 1).ToUpper();
            }
        }

        /// <summary>
        /// Each text falls back to English when the language model or any nested section is null;
        /// these properties raise no change events, so they are read when the bindings first
        /// resolve.
        /// </summary>
        public string TitleText => LanguageModel.Instance?.ToolForm?.LoginForm?.Name ?? "Login";
        public string WelcomeText => LanguageModel.Instance?.ToolForm?.LoginForm?.Welcome ?? "Welcome to TaldaTix™ !";
        public string SubtitleText => LanguageModel.Instance?.ToolForm?.LoginForm?.Subtitle ?? "Sign in to collaborate and save to the cloud";
        public string SignInText => LanguageModel.Instance?.ToolForm?.LoginForm?.LoginWithGoogle ?? "Continue with Google";
        public string PrivacyText => LanguageModel.Instance?.ToolForm?.LoginForm?.PrivacyText ?? "We use your Google account only to identify you in TaldaTix.";
        public string WelcomeBackText => LanguageModel.Instance?.ToolForm?.LoginForm?.WelcomeBack ?? "Welcome!";
        public string LoggedInStatusText => LanguageModel.Instance?.ToolForm?.LoginForm?.LoggedInStatus ?? "You are now signed in.";
        public string LogoutText => LanguageModel.Instance?.ToolForm?.LoginForm?.LogoutButton ?? "Sign Out";

        public frmLoginTaldaTix()
        {
            InitializeComponent();
            DataContext = this;

            // Only the presence of a saved token decides the initial state; it is not checked
            // against the server here.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.token))
            {
                IsLoggedIn = true;
                Username = !string.IsNullOrEmpty(Properties.Settings.Default.username) ? Properties.Settings.Default.username : "Google User";
                Email = Properties.Settings.Default.email;
                LoadAvatar(Properties.Settings.Default.avatarUrl);
            }
            else
            {
                IsLoggedIn = false;
            }
            Closed += OnWindowClosed;
        }

        private async void OnLoginClick(object sender, RoutedEventArgs e)
        {
            // Disabling the button blocks a second concurrent login; the finally block re-enables
            // it after success, failure or cancellation alike.
            btnLogin.IsEnabled = false;
            _loginCts?.Dispose();
            // The timeout starts counting when the source is created, so each click gets the full
            // LoginTimeout.
            _loginCts = new CancellationTokenSource(OidcAuthService.LoginTimeout);

            try
            {
                var session = await OidcAuthService.LoginAsync(_loginCts.Token);
                // The session is deconstructed into name, email and avatar URL in that order.
                var (name, email, avatarUrl) = session;
                Username = name;
                Email = email;
                LoadAvatar(avatarUrl);
                IsLoggedIn = true;

                Application.enableAllTab();
                // Current may be null when the panel has not been created, in which case the
                // notification is skipped.
                frmGipsyDockablePanel.Current?.OnSignedIn();
            }
            catch (OperationCanceledException)
            {
                // User cancelled or the listener was closed via cleanup.
            }
            catch (Exception ex)
            {
                // Any other failure is shown to the user with its message and leaves the window
                // signed out.
                Controls.BsDialog.Error("Login failed", ex.Message);
            }
            finally
            {
                btnLogin.IsEnabled = true;
            }
        }

        private void OnLogoutClick(object sender, RoutedEventArgs e)
        {
            // The service clears and saves the stored settings; the lines below reset what this
            // window displays.
            LoginToTaldaTixService.logout();
            IsLoggedIn = false;
            Username = null;
            Email = null;
            AvatarImage = null;
        }

        /// <summary>
        /// Decodes the avatar at 96 px width with OnLoad caching; a remote image is assigned when
        /// its download completes, one already available after EndInit is assigned at once, and an
        /// empty or malformed URL, or a failed download, leaves no image so the initials show.
        /// </summary>
        private void LoadAvatar(string avatarUrl)
        {
            if (string.IsNullOrEmpty(avatarUrl))
            {
                AvatarImage = null;
                return;
            }
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(avatarUrl, UriKind.Absolute);
                bitmap.DecodePixelWidth = 96;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                bitmap.DownloadCompleted += (s, _) => { AvatarImage = bitmap; };
                bitmap.DownloadFailed += (s, _) => { AvatarImage = null; };
                if (!bitmap.IsDownloading)
                    AvatarImage = bitmap;
            }
            catch
            {
                AvatarImage = null;
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Cancelling makes a pending LoginAsync throw OperationCanceledException, which
            // OnLoginClick swallows; clearing the field keeps the disposed source from being
            // reused.
            _loginCts?.Cancel();
            _loginCts?.Dispose();
            _loginCts = null;
        }
    }
}
