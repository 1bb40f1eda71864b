/*
 * Carries five string values through properties that map directly onto private fields. There is no
 * constructor, so a new instance starts with every value null until a caller assigns it.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class ProgressFormModel
    {
        private string name;
        private string inProgress;
        private string cancelButton;
        private string rebarColumn;
        private string rebarFraming;

        public string Name { get => name; set => name = value; }
        public string InProgress { get => inProgress; set => inProgress = value; }
        public string CancelButton { get => cancelButton; set => cancelButton = value; }
        public string RebarColumn { get => rebarColumn; set => rebarColumn = value; }
        public string RebarFraming { get => rebarFraming; set => rebarFraming = value; }
    }
}
