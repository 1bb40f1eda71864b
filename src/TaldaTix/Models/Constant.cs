namespace TaldaTix
{
    /// <summary>Text pieces the tools join their messages and logs with.</summary>
    public static partial class Constant
    {
        public const string NEW_LINE = "\n";
        public const string COLON = ": ";
    }
}
