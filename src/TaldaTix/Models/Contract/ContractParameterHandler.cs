namespace TaldaTix.Models
{
    /// <summary>
    /// Node kinds of the quick-select tree.
    /// </summary>
    public static class ContractParameterHandler
    {
        /// <summary>
        /// The type of a parameter node, whose values are loaded when it is expanded.
        /// </summary>
        public static string DisplayDataType() => "parameter";
    }
}
