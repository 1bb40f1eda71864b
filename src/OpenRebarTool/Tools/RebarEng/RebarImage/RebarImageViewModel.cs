/*
 * Backs the rebar image settings dialog with bindable properties, pre-filled from a JSON settings
 * file when one exists. The constructor reads that file into a RebarImageSaveModel and copies its
 * values over the field defaults below, mapping FolderPath onto OutputPath. FolderPathCommand lets
 * the user pick OutputPath with a folder browser. CreateCommand checks the path and the sizes,
 * writes the current values back to the same JSON file and closes the window passed as the command
 * parameter with a true dialog result.
 */
#region Using Directives
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System.IO;
using System.Text.Json;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
#endregion

namespace TaldaTix.Tools.RebarImage
{
    #region Class
    /// <summary>
    /// Define a ViewModel 
    /// </summary>
    public class RebarImageViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Runs Test, which opens the folder browser and ignores the command parameter.
        /// </summary>
        public ICommand FolderPathCommand { get; set; }

        /// <summary>
        /// Runs OnCreate, which needs the dialog window as its command parameter so it can set the
        /// result and close it.
        /// </summary>
        public ICommand CreateCommand { get; set; }

        /// <summary>
        /// Raises change notification but is neither loaded from nor saved to the settings file.
        /// </summary>
        private int _SelectedUnitIndex;
        public int SelectedUnitIndex
        {
            get { return _SelectedUnitIndex; }
            set { _SelectedUnitIndex = value;OnPropertyChanged(nameof(SelectedUnitIndex)); }
        }

        /// <summary>
        /// These initializers are the values shown when no settings file exists. This setter, like
        /// those of the other size properties, raises no PropertyChanged, so later changes made in
        /// code are not pushed to the view.
        /// </summary>
        private int _ImageHeight = 1000;
        public int ImageHeight
        {
            get { return _ImageHeight; }
            set { _ImageHeight = value; }
        }

