/*
 * Holds nine string values behind read-write properties over private fields. All start null and
 * change only by direct assignment, with no validation or notification.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class FloorFromLineFormModel
    {
        private string _name;
        private string _offsetFromBase;
        private string _tolerance;
        private string _checkBox;
        private string _commandButton;
        private string _floorType;
        private string _level;
        private string _cancel;
        private string _hint;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// OffsetFromBase and Tolerance are strings like every other member. The class parses and
        /// range-checks nothing, so any text, including text that is not a number, is accepted and
        /// returned unchanged.
        /// </summary>
        public string OffsetFromBase
        {
            get { return _offsetFromBase; }
            set { _offsetFromBase = value; }
        }

        public string Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        /// <summary>
        /// CheckBox and CommandButton hold text only. No state such as checked or enabled is stored
        /// in this class.
        /// </summary>
        public string CheckBox
        {
            get { return _checkBox; }
            set { _checkBox = value; }
        }

        public string CommandButton
        {
            get { return _commandButton; }
            set { _commandButton = value; }
        }

        public string FloorType
        {
            get { return _floorType; }
            set { _floorType = value; }
        }

        public string Level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// Cancel is its own field, separate from CommandButton, and may stay null while the other
        /// is set.
        /// </summary>
        public string Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// Hint has no length limit or formatting applied; whatever string is assigned is what the
        /// getter returns.
        /// </summary>
        public string Hint
        {
            get { return _hint; }
            set { _hint = value; }
        }
    }
}
