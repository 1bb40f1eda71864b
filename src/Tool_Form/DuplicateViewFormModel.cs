/*
 * Holds five string values behind read-write properties, each backed by its own private field and
 * null until assigned. The class stores text only and has no behaviour.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class DuplicateViewFormModel
    {
        private string _name;
        private string _commandButton;
        private string _selectColumn;
        private string _sheetNumberColumn;
        private string _sheetNameColumn;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string CommandButton
        {
            get { return _commandButton; }
            set { _commandButton = value; }
        }

        /// <summary>
        /// The three column properties are independent of one another and of Name. Setting one
        /// never touches another, and no assignment order is required.
        /// </summary>
        public string SelectColumn
        {
            get { return _selectColumn; }
            set { _selectColumn = value; }
        }

        public string SheetNumberColumn
        {
            get { return _sheetNumberColumn; }
            set { _sheetNumberColumn = value; }
        }

        public string SheetNameColumn
        {
            get { return _sheetNameColumn; }
            set { _sheetNameColumn = value; }
        }
    }
}
