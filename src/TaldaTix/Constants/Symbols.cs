namespace TaldaTix.Constants
{
    /// <summary>
    /// Separators used in the messages the commands report.
    /// </summary>
    public static class Symbols
    {
        /// <summary>Between an element id and what happened to it: "123456: message".</summary>
        public const string CR_SPACE = ": ";
    }
}
