// Does Revit's part for the TaldaTix add-in, and no more: reads the manifest, loads the add-in
// assembly, calls OnStartup with the stand-in's UIControlledApplication, prints the ribbon it built,
// runs the command named on the command line against a small model, and calls OnShutdown.
// Usage: dotnet run --project examples/RevitHost [CommandClassName]
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

string folder = AppContext.BaseDirectory;
XElement addIn = XDocument.Load(Path.Combine(folder, "TaldaTix.addin")).Root.Element("AddIn");
Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Element("Assembly")));
var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType((string)addIn.Element("FullClassName"), true));

var controlled = new UIControlledApplication();
Console.WriteLine($"OnStartup: {application.OnStartup(controlled)}");
foreach (string tab in controlled.Tabs)
{
    Console.WriteLine($"Tab {tab}");
    foreach (RibbonPanel panel in controlled.GetRibbonPanels(tab))
    {
        Console.WriteLine($"  Panel {panel.Name} (enabled: {panel.Enabled})");
        foreach (RibbonItem item in panel.GetItems())
        {
            IEnumerable<PushButton> buttons = item is SplitButton split ? split.Buttons : new[] { item as PushButton };
            foreach (PushButton button in buttons.Where(b => b != null))
                Console.WriteLine($"    {button.ItemText} -> {button.ClassName} (enabled: {button.Enabled})");
        }
    }
}
foreach (var pane in controlled.DockablePanes)
    Console.WriteLine($"Pane {pane.Value.Title} ({pane.Key.Guid})");

if (args.Length > 0)
{
    Type commandType = assembly.GetTypes().FirstOrDefault(t => t.Name == args[0] || t.FullName == args[0])
        ?? throw new ArgumentException($"No command class {args[0]} in {assembly.GetName().Name}.");

    // A small model: a level, four walls round a floor, seen in a 3-D view.
    var doc = new Document("RevitHost");
    var level = new Level(doc) { Name = "Level 1" };
    var wallType = new WallType(doc) { Name = "Generic - 200mm" };
    var floorType = new FloorType(doc) { Name = "Generic 300mm" };
    XYZ[] corners = { new XYZ(0, 0, 0), new XYZ(30, 0, 0), new XYZ(30, 20, 0), new XYZ(0, 20, 0) };
    var outline = Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList();
    using (var transaction = new Transaction(doc, "Model"))
    {
        transaction.Start();
        foreach (Curve curve in outline) Wall.Create(doc, curve, wallType.Id, level.Id, 10, 0, false, true);
        Floor.Create(doc, new List<CurveLoop> { CurveLoop.Create(outline) }, floorType.Id, level.Id);
        transaction.Commit();
    }
    doc.ActiveView = new View3D(doc) { Name = "{3D}" };

    var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
    string message = null;
    var command = (IExternalCommand)Activator.CreateInstance(commandType);
    Result result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
    ExternalEvent.RunPending(uiApp);
    Console.WriteLine($"{commandType.Name}: {result}{(string.IsNullOrEmpty(message) ? "" : $" ({message})")}; the model holds {new FilteredElementCollector(doc).GetElementCount()} elements");
}

Console.WriteLine($"OnShutdown: {application.OnShutdown(controlled)}");
