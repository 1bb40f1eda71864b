/*
 * Loads each embedded language file and checks, by reflection over RibbonPanelModel's properties,
 * that every panel object and each of its texts is filled in, along with the Update button's name
 * and instruct text. A second test pins the English export panel name and requires the structural
 * panel name to differ between the two files.
 */
using System.Reflection;
using System.Text.Json;
using TaldaTix.Language;
using Xunit;

namespace TaldaTix.Tests
{
    public class LanguageTests
    {
        // As Application.OnStartup loads it: the add-in assembly's manifest resource, deserialised with default options.
        private static LanguageModel Load(string path)
        {
            // GetManifestResourceStream gives null for a name that is not embedded, so a wrong
            // path in Env shows up as an exception from the StreamReader constructor, not as a
            // failed assertion.
            using (Stream stream = typeof(LanguageModel).Assembly.GetManifestResourceStream(path))
            using (var reader = new StreamReader(stream))
            {
                return JsonSerializer.Deserialize<LanguageModel>(reader.ReadToEnd());
            }
        }

        [Theory]
        [InlineData(Env.EN_language_path)]
        [InlineData(Env.VI_language_path)]
        public void EveryRibbonNameAndInstructHasAValue(string path)
        {
            var language = Load(path);

            var panels = typeof(RibbonPanelModel).GetProperties();
            // The count of 9 ties the test to the panel properties as declared, so adding or
            // removing a panel fails here until the number is updated.
            Assert.Equal(9, panels.Length);
            foreach (var panel in panels)
            {
                var model = panel.GetValue(language.RibbonPanel);
                Assert.NotNull(model);
                foreach (var text in panel.PropertyType.GetProperties())
                {
                    // The cast assumes every property of each panel model is a string. The message
                    // names the file, the panel and the text, for example "ExportPanel.Name", so a
                    // blank entry can be found at once.
                    Assert.False(string.IsNullOrWhiteSpace((string)text.GetValue(model)), $"{path}: {panel.Name}.{text.Name}");
                }
            }
            Assert.False(string.IsNullOrWhiteSpace(language.Update.ButtonName));
            Assert.False(string.IsNullOrWhiteSpace(language.Update.ButtonInstruct));
        }

        [Fact]
        public void PanelNamesDifferBetweenTheLanguages()
        {
            var en = Load(Env.EN_language_path);
            var vi = Load(Env.VI_language_path);

            Assert.Equal("Export", en.RibbonPanel.ExportPanel.Name);
            Assert.NotEqual(en.RibbonPanel.StructuralPanel.Name, vi.RibbonPanel.StructuralPanel.Name);
        }
    }
}
