/*
 * Holds four strings behind settable properties, each a plain pass-through to its own private
 * field with no checks, so any value never assigned stays null.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class LineFromCadFormModel
    {
        private string name;
        private string commandButton;
        private string selectColumn;
        private string layerNameColumn;

        public string Name { get => name; set => name = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
        public string SelectColumn { get => selectColumn; set => selectColumn = value; }
        public string LayerNameColumn { get => layerNameColumn; set => layerNameColumn = value; }
    }
}
