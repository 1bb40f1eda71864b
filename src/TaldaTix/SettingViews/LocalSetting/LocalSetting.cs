using System.IO;

namespace TaldaTix.SettingViews.LocalSetting
{
    public class LocalSetting
    {
        /// <summary>Where the add-in keeps its passing files (screenshots, downloads).</summary>
        public static string TempPath => Path.GetTempPath();
    }
}
