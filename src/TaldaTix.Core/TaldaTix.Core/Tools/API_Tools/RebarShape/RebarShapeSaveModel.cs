/*
 * Holds three selected-list indices and three checkbox flags as plain settable properties, with no
 * logic of its own.
 */
namespace TaldaTix.Tools.RebarShape;

internal class RebarShapeSaveModel
{
    public int lineStyleSelectedIndex { get; set; }
    public int textTypeSelectedIndex { get; set; }
    public int tagTypeSelectedIndex { get; set; }
    public bool textChecked { get; set; }
    public bool tagChecked { get; set; }
    public bool perpendicularChecked { get; set; }
}
