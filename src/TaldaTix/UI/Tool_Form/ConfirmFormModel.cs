/*
 * Three settable strings for the confirm form: Name and two button texts.
 */
namespace TaldaTix.Language.Tool_Form;

public class ConfirmFormModel
{
    public string Name { get; set; }
    public string OkButton { get; set; }
    public string CancelButton { get; set; }
}
