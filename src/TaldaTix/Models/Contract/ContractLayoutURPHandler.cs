namespace TaldaTix.Models
{
    /// <summary>
    /// The entry of the quick-select tree that groups elements by family and type instead of by a parameter.
    /// </summary>
    public static class ContractLayoutURPHandler
    {
        public static string GetDisplayMissingParametr() => TaldaTix.Language.LanguageModel.lok();
    }
}
