using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace TaldaTix.Tools.MCPConnector.Localization
{
    /// <summary>
    /// The MCP connector pane's texts, read from the "MCPConnector" section of the add-in's language
    /// file by dotted key (e.g. "MCPConnector.UI.ServerStatus.Running"). A missing key reads as itself.
    /// </summary>
    public static class LocalizationManager
    {
        private static JsonNode _strings;
        private static string _language;

        public static string L(string key)
        {
            JsonNode node = Table();
            foreach (string part in key.Split('.'))
            {
                node = node?[part];
                if (node == null) return key;
            }
            return node.GetValue<string>();
        }

        private static JsonNode Table()
        {
            string language = Properties.Settings.Default.language;
            if (_strings == null || _language != language)
            {
                string path = language == Env.EN ? Env.EN_language_path : Env.VI_language_path;
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                using (var reader = new StreamReader(stream))
                    _strings = JsonNode.Parse(reader.ReadToEnd());
                _language = language;
            }
            return _strings;
        }
    }
}
