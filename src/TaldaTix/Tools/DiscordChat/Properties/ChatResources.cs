/*
 * Fixed English texts for the chat's image viewer: error and success titles, the save dialog title
 * and its filter entries.
 */
namespace TaldaTix.Tools.DiscordChat.Properties
{
    /// <summary>
    /// Texts of the community chat's image viewer
    /// </summary>
    public static class ChatResources
    {
        public static string ErrorTitle_ImageLoad => "Could not open the image";
        public static string ErrorTitle_DownloadImage => "Could not download the image";
        public static string SaveDialogTitle_SaveImage => "Save image";
        /// <summary>
        /// Each filter is a "label|patterns" pair in the form file dialogs expect, with several
        /// patterns separated by semicolons.
        /// </summary>
        public static string SaveDialogFilter_JPEG => "JPEG image (*.jpg;*.jpeg)|*.jpg;*.jpeg";
        public static string SaveDialogFilter_PNG => "PNG image (*.png)|*.png";
        public static string SaveDialogFilter_GIF => "GIF image (*.gif)|*.gif";
        public static string SaveDialogFilter_WEBP => "WebP image (*.webp)|*.webp";
        public static string SaveDialogFilter_AllFiles => "All files (*.*)|*.*";
        public static string SuccessTitle_Image => "Image";
        public static string SuccessMessage_ImageSaved => "The image has been saved.";
    }
}
