namespace TaldaTix.Tools.AutoJoin.Models
{
    // What the tool does to a pair of elements.
    public enum JoinAction
    {
        Join,
        Unjoin,
    }

    // Who wins when two elements overlap.
    public enum JoinPriority
    {
        FromCutsTo,   // elements of the From category always win the clash
        ToCutsFrom,   // elements of the To category always win the clash
        Auto
    }
}
