/*
 * Holds six settable string properties with no logic or defaults, so each stays null until a
 * caller assigns it.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class AssignTextNoteFormModel
    {
        public string Name { get; set; }
        public string CheckBox { get; set; }
        public string CommandButton { get; set; }
        public string Category { get; set; }
        public string Parameter { get; set; }
        public string CheckBoxHint { get; set; }
    }
}
