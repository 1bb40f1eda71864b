/*
 * Holds the dialog's settings in the shape the view model writes to JSON and reads back: text
 * inputs, separate-building option, four layer toggles with their colors, and a radius.
 */
using System.Windows.Media;

namespace TaldaTix.Tools.BuildingGenerator.Model
{
    public class BuildingGeneratorSaveModel
    {
        public string Location { get; set; }
        public string RefLocation { get; set; }
        /// <summary>
        /// System.Text.Json matches these properties by name, so renaming one makes previously
        /// saved files load that value as its default.
        /// </summary>
        public bool SeperateBuilding { get; set; }
        public bool Building { get; set; }
        public bool Road { get; set; }
        public bool Water { get; set; }
        public bool GreenLand { get; set; }
        public int Radius { get; set; }
        public Color BuildingColor { get; set; }
        public Color RoadColor { get; set; }
        public Color WaterColor { get; set; }
        public Color GreenLandColor { get; set; }
    }
}
