/*
 * Builds ribbon buttons: each public method packs a name, assembly path, command class name,
 * bitmap, tooltip and optional help link into Revit button data and adds it to a panel or a split
 * button. Both push-button paths share CreatePushButtonData, which turns the System.Drawing bitmap
 * into a frozen WPF image through ToImageSource. AddPushButtonInSplitButton needs a SplitButton,
 * which comes from AddSplitButton, so the split button is added to its panel first.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>Ribbon buttons for the add-in's commands: each runs the command class it names in the add-in's assembly.</summary>
    public static class RibbonUtils
    {
        public static PushButton AddSinglePushButton(RibbonPanel panel, string name, string addInPath, string typeFullName, System.Drawing.Bitmap image, string tooltip, string link = null)
        {
            return (PushButton)panel.AddItem(CreatePushButtonData(name, addInPath, typeFullName, image, tooltip, link));
        }

        public static SplitButton AddSplitButton(string name, RibbonPanel panel, string link = null)
        {
            // The name serves as both the internal name and the shown text; a null or empty link
            // leaves the button without contextual help.
            SplitButtonData data = new SplitButtonData(name, name);
            if (!string.IsNullOrEmpty(link)) data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, link));
            return (SplitButton)panel.AddItem(data);
        }

        public static PushButton AddPushButtonInSplitButton(SplitButton splitButton, string name, string path, string typeFullName, System.Drawing.Bitmap image, string tooltip, string link = null)
        {
            return splitButton.AddPushButton(CreatePushButtonData(name, path, typeFullName, image, tooltip, link));
        }

        private static PushButtonData CreatePushButtonData(string name, string addInPath, string typeFullName, System.Drawing.Bitmap image, string tooltip, string link)
        {
            // The internal name is typeFullName, so the button is keyed by its command class and
            // not by its shown text; the bitmap is converted twice, once for each image slot.
            PushButtonData data = new PushButtonData(typeFullName, name, addInPath, typeFullName)
            {
                ToolTip = tooltip,
                LargeImage = ToImageSource(image),
                Image = ToImageSource(image)
            };
            if (!string.IsNullOrEmpty(link)) data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, link));
            return data;
        }

        private static ImageSource ToImageSource(System.Drawing.Bitmap image)
        {
            if (image == null) return null;
            using MemoryStream stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // Saving leaves the stream at its end, so it is rewound for BitmapImage to read from
            // the start.
            stream.Position = 0;
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad makes EndInit read the whole stream, so the image stays valid after the using
            // block disposes the stream; Freeze makes it read-only and usable from other threads.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }
    }
}
