/*
 * Two settable strings for an empty state with no rules; both start null.
 */
namespace TaldaTix.Language.Tool_Form;

public class EmptyStateModel
{
    public string NoRules { get; set; }
    public string AddRuleHint { get; set; }
}
