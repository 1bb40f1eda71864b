/*
 * Holds four settable strings for the remind form: its name, the OK and Cancel captions and the
 * don't-show-again text; each property just reads or writes its own field.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class RemindFormModel
    {
        private string name;
        private string okButton;
        private string cancelButton;
        private string dontShowAgain;

        public string Name { get => name; set => name = value; }
        public string OkButton { get => okButton; set => okButton = value; }
        public string CancelButton { get => cancelButton; set => cancelButton = value; }
        public string DontShowAgain { get => dontShowAgain; set => dontShowAgain = value; }
    }
}
