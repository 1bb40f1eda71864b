#region Using Directives
using System.Windows.Media;
#endregion

namespace TaldaTix.Tools.RebarImage
{
    #region Class
    public class RebarImageSaveModel
    {
        #region Fields

        private int _ImageHeight;
        private int _ImageWidth;
        private int _ImagePadding;
        private int _LineWeight;
        private int _DimensionsFontSize;
        private bool _CreateAngelDimensionOrNot = true;
        private int _AngelFontSize;
        private bool _SaveImage = true;
        private string _FolderPath;
        private Color _LineColor;
        private Color _TextColor;
        #endregion

        #region Properties

        /// <summary>
        /// The image height
        /// </summary>
        public int ImageHeight
        {
            get { return _ImageHeight; }
            set { _ImageHeight = value; }
        }

        /// <summary>
        /// The image width
        /// </summary>
        public int ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }

        /// <summary>
        /// The image padding
        /// </summary>
        public int ImagePadding
        {
            get { return _ImagePadding; }
            set { _ImagePadding = value; }
        }

        /// <summary>
        /// The rebar line weight
        /// </summary>
        public int LineWeight
        {
            get { return _LineWeight; }
            set { _LineWeight = value; }
        }

        /// <summary>
        /// The dimensions font size
        /// </summary>
        public int DimensionsFontSize
        {
            get { return _DimensionsFontSize; }
            set { _DimensionsFontSize = value; }
        }

        /// <summary>
        /// Decide if create the angel dimension
        /// </summary>
        public bool CreateAngelDimensionOrNot
        {
            get { return _CreateAngelDimensionOrNot; }
            set { _CreateAngelDimensionOrNot = value; }
        }

        /// <summary>
        /// The angel dimension ont size 
        /// </summary>
        public int AngelFontSize
        {
            get { return _AngelFontSize; }
            set { _AngelFontSize = value; }
        }

        /// <summary>
        /// Decide if save the image
        /// </summary>
        public bool SaveImage
        {
            get { return _SaveImage; }
            set { _SaveImage = value; }
        }

        /// <summary>
        /// The image path 
        /// </summary>
        public string FolderPath
        {
            get { return _FolderPath; }
            set { _FolderPath = value; }
        }

        /// <summary>
        /// The color of rebar line
        /// </summary>
        public Color LineColor
        {
            get { return _LineColor; }
            set { _LineColor = value; }
        }

        /// <summary>
        /// The color of text line
        /// </summary>
        public Color TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value; }
        }
        #endregion
    }
    #endregion
}
