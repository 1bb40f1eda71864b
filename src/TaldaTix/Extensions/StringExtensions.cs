using System.Globalization;
using System.IO;
using System.Text;

namespace TaldaTix.Extensions
{
    public static class StringExtensions
    {
        private static readonly Random random = new Random();

        /// <summary>The JSON file in which a tool keeps its last settings, under the same folder as the presets.</summary>
        public static string SaveSettingJsonPath(this string name)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "TaldaTix", "BSTools", "SettingsData");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".json");
        }

        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        /// <summary>Drops the Vietnamese accents (and đ) so that a search ignores them.</summary>
        public static string RemoveSign4VietnameseString(this string str)
        {
            string normalized = str.Normalize(NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();
            foreach (char c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            }
            return builder.ToString().Normalize(NormalizationForm.FormC).Replace('đ', 'd').Replace('Đ', 'D');
        }
    }
}
