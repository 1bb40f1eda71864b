/*
 * Holds twenty-nine string values, each read and written through a property over a private field,
 * with no constructor, methods or logic beyond storage. Several values come in related groups:
 * three WillCreate variants, singular and plural forms, title and message pairs, and four
 * tooltips. The class still keeps every value in its own field and never picks among them or
 * combines them, so that choice and any assembly of text fall to the caller. Every value is null
 * until set, and an instance can be filled in any order.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class ExcelFormModel
    {
        private string _name;
        private string _checkBox;
        private string _commandButton;
        private string _selectColumn;
        private string _scheduleNameColumn;
        private string _rowsColumn;
        /// <summary>
        /// NoSchedulesSelected, NoSchedulesSelectedTitle and NoSchedulesSelectedMessage are three
        /// distinct fields. Assigning one leaves the others unchanged, and possibly still null.
        /// </summary>
        private string _noSchedulesSelected;
        private string _willCreateMerged;
        private string _willCreateSingle;
        private string _willCreateMultiple;
        private string _oneFileWithSheets;
        private string _separateFiles;
        private string _folderPathRequired;
        private string _folderPathRequiredMessage;
        private string _invalidFolderPath;
        private string _invalidFolderPathMessage;
        private string _noSchedulesSelectedTitle;
        private string _noSchedulesSelectedMessage;
        private string _exportComplete;
        private string _successfullyExported;
        private string _schedulesSingular;
        private string _schedulesPlural;
        private string _openFileQuestion;
        private string _openFolderQuestion;
        private string _mergeTooltip;
        private string _folderPathTooltip;
        private string _browseFolderTooltip;
        private string _exportButtonTooltip;
        private string _folderLabel;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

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

        public string SelectColumn
        {
            get { return _selectColumn; }
            set { _selectColumn = value; }
        }

        public string ScheduleNameColumn
        {
            get { return _scheduleNameColumn; }
            set { _scheduleNameColumn = value; }
        }

        public string RowsColumn
        {
            get { return _rowsColumn; }
            set { _rowsColumn = value; }
        }

        public string NoSchedulesSelected
        {
            get { return _noSchedulesSelected; }
            set { _noSchedulesSelected = value; }
        }

        /// <summary>
        /// All three WillCreate values are held at once, and no field records which of them
        /// applies. Selecting the right one is left entirely to the code that reads them.
        /// </summary>
        public string WillCreateMerged
        {
            get { return _willCreateMerged; }
            set { _willCreateMerged = value; }
        }

        public string WillCreateSingle
        {
            get { return _willCreateSingle; }
            set { _willCreateSingle = value; }
        }

        public string WillCreateMultiple
        {
            get { return _willCreateMultiple; }
            set { _willCreateMultiple = value; }
        }

        /// <summary>
        /// OneFileWithSheets and SeparateFiles are stored separately from each other and from the
        /// WillCreate values. Nothing here keeps these related strings consistent.
        /// </summary>
        public string OneFileWithSheets
        {
            get { return _oneFileWithSheets; }
            set { _oneFileWithSheets = value; }
        }

        public string SeparateFiles
        {
            get { return _separateFiles; }
            set { _separateFiles = value; }
        }

        /// <summary>
        /// Each title and message pair is two plain fields. Setting FolderPathRequired does not set
        /// FolderPathRequiredMessage, so a caller showing both must assign both.
        /// </summary>
        public string FolderPathRequired
        {
            get { return _folderPathRequired; }
            set { _folderPathRequired = value; }
        }

        public string FolderPathRequiredMessage
        {
            get { return _folderPathRequiredMessage; }
            set { _folderPathRequiredMessage = value; }
        }

        public string InvalidFolderPath
        {
            get { return _invalidFolderPath; }
            set { _invalidFolderPath = value; }
        }

        public string InvalidFolderPathMessage
        {
            get { return _invalidFolderPathMessage; }
            set { _invalidFolderPathMessage = value; }
        }

        public string NoSchedulesSelectedTitle
        {
            get { return _noSchedulesSelectedTitle; }
            set { _noSchedulesSelectedTitle = value; }
        }

        public string NoSchedulesSelectedMessage
        {
            get { return _noSchedulesSelectedMessage; }
            set { _noSchedulesSelectedMessage = value; }
        }

        /// <summary>
        /// ExportComplete and SuccessfullyExported are kept verbatim. The class inserts no counts
        /// or names into either, so any composition happens outside it.
        /// </summary>
        public string ExportComplete
        {
            get { return _exportComplete; }
            set { _exportComplete = value; }
        }

        public string SuccessfullyExported
        {
            get { return _successfullyExported; }
            set { _successfullyExported = value; }
        }

        /// <summary>
        /// No pluralisation happens here. Both forms are stored as given, and a caller needing the
        /// form for a particular count must read SchedulesSingular or SchedulesPlural itself.
        /// </summary>
        public string SchedulesSingular
        {
            get { return _schedulesSingular; }
            set { _schedulesSingular = value; }
        }

        public string SchedulesPlural
        {
            get { return _schedulesPlural; }
            set { _schedulesPlural = value; }
        }

        public string OpenFileQuestion
        {
            get { return _openFileQuestion; }
            set { _openFileQuestion = value; }
        }

        public string OpenFolderQuestion
        {
            get { return _openFolderQuestion; }
            set { _openFolderQuestion = value; }
        }

        /// <summary>
        /// The four tooltip values behave like every other member. An unset one reads back as null,
        /// not as an empty string.
        /// </summary>
        public string MergeTooltip
        {
            get { return _mergeTooltip; }
            set { _mergeTooltip = value; }
        }

        public string FolderPathTooltip
        {
            get { return _folderPathTooltip; }
            set { _folderPathTooltip = value; }
        }

        public string BrowseFolderTooltip
        {
            get { return _browseFolderTooltip; }
            set { _browseFolderTooltip = value; }
        }

        public string ExportButtonTooltip
        {
            get { return _exportButtonTooltip; }
            set { _exportButtonTooltip = value; }
        }

        /// <summary>
        /// FolderLabel is independent of FolderPathTooltip and BrowseFolderTooltip; assigning it
        /// has no effect on either.
        /// </summary>
        public string FolderLabel
        {
            get { return _folderLabel; }
            set { _folderLabel = value; }
        }
    }
}
