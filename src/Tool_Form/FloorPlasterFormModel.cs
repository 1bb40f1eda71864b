/*
 * Holds twenty-three string values, each behind a read-write property over a private field, with
 * no logic beyond storage. The values fall into related groups: room list headings, four add and
 * remove actions, four preview texts and three legend entries. The class never links or chooses
 * among them. Every value is null until set, and nothing requires the properties to be assigned in
 * any order or all at once.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class FloorPlasterFormModel
    {
        private string _name;
        private string _availableRooms;
        private string _selectedRooms;
        private string _searchPlaceholder;
        private string _floorType;
        private string _offsetFromBase;
        private string _baseLevel;
        private string _commandButton;
        private string _cancel;
        private string _add;
        private string _addAll;
        private string _remove;
        private string _removeAll;
        private string _roomsSelected;
        private string _previewTitle;
        private string _previewHint;
        private string _previewEmpty;
        private string _previewNone;
        private string _floorsKept;
        private string _restoreAll;
        private string _legendKept;
        private string _legendLeftOut;
        private string _legendRoomWalls;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// AvailableRooms and SelectedRooms are two independent strings. The class holds no rooms
        /// itself and tracks no selection, so it cannot keep these texts in step with any list.
        /// </summary>
        public string AvailableRooms
        {
            get { return _availableRooms; }
            set { _availableRooms = value; }
        }

        public string SelectedRooms
        {
            get { return _selectedRooms; }
            set { _selectedRooms = value; }
        }

        /// <summary>
        /// SearchPlaceholder is stored as given; an unset value reads back as null, so a consumer
        /// treating null as empty must do so itself.
        /// </summary>
        public string SearchPlaceholder
        {
            get { return _searchPlaceholder; }
            set { _searchPlaceholder = value; }
        }

        public string FloorType
        {
            get { return _floorType; }
            set { _floorType = value; }
        }

        /// <summary>
        /// OffsetFromBase and BaseLevel are strings here, not numbers or levels. No parsing, unit
        /// handling or range check takes place.
        /// </summary>
        public string OffsetFromBase
        {
            get { return _offsetFromBase; }
            set { _offsetFromBase = value; }
        }

        public string BaseLevel
        {
            get { return _baseLevel; }
            set { _baseLevel = value; }
        }

        public string CommandButton
        {
            get { return _commandButton; }
            set { _commandButton = value; }
        }

        public string Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// Add, AddAll, Remove and RemoveAll are four separate fields. Setting one of a pair, such
        /// as Add, never fills in AddAll, so each must be assigned on its own.
        /// </summary>
        public string Add
        {
            get { return _add; }
            set { _add = value; }
        }

        public string AddAll
        {
            get { return _addAll; }
            set { _addAll = value; }
        }

        public string Remove
        {
            get { return _remove; }
            set { _remove = value; }
        }

        public string RemoveAll
        {
            get { return _removeAll; }
            set { _removeAll = value; }
        }

        /// <summary>
        /// RoomsSelected is stored verbatim. No count is inserted into it by this class, and any
        /// such formatting happens in the code that reads it.
        /// </summary>
        public string RoomsSelected
        {
            get { return _roomsSelected; }
            set { _roomsSelected = value; }
        }

        /// <summary>
        /// The four preview strings are independent. Which of PreviewHint, PreviewEmpty or
        /// PreviewNone is shown is not decided here, since the class has no state describing the
        /// preview.
        /// </summary>
        public string PreviewTitle
        {
            get { return _previewTitle; }
            set { _previewTitle = value; }
        }

        public string PreviewHint
        {
            get { return _previewHint; }
            set { _previewHint = value; }
        }

        public string PreviewEmpty
        {
            get { return _previewEmpty; }
            set { _previewEmpty = value; }
        }

        public string PreviewNone
        {
            get { return _previewNone; }
            set { _previewNone = value; }
        }

        /// <summary>
        /// FloorsKept and RestoreAll are plain text fields with no link to the legend values that
        /// follow.
        /// </summary>
        public string FloorsKept
        {
            get { return _floorsKept; }
            set { _floorsKept = value; }
        }

        public string RestoreAll
        {
            get { return _restoreAll; }
            set { _restoreAll = value; }
        }

        /// <summary>
        /// The three legend strings are held separately; assigning LegendKept leaves LegendLeftOut
        /// and LegendRoomWalls untouched.
        /// </summary>
        public string LegendKept
        {
            get { return _legendKept; }
            set { _legendKept = value; }
        }

        public string LegendLeftOut
        {
            get { return _legendLeftOut; }
            set { _legendLeftOut = value; }
        }

        public string LegendRoomWalls
        {
            get { return _legendRoomWalls; }
            set { _legendRoomWalls = value; }
        }
    }
}
