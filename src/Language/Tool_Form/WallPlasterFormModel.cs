/*
 * Holds five settable strings for the wall plaster form: its name, an empty-preview text and
 * legend captions for kept, left-out and room walls; each reads null until set.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class WallPlasterFormModel
    {
        private string name;
        private string previewEmpty;
        private string legendKept;
        private string legendLeftOut;
        private string legendRoomWalls;

        public string Name { get => name; set => name = value; }
        public string PreviewEmpty { get => previewEmpty; set => previewEmpty = value; }
        public string LegendKept { get => legendKept; set => legendKept = value; }
        public string LegendLeftOut { get => legendLeftOut; set => legendLeftOut = value; }
        public string LegendRoomWalls { get => legendRoomWalls; set => legendRoomWalls = value; }
    }
}
