/*
 * Holds seventeen strings, each behind a property that reads and writes its own private field with
 * no logic. An instance carries no lists, counts or selection state, only the text assigned to it,
 * and any member never set reads back as null.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class QuickSheetFormModel
    {
        private string name;
        private string commandButton;
        private string availableViews;
        private string selectedViews;
        private string searchPlaceholder;
        private string titleBlock;
        private string viewportType;
        private string allowDuplicates;
        private string createSheet;
        private string cancel;
        private string add;
        private string addAll;
        private string remove;
        private string removeAll;
        private string viewsSelected;
        private string onSheet;
        private string needsDuplicate;

        public string Name { get => name; set => name = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
        public string AvailableViews { get => availableViews; set => availableViews = value; }
        public string SelectedViews { get => selectedViews; set => selectedViews = value; }
        public string SearchPlaceholder { get => searchPlaceholder; set => searchPlaceholder = value; }
        public string TitleBlock { get => titleBlock; set => titleBlock = value; }
        public string ViewportType { get => viewportType; set => viewportType = value; }
        /// <summary>
        /// AllowDuplicates is a string, not a flag: the class stores text only and keeps no state
        /// on whether duplicates are allowed.
        /// </summary>
        public string AllowDuplicates { get => allowDuplicates; set => allowDuplicates = value; }
        public string CreateSheet { get => createSheet; set => createSheet = value; }
        public string Cancel { get => cancel; set => cancel = value; }
        /// <summary>
        /// Add, AddAll, Remove and RemoveAll are four independent fields, so setting one never
        /// changes another.
        /// </summary>
        public string Add { get => add; set => add = value; }
        public string AddAll { get => addAll; set => addAll = value; }
        public string Remove { get => remove; set => remove = value; }
        public string RemoveAll { get => removeAll; set => removeAll = value; }
        /// <summary>
        /// ViewsSelected, OnSheet and NeedsDuplicate are each stored as one fixed string. The class
        /// inserts no count or other value into them.
        /// </summary>
        public string ViewsSelected { get => viewsSelected; set => viewsSelected = value; }
        public string OnSheet { get => onSheet; set => onSheet = value; }
        public string NeedsDuplicate { get => needsDuplicate; set => needsDuplicate = value; }
    }
}
