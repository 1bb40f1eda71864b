/*
 * Settable strings for a data grid: column headers, join and unjoin action values, priority
 * choices and row actions, all without logic or defaults.
 */
namespace TaldaTix.Language.Tool_Form;

public class DataGridModel
{
    public string OrderHeader { get; set; }
    public string ActionHeader { get; set; }
    public string ActionJoin { get; set; }
    public string ActionUnjoin { get; set; }
    public string FromCategoryHeader { get; set; }
    public string ToCategoryHeader { get; set; }
    public string PriorityHeader { get; set; }
    /// <summary>
    /// Three priority choices follow PriorityHeader, FromCutsTo, ToCutsFrom and Auto, each its own
    /// string.
    /// </summary>
    public string PriorityFromCutsTo { get; set; }
    public string PriorityToCutsFrom { get; set; }
    public string PriorityAuto { get; set; }
    public string ActionsHeader { get; set; }
    public string MoveUp { get; set; }
    public string MoveDown { get; set; }
    public string Duplicate { get; set; }
    public string Remove { get; set; }
}
