/*
 * Holds two string values, Name and Hint, each behind a read-write property over a private field
 * and null until set.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class FormworkAreaFormModel
    {
        private string _name;
        private string _hint;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Hint
        {
            get { return _hint; }
            set { _hint = value; }
        }
    }
}
