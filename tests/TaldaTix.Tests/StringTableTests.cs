/*
 * Checks two lookups against the built add-in. The first is that the key returned by k.zv.nms
 * reads and writes the same stored setting as the refreshtoken property. The second is that the
 * image resources embedded in the assembly match, one for one, the static properties of the
 * generated Resources class.
 */
using System.Reflection;
using System.Resources.Extensions;
using Settings = TaldaTix.Properties.Settings;
using Xunit;

namespace TaldaTix.Tests
{
    public class StringTableTests
    {
        [Fact]
        public void SettingsKeyFromStringTableReadsAndWritesItsSetting()
        {
            var settings = Settings.Default;
            var key = k.zv.nms();
            // The original value is restored and saved in finally, so the user's stored refresh
            // token survives the test.
            var before = settings.refreshtoken;
            try
            {
                settings[key] = "a.b.c";
                settings.Save();
                // Reload discards this in-memory change, so the check below proves the indexer
                // write reached the saved store under refreshtoken.
                settings.refreshtoken = "changed";
                settings.Reload();

                Assert.Equal("refreshtoken", key);
                Assert.Equal("a.b.c", settings.refreshtoken);
                Assert.Equal("en", settings[k.zv.nmo()]);
            }
            finally
            {
                settings.refreshtoken = before;
                settings.Save();
            }
        }

        [Fact]
        public void ImagesAreEmbeddedUnderTheBaseNameTheirResourceManagerAsks()
        {
            var manager = TaldaTix.Properties.Resources.ResourceManager;
            // Collects one name per resource property, leaving out the two infrastructure members
            // ResourceManager and Culture.
            var names = typeof(TaldaTix.Properties.Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Select(a => a.Name).Where(a => a != "ResourceManager" && a != "Culture").ToList();

            // The stream is null if the embedded name differs from BaseName + ".resources", which
            // is the name the ResourceManager looks up.
            using var stream = typeof(TaldaTix.Properties.Resources).Assembly.GetManifestResourceStream(manager.BaseName + ".resources");
            Assert.NotNull(stream);
            // This reader enumerates the resource keys.
            using var reader = new DeserializingResourceReader(stream);
            var keys = new List<string>();
            var entries = reader.GetEnumerator();
            while (entries.MoveNext())
                keys.Add((string)entries.Key);

            Assert.Contains(k.zv.nkz(), keys);
            // The embedded keys and the property names must be the same set, here 73 entries.
            Assert.Equal(names.OrderBy(a => a), keys.OrderBy(a => a));
            Assert.Equal(73, names.Count);
        }
    }
}
