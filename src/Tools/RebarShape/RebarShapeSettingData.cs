/*
 * Holds the rebar-shape options as three selection indexes, for line style, text type and tag
 * type, and three flags, for text, tag and perpendicular placement. These match the choices that
 * Execute reads from the view model.
 */
namespace TaldaTix.Tools.RebarShape
{
    /// <summary>
    /// Each property only stores and returns its field. Indexes default to 0 and flags to false,
    /// and no index is checked against any list.
    /// </summary>
    internal class RebarShapeSettingData
    {
        private int _lineStyleSelectedIndex;
        private int _textTypeSelectedIndex;
        private int _tagTypeSelectedIndex;
        private bool _textChecked;
        private bool _tagChecked;
        private bool _perpendicularChecked;

        public int lineStyleSelectedIndex
        {
            set { this._lineStyleSelectedIndex = value; }
            get { return this._lineStyleSelectedIndex; }
        }

        public int textTypeSelectedIndex
        {
            set { this._textTypeSelectedIndex = value; }
            get { return this._textTypeSelectedIndex; }
        }

        public int tagTypeSelectedIndex
        {
            set { this._tagTypeSelectedIndex = value; }
            get { return this._tagTypeSelectedIndex; }
        }

        public bool textChecked
        {
            set { this._textChecked = value; }
            get { return this._textChecked; }
        }

        public bool tagChecked
        {
            set { this._tagChecked = value; }
            get { return this._tagChecked; }
        }

        public bool perpendicularChecked
        {
            set { this._perpendicularChecked = value; }
            get { return this._perpendicularChecked; }
        }
    }
}
