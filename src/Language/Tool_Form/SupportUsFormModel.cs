/*
 * Holds one settable string, the support-us form's name, which reads null until set.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class SupportUsFormModel
    {
        private string name;

        public string Name { get => name; set => name = value; }
    }
}
