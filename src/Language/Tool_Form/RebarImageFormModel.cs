/*
 * Stores seventeen strings through properties backed by private fields, with no validation or
 * defaults. Most properties share their field's name, but three do not, which matters when
 * searching or renaming. Entries never assigned read back as null.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class RebarImageFormModel
    {
        private string name;
        private string imageHeight;
        private string imageWidth;
        private string imagePadding;
        private string lineWeight;
        private string dimensionsFontSize;
        private string angelFontSize;
        private string checkBox;
        private string commandButton;
        private string unit;
        private string folder;
        private string browse;
        private string folderPath;
        private string saveImage;
        private string folderRequired;
        private string folderNotFound;
        private string sizeTooLarge;

        public string Name { get => name; set => name = value; }
        public string ImageHeight { get => imageHeight; set => imageHeight = value; }
        public string ImageWidth { get => imageWidth; set => imageWidth = value; }
        public string ImagePadding { get => imagePadding; set => imagePadding = value; }
        public string LineWeight { get => lineWeight; set => lineWeight = value; }
        public string DimensionsFontSize { get => dimensionsFontSize; set => dimensionsFontSize = value; }
        /// <summary>
        /// AngelFontSize keeps that spelling in both the field and the property. A caller that uses
        /// another spelling will not bind to it.
        /// </summary>
        public string AngelFontSize { get => angelFontSize; set => angelFontSize = value; }
        public string CheckBox { get => checkBox; set => checkBox = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
        public string Unit { get => unit; set => unit = value; }
        public string Folder { get => folder; set => folder = value; }
        /// <summary>
        /// BrowseFolder, FolderPlaceholder and SaveImageHint read and write the fields browse,
        /// folderPath and saveImage. Because the property and field names differ here, searching by
        /// field name will not find the property.
        /// </summary>
        public string BrowseFolder { get => browse; set => browse = value; }
        public string FolderPlaceholder { get => folderPath; set => folderPath = value; }
        public string SaveImageHint { get => saveImage; set => saveImage = value; }
        /// <summary>
        /// FolderRequired, FolderNotFound and SizeTooLarge are plain strings too. This class
        /// performs no folder or size check itself.
        /// </summary>
        public string FolderRequired { get => folderRequired; set => folderRequired = value; }
        public string FolderNotFound { get => folderNotFound; set => folderNotFound = value; }
        public string SizeTooLarge { get => sizeTooLarge; set => sizeTooLarge = value; }
    }
}
