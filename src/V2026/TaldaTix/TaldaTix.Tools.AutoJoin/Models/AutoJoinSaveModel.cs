/*
 * Plain data holder for a stored rule: two category indexes plus action and priority kept as
 * strings, with no validation or change notification.
 */
namespace TaldaTix.Tools.AutoJoin.Models;

public class AutoJoinSaveModel
{
    private int _category1Index;

    public int Category1Index
    {
        get => _category1Index;
        set => _category1Index = value;
    }

    private int _category2Index;

    public int Category2Index
    {
        get => _category2Index;
        set => _category2Index = value;
    }

    private string _action;

    public string Action
    {
        get => _action;
        set => _action = value;
    }

    private string _priority;

    public string Priority
    {
        get => _priority;
        set => _priority = value;
    }
}
