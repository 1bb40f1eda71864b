namespace TaldaTix.Command
{
    /// <summary>
    /// Strings used by the commands under main/Command
    /// </summary>
    internal static class HelperStrings
    {
        public const string TRANSACTION_NAME = "Add rebar shape";
        public const string GROUP_NAME = "Rebar Shape - ";
    }
}
