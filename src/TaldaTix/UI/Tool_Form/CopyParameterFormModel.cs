/*
 * Settable strings for the copy-parameter form, with no logic or defaults; unassigned properties
 * stay null.
 */
namespace TaldaTix.Language.Tool_Form;

public class CopyParameterFormModel
{
    public string Name { get; set; }
    public string SourceParameter { get; set; }
    public string TargetParameter { get; set; }
    /// <summary>
    /// SearchSource and SearchTarget pair with SourceParameter and TargetParameter only by name;
    /// all four are separate strings.
    /// </summary>
    public string SearchSource { get; set; }
    public string SearchTarget { get; set; }
    public string ElementSummary { get; set; }
    public string CopyButton { get; set; }
    public string Cancel { get; set; }
    public string Progress { get; set; }
    public string Modeless { get; set; }
    public string ReadOnly { get; set; }
}
