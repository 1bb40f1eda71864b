namespace TaldaTix.Resources.StaticData
{
    /// <summary>
    /// Names of the tools' settings files (see StringExtensions.SaveSettingJsonPath).
    /// </summary>
    public static class DataStaticTools
    {
        public const string AssignText = "AssignText";
    }
}
