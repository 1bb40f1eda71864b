/*
 * View model for the road generator dialog. The constructor restores Input and GenerateStreetName
 * from a settings JSON file if one exists. CreateCommand receives the dialog window, writes the
 * current values back to that file, and then closes the window with a positive result.
 */
using TaldaTix.Extensions;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.RoadGenerator.Model;
using TaldaTix.Tools.RoadGenerator.View;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;

namespace TaldaTix.Tools.RoadGenerator.ViewModel
{
    public class RoadGeneratorViewModel : BaseViewModel
    {
        private ICommand _CreateCommand;
        public ICommand CreateCommand { get => _CreateCommand; set => _CreateCommand = value; }
        private string _Input;
        public string Input { get => _Input; set { _Input = value; OnPropertyChanged(nameof(Input)); } }
        private bool _GenerateStreetName;
        public bool GenerateStreetName { get => _GenerateStreetName; set { _GenerateStreetName = value; OnPropertyChanged(nameof(GenerateStreetName)); } }

        public RoadGeneratorViewModel()
        {
            // The command parameter is the dialog itself, so OnSave can set its result and close
            // it.
            CreateCommand = new RelayCommand<frmRoadGenerator>(OpenURL);

            // With no settings file yet, the properties keep their defaults.
            if (File.Exists(Constant.Setting.ROAD_GENERATOR_SETTING_JSON.SaveSettingJsonPath()))
            {
                using (StreamReader sr = new StreamReader(Constant.Setting.ROAD_GENERATOR_SETTING_JSON.SaveSettingJsonPath()))
                {
                    var json = sr.ReadToEnd();

                    // Deserialize returns null when the file holds the JSON literal null, hence
                    // the check below.
                    var model = JsonSerializer.Deserialize<RoadGeneratorSaveModel>(json);

                    if(model.IsNotNull())
                    {
                        Input = model.Location;
                        GenerateStreetName = model.GenerateStreetName;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the whole settings file on each save. Setting DialogResult works only when
        /// the window was opened with ShowDialog.
        /// </summary>
        private void OnSave(frmRoadGenerator window)
        {
            var model = new RoadGeneratorSaveModel
            {
                Location = Input,
                GenerateStreetName = GenerateStreetName
            };

            var saveJson = JsonSerializer.Serialize(model);

            File.WriteAllText($"{Constant.Setting.ROAD_GENERATOR_SETTING_JSON.SaveSettingJsonPath()}",saveJson.ToString());

            window.DialogResult = true;
            window.Close();
        }
        /// <summary>
        /// Only saves and closes; it does not open any address itself.
        /// </summary>
        private void OpenURL(frmRoadGenerator parameter)
        {
            OnSave(parameter);
        }
    }
}
