/*
 * Holds nine independent string values, each behind a public read-write property over its own
 * private field. Nothing is assigned at construction, so every value stays null until a caller
 * sets it. The class does no validation, trimming or change notification, and no value depends on
 * another.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class DialogFormModel
    {
        private string _title;
        private string _ok;
        private string _cancel;
        private string _yes;
        private string _no;
        private string _details;
        private string _copy;
        private string _copied;
        private string _close;

        /// <summary>
        /// Any value, including null or an empty string, is stored and returned exactly as given.
        /// The same text may be assigned to several properties without conflict, since each has its
        /// own field.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Ok
        {
            get { return _ok; }
            set { _ok = value; }
        }

        public string Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        public string Yes
        {
            get { return _yes; }
            set { _yes = value; }
        }

        public string No
        {
            get { return _no; }
            set { _no = value; }
        }

        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public string Copy
        {
            get { return _copy; }
            set { _copy = value; }
        }

        public string Copied
        {
            get { return _copied; }
            set { _copied = value; }
        }

        public string Close
        {
            get { return _close; }
            set { _close = value; }
        }
    }
}
