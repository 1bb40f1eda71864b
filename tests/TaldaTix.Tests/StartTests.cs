using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// The start's joins as far as this machine lets them run: OnStartup itself builds WPF images, so the
    /// manifest and the ribbon's command classes are checked against the built assembly as Revit loads them.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Climbs from the test output folder to the first folder that holds src/TaldaTix.csproj.
        /// </summary>
        private static string Source(params string[] path)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "TaldaTix.csproj"))) dir = dir.Parent;
            return Path.Combine(new[] { dir.FullName, "src" }.Concat(path).ToArray());
        }

        private static readonly Assembly AddIn = typeof(Application).Assembly;

        // The window types cannot load here; the commands do.
        private static IEnumerable<Type> Types()
        {
            // The exception's Types array has null entries for types that failed to load; the rest
            // are kept.
            try { return AddIn.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        [Fact]
        public void ManifestNamesAnApplicationRevitCanCreate()
        {
            var addIn = XDocument.Load(Source("TaldaTix.addin")).Root.Element("AddIn");
            Assert.Equal("Application", (string)addIn.Attribute("Type"));
            Assert.Equal(AddIn.GetName().Name + ".dll", (string)addIn.Element("Assembly"));
            // The manifest's FullClassName must resolve to a type in this assembly, which Revit
            // creates through a public parameterless constructor.
            var type = AddIn.GetType((string)addIn.Element("FullClassName"), true);
            Assert.True(typeof(IExternalApplication).IsAssignableFrom(type));
            Assert.NotNull(type.GetConstructor(Type.EmptyTypes));
        }

        [Fact]
        public void EveryRibbonButtonRunsACommandRevitCanCreate()
        {
            // The command classes as OnStartup hands them to RibbonUtils: typeof(X).FullName.
            var names = Regex.Matches(File.ReadAllText(Source("TaldaTix.cs")), @"typeof\(([\w.]+)\)\.FullName")
                .Select(m => m.Groups[1].Value.Split('.').Last()).Distinct().ToList();
            // The lower bound fails the test if the pattern stops matching; otherwise the loop
            // below would pass without checking anything.
            Assert.True(names.Count >= 40);
            foreach (var name in names)
            {
                // Only the last part of each name is kept, so it must match exactly one command
                // class for the check to be unambiguous.
                var commands = Types().Where(t => t.Name == name && typeof(IExternalCommand).IsAssignableFrom(t)).ToList();
                Assert.True(commands.Count == 1, name);
                var command = commands[0];
                Assert.False(command.IsAbstract, name);
                Assert.NotNull(command.GetConstructor(Type.EmptyTypes));
                // Revit will not run an external command that has no Transaction attribute.
                Assert.True(command.GetCustomAttribute<TransactionAttribute>() != null, $"{name} lacks [Transaction]");
            }
        }
    }
}
