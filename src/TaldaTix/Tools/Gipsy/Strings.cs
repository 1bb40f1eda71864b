/*
 * Text constants for the Gipsy pane: a heading and message when it cannot start or the WebView2
 * runtime is missing, a loading state, and a sign-in prompt.
 */
namespace TaldaTix.Tools.Gipsy
{
    // The Gipsy pane's messages.
    internal static class Strings
    {
        public const string Error = "Gipsy could not start";
        public const string GipsyLibNotInstalled = "The WebView2 runtime is not installed";
        public const string DownloadAndInstallIt = "Gipsy needs the Microsoft Edge WebView2 runtime. Download and install it, then open this pane again.";
        public const string Starting = "Starting Gipsy";
        public const string PleaseWait = "Please wait...";
        public const string SignIn = "Sign in";
        /// <summary>
        /// The message gives the menu path where the user signs in.
        /// </summary>
        public const string PleaseSignInToTaldaTix = "Please sign in to TaldaTix to use Gipsy: About Us > Login.";
    }
}
