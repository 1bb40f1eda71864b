/*
 * Settable strings for the color-by-category form, with no logic or defaults; unassigned
 * properties stay null.
 */
namespace TaldaTix.Language.Tool_Form;

public class ColorByCategoryFormModel
{
    public string Name { get; set; }
    public string CommandButton { get; set; }
    public string ColorMode { get; set; }
    /// <summary>
    /// Six color-mode option strings follow ColorMode, each an independent property with nothing
    /// tying it to the others.
    /// </summary>
    public string Random { get; set; }
    public string Gradient { get; set; }
    public string HeatMap { get; set; }
    public string Pastel { get; set; }
    public string Vibrant { get; set; }
    public string Monochrome { get; set; }
    /// <summary>
    /// SelectAll and DeselectAll are separate strings.
    /// </summary>
    public string SelectAll { get; set; }
    public string DeselectAll { get; set; }
    public string ApplyColors { get; set; }
    public string Cancel { get; set; }
    public string Modeless { get; set; }
    public string NewPalette { get; set; }
    public string Elements { get; set; }
    public string ChooseColor { get; set; }
}
