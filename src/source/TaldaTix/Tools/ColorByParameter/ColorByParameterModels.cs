/*
 * Holds the colour-by-parameter window's state: the chosen parameter name, the colour groups with
 * their colours and selection, the colour mode and the progress fields the handler writes while
 * applying. Commands from the window route to private methods. Apply saves the parameter name to a
 * JSON settings file, sets the shared ColorByParameter.parameterName and then asks the form to
 * apply colours. The constructor reads that file back, so the last name is restored when the
 * window opens. ColorByParameterSaveModel is the persisted shape.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.Json;
using System.Windows.Input;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.ColorByParameter
{
    /// <summary>
    /// Serialized with System.Text.Json, which uses the property name as the JSON key by default.
    /// Renaming nameParameter would stop existing settings files from supplying their value.
    /// </summary>
    public class ColorByParameterSaveModel
    {
        string nameParameter_;
        public string nameParameter { 
            get { return nameParameter_; }
            set { nameParameter_ = value; }
        }
    }
    /// <summary>
    /// Every setter raises change notification even when the value is unchanged, so bindings
    /// refresh on each assignment.
    /// </summary>
    public class ColorByParameterViewModel : BaseViewModel
    {
        private string _parameterName;
        private ObservableCollection<ColorGroupModel> _colorGroups;
        private ObservableCollection<string> _availableParameters;
        private ColorMode _selectedColorMode;
        private bool _isProcessing;
        private int _currentProgress;
        private int _maxProgress;
        private string _progressText;

        public ObservableCollection<string> AvailableParameters
        {
            get { return _availableParameters; }
            set
            {
                _availableParameters = value;
                OnPropertyChanged(nameof(AvailableParameters));
            }
        }

        public ColorMode SelectedColorMode
        {
            get { return _selectedColorMode; }
            set
            {
                _selectedColorMode = value;
                OnPropertyChanged(nameof(SelectedColorMode));
            }
        }

        /// <summary>
        /// Set to true by ColorByParameterHandler while groups are applied, and reset to false on
        /// success or error.
        /// </summary>
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                _isProcessing = value;
                OnPropertyChanged(nameof(IsProcessing));
            }
        }

        /// <summary>
        /// Zero-based index of the group being applied; the handler sets MaxProgress to the number
        /// of selected groups.
        /// </summary>
        public int CurrentProgress
        {
            get { return _currentProgress; }
            set
            {
                _currentProgress = value;
                OnPropertyChanged(nameof(CurrentProgress));
            }
        }

        public int MaxProgress
        {
            get { return _maxProgress; }
            set
            {
                _maxProgress = value;
                OnPropertyChanged(nameof(MaxProgress));
            }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                OnPropertyChanged(nameof(ProgressText));
            }
        }

        public string ParameterName
        {
            get { return _parameterName; }
            set
            {
                _parameterName = value;
                OnPropertyChanged(nameof(ParameterName));
            }
        }
        /// <summary>
        /// A group's IsSelected decides whether the handler recolours it, and the handler takes
        /// only the R, G and B of its SelectedColor.
        /// </summary>
        public ObservableCollection<ColorGroupModel> ColorGroups
        {
            get { return _colorGroups; }
            set
            {
                _colorGroups = value;
                OnPropertyChanged(nameof(ColorGroups));
            }
        }

        #region Localization Properties

        /// <summary>
        /// Each of these is read from LanguageModel on every access and raises no change
        /// notification.
        /// </summary>
        public string ColorModeLabel => LanguageModel.Instance.ToolForm.ColorByParameterForm.ColorMode;
        public string RandomText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Random;
        public string GradientText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Gradient;
        public string HeatMapText => LanguageModel.Instance.ToolForm.ColorByParameterForm.HeatMap;
        public string PastelText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Pastel;
        public string VibrantText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Vibrant;
        public string MonochromeText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Monochrome;
        public string SelectAllText => LanguageModel.Instance.ToolForm.ColorByParameterForm.SelectAll;
        public string DeselectAllText => LanguageModel.Instance.ToolForm.ColorByParameterForm.DeselectAll;
        public string ApplyColorsText => LanguageModel.Instance.ToolForm.ColorByParameterForm.ApplyColors;
        public string CancelText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Cancel;
        public string LoadText => LanguageModel.Instance.ToolForm.ColorByParameterForm.Load;
        
        #endregion
        public ICommand LoadParameterCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand DeselectAllCommand { get; set; }
        public ICommand ApplyColorModeCommand { get; set; }


        public ColorByParameterViewModel()
        {
            ColorGroups = new ObservableCollection<ColorGroupModel>();
            AvailableParameters = new ObservableCollection<string>();
            SelectedColorMode = ColorMode.Random;
            // The Apply command expects the form itself as its command parameter, because Apply
            // calls back into it.
            ApplyCommand = new RelayCommand<frmColorByParameter>(ApplyCommand_Click);
            SelectAllCommand = new RelayCommand<object>(SelectAllCommand_Click);
            DeselectAllCommand = new RelayCommand<object>(DeselectAllCommand_Click);
            ApplyColorModeCommand = new RelayCommand<object>(ApplyColorModeCommand_Click);

            // Restores the parameter name saved by the last Apply. With no settings file, the name
            // stays null.
            string pathLoad = "ColorByParameter".SaveSettingJsonPath();
            if (File.Exists(pathLoad))
            {
                using (StreamReader sr = new StreamReader(pathLoad))
                {
                    string json = sr.ReadToEnd();
                    ColorByParameterSaveModel model = JsonSerializer.Deserialize<ColorByParameterSaveModel>(json);
                    ParameterName = model.nameParameter;
                }

            }
        }


        private void Apply(frmColorByParameter frm)
        {
            // With no groups listed there is nothing to colour, so a warning is shown and nothing
            // is saved.
            if(ColorGroups.Count == 0)
            {
                TaldaTix.Controls.BsDialog.Warn("There are no params for choosing!");
                return;
            }
            // Must be set before frm.ApplyColors, which looks up elements by this static name
            // rather than through the view model.
            ColorByParameter.parameterName = ParameterName;
            ColorByParameterSaveModel model = new ColorByParameterSaveModel() { nameParameter = ParameterName };
            string savePath = "ColorByParameter".SaveSettingJsonPath();
            string jsonString = JsonSerializer.Serialize(model);
            // Overwrites the settings file on each apply, keeping only the latest parameter name.
            File.WriteAllText(savePath, jsonString.ToString());
            frm.ApplyColors();

        }

        /// <summary>
        /// Selection only changes which groups the handler processes; colours are left as they are.
        /// </summary>
        private void SelectAll()
        {
            foreach (var group in ColorGroups)
            {
                group.IsSelected = true;
            }
        }

        private void DeselectAll()
        {
            foreach (var group in ColorGroups)
            {
                group.IsSelected = false;
            }
        }

        public void ApplyColorMode()
        {
            if (ColorGroups.Count == 0)
                return;

            // One colour is generated per group and assigned by position, so group i gets
            // colors[i]. With 4 groups, four colours replace every group's SelectedColor,
            // including colours picked by hand.
            var colors = ColorModeGenerator.GenerateColors(SelectedColorMode, ColorGroups.Count);
            
            for (int i = 0; i < ColorGroups.Count; i++)
            {
                ColorGroups[i].SelectedColor = colors[i];
            }
        }
        private void ApplyCommand_Click(frmColorByParameter f)
        {
            Apply(f);
        }

        private void SelectAllCommand_Click(object parameter)
        {
            SelectAll();
        }

        private void DeselectAllCommand_Click(object parameter)
        {
            DeselectAll();
        }

        private void ApplyColorModeCommand_Click(object parameter)
        {
            ApplyColorMode();
        }
    }
}
