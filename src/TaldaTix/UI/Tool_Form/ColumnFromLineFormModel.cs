/*
 * Settable strings for the column-from-line form; no logic or defaults, so unassigned properties
 * read as null.
 */
namespace TaldaTix.Language.Tool_Form;

public class ColumnFromLineFormModel
{
    public string Name { get; set; }
    /// <summary>
    /// OffsetFromBase, Tolerance and Height are strings here, not numbers.
    /// </summary>
    public string OffsetFromBase { get; set; }
    public string Tolerance { get; set; }
    public string Height { get; set; }
    public string OffsetFromTop { get; set; }
    public string CommandButton { get; set; }
    public string ColumnType { get; set; }
    public string WidthParameter { get; set; }
    public string HeightParameter { get; set; }
    public string BaseLevel { get; set; }
    public string TopLevel { get; set; }
    public string Top { get; set; }
}
