namespace TaldaTix.Extensions
{
    /// <summary>The names of the files in which the tools keep their settings.</summary>
    public static class DirectoryFile
    {
        public static string RebarImageSaveJson() => "RebarImageSaveSetting";
    }
}
