/*
 * Holds the road generator's saved location text and street-name flag, in the shape written to and
 * read from its settings JSON.
 */
namespace TaldaTix.Tools.RoadGenerator.Model
{
    public class RoadGeneratorSaveModel
    {
        private string _Location;
        public string Location { get => _Location; set => _Location = value; }

        private bool _GenerateStreetName;
        public bool GenerateStreetName { get => _GenerateStreetName; set => _GenerateStreetName = value; }
    }
}
