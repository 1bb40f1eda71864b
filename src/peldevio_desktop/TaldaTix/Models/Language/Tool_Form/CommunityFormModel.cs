namespace TaldaTix.Models.Language.Tool_Form;

/// <summary>
/// Localized strings for the community placeholder forms.
/// </summary>
public class CommunityFormModel
{
    public string Content { get; set; } = k.zv.ltw();
    public string CommandButton { get; set; } = k.zv.ltw();
}
