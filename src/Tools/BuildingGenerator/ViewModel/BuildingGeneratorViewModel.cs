/*
 * Backs the generator dialog and keeps its settings between runs in one JSON file. The file path
 * comes from the localized form name through the SaveSettingJsonPath extension, and both the
 * constructor and Save use that same expression. The constructor restores saved values if the file
 * exists, or else leaves the field initializers as defaults. Each property raises change
 * notification so the bound dialog updates. CreateCommand runs with the dialog window as its
 * argument: it writes the current values into a save model, serializes it to that file, and closes
 * the window with a true result.
 */
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.BuildingGenerator.Model;
using TaldaTix.Tools.BuildingGenerator.View;
using System.IO;
using System.Text.Json;
using System.Windows.Input;
using System.Windows.Media;
using Location = Autodesk.Revit.DB.Location;

namespace TaldaTix.Tools.BuildingGenerator.ViewModel
{
    public class BuildingGeneratorViewModel : BaseViewModel
    {
        public ICommand CreateCommand { get; set; }
        public BuildingGeneratorViewModel()
        {
            // Assigned before the early returns below, so the command exists even when no settings
            // file is found or it holds null.
            CreateCommand = new RelayCommand<frmBuildingGenerator>(OnFrmOkBtnClicked);

            // With no file, defaults stand: radius 500, all four layers on, separate off, and the
            // four initializer colors.
            if (!File.Exists(Language.LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Name.SaveSettingJsonPath())) return;
            using (var reader = new StreamReader(Language.LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Name.SaveSettingJsonPath()))
            {
                var readFile = reader.ReadToEnd();
                // Malformed JSON throws out of the constructor, and a file holding just null
                // deserializes to null.
                var data = JsonSerializer.Deserialize<BuildingGeneratorSaveModel>(readFile);
                // Returning here, before any assignment, means saved values are applied all
                // together or not at all.
                if (!data.IsNotNull()) return;

                // Each assignment goes through a setter and raises PropertyChanged. A key missing
                // from the file arrives as the type's default, so a file without Radius loads 0,
                // not 500, and a missing color loads as all-zero ARGB.
                Input = data.Location;
                RefPoint = data.RefLocation;
                SeperateBuilding = data.SeperateBuilding;
                Building = data.Building;
                Road = data.Road;
                Water = data.Water;
                GreenLand = data.GreenLand;
                Radius = data.Radius;
                BuildingColor = data.BuildingColor;
                RoadColor = data.RoadColor;
                WaterColor = data.WaterColor;
                GreenLandColor = data.GreenLandColor;
            }
        }
        #region Properties
        private string refPoint;
        public string RefPoint
        {
            get { return refPoint; }
            set
            {
                refPoint = value;
                OnPropertyChanged();
            }
        }

        private string input;
        public string Input
        {
            get { return input; }
            set
            {
                input = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Initial value used only until a saved file overrides it.
        /// </summary>
        private int radius = 500;
        public int Radius
        {
            get { return radius; }
            set
            {
                radius = value;
                OnPropertyChanged();
            }
        }

        private bool seperateBuilding;
        public bool SeperateBuilding
        {
            get { return seperateBuilding; }
            set
            {
                seperateBuilding = value;
                OnPropertyChanged();
            }
        }

        private bool building = true;
        public bool Building
        {
            get { return building; }
            set
            {
                building = value;
                OnPropertyChanged();
            }
        }
        private System.Windows.Media.Color buildingColor = System.Windows.Media.Color.FromRgb(225, 225, 225);
        public System.Windows.Media.Color BuildingColor
        {
            get { return buildingColor; }
            set
            {
                buildingColor = value;
                OnPropertyChanged();
            }
        }

        private bool road = true;
        public bool Road
        {
            get { return road; }
            set
            {
                road = value;
                OnPropertyChanged();
            }
        }
        private System.Windows.Media.Color roadColor = System.Windows.Media.Color.FromRgb(228, 192, 135);
        public System.Windows.Media.Color RoadColor
        {
            get { return roadColor; }
            set
            {
                roadColor = value;
                OnPropertyChanged();
            }
        }

        private bool water = true;
        public bool Water
        {
            get { return water; }
            set
            {
                water = value;
                OnPropertyChanged();
            }
        }
        private System.Windows.Media.Color waterColor = System.Windows.Media.Color.FromRgb(123, 211, 234);
        public System.Windows.Media.Color WaterColor
        {
            get { return waterColor; }
            set
            {
                waterColor = value;
                OnPropertyChanged();
            }
        }

        private bool greenLand = true;
        public bool GreenLand
        {
            get { return greenLand; }
            set
            {
                greenLand = value;
                OnPropertyChanged();
            }
        }
        private System.Windows.Media.Color greenLandColor = System.Windows.Media.Color.FromRgb(208, 232, 197);
        public System.Windows.Media.Color GreenLandColor
        {
            get { return greenLandColor; }
            set
            {
                greenLandColor = value;
                OnPropertyChanged();
            }
        }
        #endregion
        /// <summary>
        /// The parameter must be the dialog window, because Save sets its DialogResult and closes
        /// it.
        /// </summary>
        void OnFrmOkBtnClicked(frmBuildingGenerator bsTransparencyViewWindow)
        {
            Save(bsTransparencyViewWindow);
        }

        void Save(frmBuildingGenerator bsTransparencyViewWindow)
        {
            // Mirrors the constructor's mapping in reverse: Input is stored as Location and
            // RefPoint as RefLocation.
            var data = new BuildingGeneratorSaveModel
            {
                Location = Input,
                RefLocation = RefPoint,
                SeperateBuilding = SeperateBuilding,
                Building = Building,
                Road = Road,
                Water = Water,
                GreenLand = GreenLand,
                Radius = Radius,
                BuildingColor = BuildingColor,
                RoadColor = RoadColor,
                WaterColor = WaterColor,
                GreenLandColor = GreenLandColor
            };
            var serializedData = JsonSerializer.Serialize(data);
            // Replaces any earlier file completely. If the write throws, the two steps below are
            // skipped and the dialog stays open.
            File.WriteAllText(Language.LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Name.SaveSettingJsonPath(), serializedData.ToString());
            // Setting DialogResult works on a window opened with ShowDialog, which then returns
            // true to the caller.
            bsTransparencyViewWindow.DialogResult = true;
            bsTransparencyViewWindow.Close();
        }
    }
}
