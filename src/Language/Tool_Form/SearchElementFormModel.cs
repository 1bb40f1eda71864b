/*
 * Holds thirteen settable strings for the search element form: its name, the command, select-all,
 * clear-all and close captions, an action label with select, isolate and hide choices, element and
 * category headings, and the NoParamater and CommanErrorTitle texts.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class SearchElementFormModel
    {
        private string name;
        private string commandButton;
        private string selectAll;
        private string clearAll;
        private string close;
        private string actionLabel;
        private string actionSelect;
        private string actionIsolate;
        private string actionHide;
        private string elements;
        private string categories;
        private string noParamater;
        private string commanErrorTitle;

        /// <summary>
        /// Every property is a bare pass-through to its field with no default or check, so a
        /// caption that was never set reads as null.
        /// </summary>
        public string Name { get => name; set => name = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
        public string SelectAll { get => selectAll; set => selectAll = value; }
        public string ClearAll { get => clearAll; set => clearAll = value; }
        public string Close { get => close; set => close = value; }
        public string ActionLabel { get => actionLabel; set => actionLabel = value; }
        public string ActionSelect { get => actionSelect; set => actionSelect = value; }
        public string ActionIsolate { get => actionIsolate; set => actionIsolate = value; }
        public string ActionHide { get => actionHide; set => actionHide = value; }
        public string Elements { get => elements; set => elements = value; }
        public string Categories { get => categories; set => categories = value; }
        public string NoParamater { get => noParamater; set => noParamater = value; }
        public string CommanErrorTitle { get => commanErrorTitle; set => commanErrorTitle = value; }
    }
}
