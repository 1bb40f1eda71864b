/*
 * A single settable string, Tip, which stays null until assigned.
 */
namespace TaldaTix.Language.Tool_Form;

public class InfoPanelModel
{
    public string Tip { get; set; }
}
