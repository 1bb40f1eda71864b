/*
 * Checks the mockup catalog without loading WPF. It reads MockupCatalog.cs with a regex, looks up
 * the P constants its entries name by reflection, and collects the UserControl views from the
 * assembly's metadata. It also checks that BsToastQueue shows queued toasts one after another at
 * its set spacing.
 */
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using TaldaTix.Controls;
using TaldaTix.Tools.MockupUI;
using Xunit;

namespace TaldaTix.Tests
{
    public class MockupTests
    {
        [Fact]
        public void CatalogListsEveryEntryWithTabGroupNameAndFactory()
        {
            // MockupCatalog.All names FrameworkElement (its factories), so it cannot run without WPF:
            // its Add calls are read from the source, their strings from P and their views from the
            // assembly's metadata, without loading a WPF type.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "TaldaTix.csproj"))) dir = dir.Parent;
            var source = File.ReadAllText(Path.Combine(dir.FullName, "src", "BIM-Studio-Revit-addin", "Tools", "MockupUI", "MockupCatalog.cs"));
            // Matches only Add calls written in exactly this shape. Groups 1–4 are P field names,
            // group 5 is the view class created by the factory, and group 6 is the array's items.
            var entries = Regex.Matches(source, @"Add\(P\.(\w+), P\.(\w+), P\.(\w+), P\.(\w+),\s*\(\) => new (\w+)\(\),\s*new\[\] \{ ([^}]+) \}");

            using var pe = new PEReader(File.OpenRead(typeof(P).Assembly.Location));
            var metadata = pe.GetMetadataReader();
            // Counts types under the Mockups namespaces whose base type is a type reference named
            // UserControl. A view deriving from a type defined in this assembly is a definition,
            // not a reference, and is not counted.
            var views = metadata.TypeDefinitions.Select(metadata.GetTypeDefinition)
                .Where(t => metadata.GetString(t.Namespace).StartsWith("TaldaTix.Tools.MockupUI.Mockups.")
                    && t.BaseType.Kind == HandleKind.TypeReference
                    && metadata.GetString(metadata.GetTypeReference((TypeReferenceHandle)t.BaseType).Name) == "UserControl")
                .Select(t => metadata.GetString(t.Name)).ToHashSet();

            // Both totals are fixed at 43, so adding an entry means changing both numbers.
            Assert.Equal(43, entries.Count);
            Assert.Equal(43, views.Count);
            foreach (Match entry in entries)
            {
                // tab, group, name and description
                for (var i = 1; i <= 4; i++)
                    Assert.False(string.IsNullOrEmpty(Text(entry.Groups[i].Value)), entry.Value);
                Assert.Contains(entry.Groups[5].Value, views);
                // Each array item is expected in the form P.Name, and [2..] drops the "P." before
                // the lookup.
                Assert.All(entry.Groups[6].Value.Split(','), note => Assert.False(string.IsNullOrEmpty(Text(note.Trim()[2..]))));
            }
        }

        [Fact]
        public async Task ToastQueueShowsFeedbackToastsOneAfterAnother()
        {
            // FeedbackMockup's queue, with a host listening and a short spacing
            var queue = new BsToastQueue(TimeSpan.FromMilliseconds(50));
            var shown = new List<BsToast>();
            queue.Shown += shown.Add;

            queue.Enqueue("Renumber sheets failed", BsTone.Danger, "Why?", () => { });
            queue.Enqueue("Checked again — all good.");

            Assert.Single(shown);
            Assert.Equal("Why?", shown[0].ActionText);
            await Task.Delay(500);
            Assert.Equal(new[] { BsTone.Danger, BsTone.Info }, shown.Select(t => t.Tone));
            Assert.Equal(2, queue.Messages.Count);
        }

        /// <summary>
        /// Reads the constant value of the named field of P; a name with no field gives null, which
        /// the assertions treat as empty.
        /// </summary>
        private static string Text(string name) => typeof(P).GetField(name)?.GetRawConstantValue() as string;
    }
}
