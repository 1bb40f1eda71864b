namespace TaldaTix.Helper
{
    /// <summary>
    /// How Revit writes names in its own lists.
    /// </summary>
    public static class Revit
    {
        /// <summary>Between a family and its type: "Family: Type".</summary>
        public const string NameSeparator = ": ";
    }

    /// <summary>
    /// How the selection lists name the elements they hold.
    /// </summary>
    public static class ElementSelectionForm
    {
        /// <summary>Before each listed element type.</summary>
        public const string KeyPrefix = "• ";
    }
}
