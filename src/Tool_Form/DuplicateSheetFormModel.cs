/*
 * Holds eleven string values, each stored in a private field and read or replaced through a
 * matching property. There is no constructor logic and there are no methods, so a new instance has
 * every value null and changes only when a caller sets a property. Reading a property never alters
 * state, and the properties can be assigned in any order.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class DuplicateSheetFormModel
    {
        private string _name;
        private string _sheetNumber;
        private string _sheetName;
        private string _views;
        private string _schedules;
        private string _selectAll;
        private string _deselectAll;
        private string _duplicate;
        private string _cancel;
        private string _titleBlock;
        private string _noTitleBlock;

        /// <summary>
        /// Getters return the field directly, so a null left here reaches whatever reads it
        /// unchanged; callers that need text must assign every property they use.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string SheetNumber
        {
            get { return _sheetNumber; }
            set { _sheetNumber = value; }
        }

        public string SheetName
        {
            get { return _sheetName; }
            set { _sheetName = value; }
        }

        public string Views
        {
            get { return _views; }
            set { _views = value; }
        }

        public string Schedules
        {
            get { return _schedules; }
            set { _schedules = value; }
        }

        /// <summary>
        /// SelectAll and DeselectAll are separate fields; setting one never sets or clears the
        /// other.
        /// </summary>
        public string SelectAll
        {
            get { return _selectAll; }
            set { _selectAll = value; }
        }

        public string DeselectAll
        {
            get { return _deselectAll; }
            set { _deselectAll = value; }
        }

        public string Duplicate
        {
            get { return _duplicate; }
            set { _duplicate = value; }
        }

        public string Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// TitleBlock and NoTitleBlock are stored independently. The class never derives one from
        /// the other or checks that both are present.
        /// </summary>
        public string TitleBlock
        {
            get { return _titleBlock; }
            set { _titleBlock = value; }
        }

        public string NoTitleBlock
        {
            get { return _noTitleBlock; }
            set { _noTitleBlock = value; }
        }
    }
}