        private int _ImageWidth = 5000;
        public int ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }

        private int _ImagePadding = 500;
        public int ImagePadding
        {
            get { return _ImagePadding; }
            set { _ImagePadding = value; }
        }

        private int _LineWeight = 50;
        public int LineWeight
        {
            get { return _LineWeight; }
            set { _LineWeight = value; }
        }

        private int _DimensionsFontSize = 150;
        public int DimensionsFontSize
        {
            get { return _DimensionsFontSize; }
            set { _DimensionsFontSize = value; }
        }

        /// <summary>
        /// Starts false here, but the save model initializes its field to true, so a settings file
        /// without this key loads as true.
        /// </summary>
        private bool _CreateAngelDimensionOrNot;

        public bool CreateAngelDimensionOrNot
        {
            get { return _CreateAngelDimensionOrNot; }
            set { _CreateAngelDimensionOrNot = value;OnPropertyChanged(nameof(CreateAngelDimensionOrNot)); }
        }

        private int _AngelFontSize = 120;
        public int AngelFontSize
        {
            get { return _AngelFontSize; }
            set { _AngelFontSize = value; }
        }

        private bool _SaveImage;

        public bool SaveImage
        {
            get { return _SaveImage; }
            set { _SaveImage = value;OnPropertyChanged(nameof(SaveImage)); }
        }

        /// <summary>
        /// Persisted under the name FolderPath in the settings file.
        /// </summary>
        private string _OutputPath;
        public string OutputPath
        {
            get { return _OutputPath; }
            set { _OutputPath = value;OnPropertyChanged(nameof(OutputPath)); }
        }

        /// <summary>
        /// Default black rebar lines.
        /// </summary>
        private Color _LineColor = Color.FromRgb(0, 0, 0);
        public Color LineColor
        {
            get { return _LineColor; }
            set { _LineColor = value;OnPropertyChanged(nameof(LineColor)); }
        }

        /// <summary>
        /// Default red text.
        /// </summary>
        private Color _TextColor = Color.FromRgb(255, 0, 0);
        public Color TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value;OnPropertyChanged(nameof(TextColor)); }
        }
        

        #region Content

        /// <summary>
        /// Each label is read from LanguageModel once, when the view model is created, and its
        /// setter raises no notification, so the text stays fixed for the lifetime of this
        /// instance.
        /// </summary>
        private string _ImageHeightContent = LanguageModel.Instance.ToolForm.RebarImageForm.ImageHeight;
        public string ImageHeightContent
        {
            get { return _ImageHeightContent; }
            set { _ImageHeightContent = value; }
        }

        private string _ImageWidthContent = LanguageModel.Instance.ToolForm.RebarImageForm.ImageWidth;
        public string ImageWidthContent
        {
            get { return _ImageWidthContent; }
            set { _ImageWidthContent = value; }
        }

        private string _ImagePaddingContent = LanguageModel.Instance.ToolForm.RebarImageForm.ImagePadding;
        public string ImagePaddingContent
        {
            get { return _ImagePaddingContent; }
            set { _ImagePaddingContent = value; }
        }

        private string _LineWeightContent = LanguageModel.Instance.ToolForm.RebarImageForm.LineWeight;
        public string LineWeightContent
        {
            get { return _LineWeightContent; }
            set { _LineWeightContent = value; }
        }

        private string _DimensionsFontSizeContent = LanguageModel.Instance.ToolForm.RebarImageForm.DimensionsFontSize;
        public string DimensionsFontSizeContent
        {
            get { return _DimensionsFontSizeContent; }
            set { _DimensionsFontSizeContent = value; }
        }

        private string _AngelFontSizeContent = LanguageModel.Instance.ToolForm.RebarImageForm.AngelFontSize;
        public string AngelFontSizeContent
        {
            get { return _AngelFontSizeContent; }
            set { _AngelFontSizeContent = value; }
        }

        private string _CheckBoxContent = LanguageModel.Instance.ToolForm.RebarImageForm.CheckBox;
        public string CheckBoxContent
        {
            get { return _CheckBoxContent; }
            set { _CheckBoxContent = value; }
        }

        private string _CommandButton = LanguageModel.Instance.ToolForm.RebarImageForm.CommandButton;
        public string CommandButton
        {
            get { return _CommandButton; }
            set { _CommandButton = value; }
        }
        #endregion
        #endregion

        #region Constructors
        public RebarImageViewModel()
        {
            FolderPathCommand = new RelayCommand<frmRebarImage>(Test);
            CreateCommand = new RelayCommand<frmRebarImage>(OnCreate);
            // If the file is missing, nothing is read and every property keeps its initializer
            // value.
            if (File.Exists(DirectoryFile.RebarImageSaveJson().SaveSettingJsonPath()))
            {
                using (StreamReader sr = new StreamReader(DirectoryFile.RebarImageSaveJson().SaveSettingJsonPath()))
                {
                    var readjson = sr.ReadToEnd();
                    // Deserialize matches JSON keys to the save model's public property names and
                    // returns null when the document is the JSON literal null.
                    var readjsonto = JsonSerializer.Deserialize<RebarImageSaveModel>(readjson);
                    if (readjsonto.IsNotNull())
                    {
                        // Assigning through the properties raises PropertyChanged for those whose
                        // setters notify.
                        ImageHeight = readjsonto.ImageHeight;
                        ImageWidth = readjsonto.ImageWidth;
                        ImagePadding = readjsonto.ImagePadding;
                        LineWeight = readjsonto.LineWeight;
                        DimensionsFontSize = readjsonto.DimensionsFontSize;
                        CreateAngelDimensionOrNot = readjsonto.CreateAngelDimensionOrNot;
                        AngelFontSize = readjsonto.AngelFontSize;
                        SaveImage = readjsonto.SaveImage;
                        OutputPath = readjsonto.FolderPath;
                        // Colors are copied only when this check passes; otherwise the black and
                        // red defaults remain.
                        if (readjsonto.LineColor.IsNotNull())
                        {
                            LineColor = readjsonto.LineColor;
                        }
                        if (readjsonto.TextColor.IsNotNull())
                        {
                            TextColor = readjsonto.TextColor;
                        }
                    }
                }
            }
            
        }
        #endregion

        #region Methods

        /// <summary>
        /// Changes OutputPath only when the user confirms with OK; cancelling leaves the previous
        /// path in place.
        /// </summary>
        private void Test(object parameter)
        {
            FolderBrowserDialog openDialog = new FolderBrowserDialog();
            if (openDialog.ShowDialog()==DialogResult.OK)
            {
                OutputPath = openDialog.SelectedPath;
            }
        }

        #region RelayCommand
        /// <summary>
        /// The checks run in order: empty path, then missing folder, then oversized values. The
        /// first one that fails shows a warning and returns, so nothing is saved and the window
        /// stays open.
        /// </summary>
        private void OnCreate(object parameter)
        {
            //If the path is empty
            if (string.IsNullOrEmpty(OutputPath))
            {
                BsDialog.Warn(LanguageModel.Instance.ToolForm.RebarImageForm.FolderRequired);
                return;
            }

            //If the path is exist
            if (!Directory.Exists(OutputPath))
            {
                BsDialog.Warn(LanguageModel.Instance.ToolForm.RebarImageForm.FolderNotFound);
                return;
            }

            //If the size too large
            if (ImageHeight > 10000 || ImageWidth > 10000 || ImagePadding > 10000)
            {
                BsDialog.Warn(LanguageModel.Instance.ToolForm.RebarImageForm.SizeTooLarge);
                return;
            }

            // Takes a snapshot of every value currently shown in the dialog, with OutputPath
            // stored as FolderPath, so the next constructor call restores it.
            var saveModel = new RebarImageSaveModel
            {
                ImageHeight = ImageHeight,
                ImageWidth = ImageWidth,
                ImagePadding = ImagePadding,
                LineWeight = LineWeight,
                CreateAngelDimensionOrNot = CreateAngelDimensionOrNot,
                DimensionsFontSize = DimensionsFontSize,
                AngelFontSize = AngelFontSize,
                SaveImage = SaveImage,
                FolderPath = OutputPath,
                LineColor = LineColor,
                TextColor = TextColor,
            };

            var jsonString = JsonSerializer.Serialize(saveModel);
            try
            {
                // Overwrites any earlier settings file. An exception here is swallowed, so the
                // window is still closed with a true result even when saving fails.
                File.WriteAllText(DirectoryFile.RebarImageSaveJson().SaveSettingJsonPath(), jsonString);
            }
            catch
            {
            }

            (parameter as System.Windows.Window).DialogResult = true;
            (parameter as System.Windows.Window).Close();

        }
        #endregion
        #endregion

    }
    #endregion

}
