namespace Translation.Content
{
    /// <summary>
    /// Default texts of the Viralution geometry files.
    /// </summary>
    public static class Localizing
    {
        public const string LIBRARY_MAT_COLOR_c = "Default";
        public const string LIBRARY_ELEMENT_BLOCK_ID_c = "";
        public const string LIBRARY_TEXT_HEAD_c = "hsc";
    }
}
