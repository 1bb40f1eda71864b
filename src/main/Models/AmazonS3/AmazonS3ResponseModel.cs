/*
 * Holds the names and location of one stored object, with no logic: every property just reads or
 * writes its private field.
 */
namespace TaldaTix.Models.AmazonS3
{
    public class AmazonS3ResponseModel
    {
        private string _objectKey;
        private string _folderName;
        private string _originalName;
        private string _originalFileName;
        private string _alternativeName;
        private string _extension;
        private string _alternativeFileName;

        /// <summary>
        /// The setters take any value, null included, and nothing derives one value from another.
        /// So OriginalFileName, OriginalName and Extension are not kept in step with each other.
        /// </summary>
        public string ObjectKey { get => _objectKey; set { _objectKey = value; } }
        public string FolderName { get => _folderName; set { _folderName = value; } }
        public string OriginalName { get => _originalName; set { _originalName = value; } }
        public string OriginalFileName { get => _originalFileName; set { _originalFileName = value; } }
        public string AlternativeName { get => _alternativeName; set { _alternativeName = value; } }
        public string Extension { get => _extension; set { _extension = value; } }
        public string AlternativeFileName { get => _alternativeFileName; set { _alternativeFileName = value; } }
    }
}
