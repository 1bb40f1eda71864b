/*
 * Runs the add-in's Support and Export commands and handlers on a Document built in the test,
 * entering each one at the point where it acts on the model rather than through its window.
 * NewProject gives a document with a floor plan as its active view. NewElement adds an element of
 * a category with a Comments parameter. Run puts elements into the selection, calls the command's
 * Execute and returns its Result and message. The constructor switches to English so error
 * messages compare equal to LanguageModel's strings.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ClosedXML.Excel;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Properties;
using TaldaTix.Tools.AutoJoin;
using TaldaTix.Tools.ClearColor;
using TaldaTix.Tools.CopyParameter;
using TaldaTix.Tools.ExportToExcel;
using TaldaTix.Tools.HighlightWarning;
using TaldaTix.Tools.LocationByGrid;
using TaldaTix.Tools.QuickSelect;
using TaldaTix.Tools.UnhideElements;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>The Support and Export panels and the language button, entered where each hands on past its window.</summary>
    public class SupportToolsTests
    {
        public SupportToolsTests()
        {
            TestLanguage.English();
        }

        private static Document NewProject()
        {
            Document doc = new Document();
            doc.ActiveView = new View(doc, ViewType.FloorPlan);
            return doc;
        }

        private static Element NewElement(Document doc, BuiltInCategory category, Location location = null)
        {
            // Only a FamilyInstance takes a Location, so plain elements are used when no location
            // is given.
            Element element = location == null ? new Element(doc) : new FamilyInstance(doc) { Location = location };
            element.Category = doc.GetCategory(category);
            // Comments is bound to ALL_MODEL_INSTANCE_COMMENTS, so commands can find it either by
            // built-in parameter or by name.
            element.AddParameter("Comments", StorageType.String, null, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
            return element;
        }

        private static UIApplication App(Document doc) => new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };

        private static (Result, string) Run(RevitBaseCommand command, Document doc, params Element[] selected)
        {
            UIApplication app = App(doc);
            // The selection is set before Execute because commands such as LocationByGrid work on
            // it.
            app.ActiveUIDocument.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            string message = null;
            Result result = command.Execute(new ExternalCommandData(app), ref message, new ElementSet());
            return (result, message);
        }

        [Fact]
        public void CommandsWithNothingToWorkOnStopWithTheirError()
        {
            var errors = LanguageModel.Instance.RevitCommandErrorCode;
            // An empty project gives these commands nothing to act on, so each fails with
            // DONT_HAVE_ANY_ELEMENTS. LocationByGrid fails earlier, on the empty selection.
            Assert.Equal((Result.Failed, errors.DONT_HAVE_ANY_ELEMENTS), Run(new AutoJoin(), NewProject()));
            Assert.Equal((Result.Failed, errors.DONT_HAVE_ANY_ELEMENTS), Run(new UnhideElements(), NewProject()));
            Assert.Equal((Result.Failed, errors.DONT_HAVE_ANY_ELEMENTS), Run(new ExportToExcel(), NewProject()));
            Assert.Equal((Result.Failed, errors.SELECT_ELEMENTS_BEFORE_RUN), Run(new LocationByGrid(), NewProject()));
            // The flag flips on each run (see the highlight test). With false set, the run takes
            // the highlighting path.
            Settings.Default.HighlightWarning = false;
            Assert.Equal((Result.Failed, errors.DONT_HAVE_ANY_ELEMENTS), Run(new HighlightWarning(), NewProject()));
        }

        [Fact]
        public void AutoJoinOffersStructuralAndArchitecturalWallsAsSeparateCategories()
        {
            Document doc = NewProject();
            Element structural = NewElement(doc, BuiltInCategory.OST_Walls);
            // A WALL_STRUCTURAL_SIGNIFICANT value of 1 groups a wall as structural, and 0 groups
            // it as architectural, giving two wall categories besides columns.
            structural.AddParameter("Structural", StorageType.Integer, 1, BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
            Element partition = NewElement(doc, BuiltInCategory.OST_Walls);
            partition.AddParameter("Structural", StorageType.Integer, 0, BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
            Element column = NewElement(doc, BuiltInCategory.OST_StructuralColumns);

            var command = new AutoJoin();
            var categories = command.GetListCategory(new List<Element> { structural, partition, column });

            // The display names are compared in Vietnamese even with English set. Ordinal ordering
            // keeps the comparison independent of culture.
            Assert.Equal(new[] { "Kiến Trúc Tường", "Kết cấu Cột kết cấu", "Kết cấu Tường" }, categories.Select(c => c.DisplayName).Order(StringComparer.Ordinal));
            var walls = new List<Element> { structural, partition };
            // Each wall category returns only the walls whose structural flag matches it.
            Assert.Equal(new[] { partition }, command.GetElementFollowCategory(categories.Single(c => c.DisplayName == "Kiến Trúc Tường"), walls));
            Assert.Equal(new[] { structural }, command.GetElementFollowCategory(categories.Single(c => c.DisplayName == "Kết cấu Tường"), walls));
        }

        [Fact]
        public void QuickSelectSelectsIsolatesAndShowsAgainWhatItHid()
        {
            Document doc = NewProject();
            Element wall = NewElement(doc, BuiltInCategory.OST_Walls), door = NewElement(doc, BuiltInCategory.OST_Doors);
            UIApplication app = App(doc);
            var handler = new QuickSelectHandler();
            var hiddenByTool = new List<ElementId>();

            // Isolate selects the wall and hides the other elements in the view, recording what it
            // hid in hiddenByTool.
            handler.SetElementsToSelect(new List<ElementId> { wall.Id }, ElementActionMode.Isolate, doc.ActiveView, hiddenByTool);
            handler.Execute(app);
            Assert.Equal(new[] { wall.Id }, app.ActiveUIDocument.Selection.GetElementIds());
            Assert.True(door.IsHidden(doc.ActiveView));
            Assert.False(wall.IsHidden(doc.ActiveView));

            // Passing the same hiddenByTool list lets Select show again what Isolate hid before
            // selecting the door. IsModifiable being false shows the handler closed its
            // transaction.
            handler.SetElementsToSelect(new List<ElementId> { door.Id }, ElementActionMode.Select, doc.ActiveView, hiddenByTool);
            handler.Execute(app);
            Assert.False(door.IsHidden(doc.ActiveView));
            Assert.Equal(new[] { door.Id }, app.ActiveUIDocument.Selection.GetElementIds());
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void UnhideElementsShowsEveryHiddenElementOfTheActiveView()
        {
            Document doc = NewProject();
            Element a = NewElement(doc, BuiltInCategory.OST_Walls), b = NewElement(doc, BuiltInCategory.OST_Floors);
            // Hiding elements needs an open transaction.
            using (Transaction t = new Transaction(doc, "hide"))
            {
                t.Start();
                doc.ActiveView.HideElements(new List<ElementId> { a.Id, b.Id });
                t.Commit();
            }

            Assert.Equal(Result.Succeeded, Run(new UnhideElements(), doc).Item1);
            Assert.False(a.IsHidden(doc.ActiveView) || b.IsHidden(doc.ActiveView));
        }

        [Fact]
        public void HighlightWarningColoursTheWarningElementsAndTheNextRunClearsThem()
        {
            Document doc = NewProject();
            Element a = NewElement(doc, BuiltInCategory.OST_Walls), b = NewElement(doc, BuiltInCategory.OST_Walls), c = NewElement(doc, BuiltInCategory.OST_Walls);
            // a and b share a warning. c gets its own blue override, to check that the tool leaves
            // unrelated colours alone.
            doc.AddWarning(a.Id, b.Id);
            using (Transaction t = new Transaction(doc, "own colour"))
            {
                t.Start();
                ElementColorBaseUtils.OverideColor(doc, c, 0, new Color(0, 0, 255));
                t.Commit();
            }
            Settings.Default.HighlightWarning = false;
            try
            {
                Assert.Equal(Result.Succeeded, Run(new HighlightWarning(), doc).Item1);
                // With the flag false, the run colours both warning elements (a's red is 255),
                // leaves c's blue (red 0) and sets the flag to true.
                Assert.Equal(255, doc.ActiveView.GetElementOverrides(a.Id).SurfaceForegroundPatternColor.Red);
                Assert.NotNull(doc.ActiveView.GetElementOverrides(b.Id).SurfaceForegroundPatternColor);
                Assert.Equal(0, doc.ActiveView.GetElementOverrides(c.Id).SurfaceForegroundPatternColor.Red);
                Assert.True(Settings.Default.HighlightWarning);

                // The second run clears the warning colours, leaves c still blue and flips the
                // flag back.
                Assert.Equal(Result.Succeeded, Run(new HighlightWarning(), doc).Item1);
                Assert.Null(doc.ActiveView.GetElementOverrides(a.Id).SurfaceForegroundPatternColor);
                Assert.Equal(255, doc.ActiveView.GetElementOverrides(c.Id).SurfaceForegroundPatternColor.Blue);
                Assert.False(Settings.Default.HighlightWarning);
            }
            finally
            {
                // The flag is persisted state, so it is reset whatever the outcome.
                Settings.Default.HighlightWarning = false;
            }
        }

        [Fact]
        public void LocationByGridWritesTheNearestGridIntersectionLettersFirst()
        {
            Document doc = NewProject();
            // Grids A (x=0) and B (x=20) run along y, while grids 1 (y=0) and 2 (y=20) run along
            // x.
            new Grid(doc, Line.CreateBound(new XYZ(0, -5, 0), new XYZ(0, 25, 0)), "A");
            new Grid(doc, Line.CreateBound(new XYZ(20, -5, 0), new XYZ(20, 25, 0)), "B");
            new Grid(doc, Line.CreateBound(new XYZ(-5, 0, 0), new XYZ(25, 0, 0)), "1");
            new Grid(doc, Line.CreateBound(new XYZ(-5, 20, 0), new XYZ(25, 20, 0)), "2");
            // The column at (18,3) is 2 from B versus 18 from A, and 3 from 1 versus 17 from 2, so
            // it is marked "B-1".
            Element column = NewElement(doc, BuiltInCategory.OST_StructuralColumns, new LocationPoint(new XYZ(18, 3, 10)));
            // Every point of the beam has x in 0..6 and y in 14..20, so it is nearer A than B and
            // nearer 2 than 1, giving "A-2", letter first.
            Element beam = NewElement(doc, BuiltInCategory.OST_StructuralFraming, new LocationCurve(Line.CreateBound(new XYZ(0, 14, 3), new XYZ(6, 20, 3))));

            Assert.Equal(Result.Succeeded, Run(new LocationByGrid(), doc, column, beam).Item1);
            Assert.Equal("B-1", column.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
            Assert.Equal("A-2", beam.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
        }

        [Fact]
        public void CopyParameterWritesTheSourceValueIntoTheTargetOfEachElement()
        {
            Document doc = NewProject();
            Element a = NewElement(doc, BuiltInCategory.OST_Walls), b = NewElement(doc, BuiltInCategory.OST_Walls);
            a.AddParameter("Mark", StorageType.String, "W1");
            b.AddParameter("Mark", StorageType.String, "W2");
            // b's Comments is read-only, so it is skipped and counted. The copy counts come to one
            // copied and one read-only.
            b.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).IsReadOnly = true;
            var handler = new CopyParameterHandler();

            handler.SetData(new List<ElementId> { a.Id, b.Id }, "Mark", "Comments", null);
            handler.Execute(App(doc));

            Assert.Equal("W1", a.LookupParameter("Comments").AsString());
            Assert.Null(b.LookupParameter("Comments").AsString());
            Assert.Equal((1, 1), (handler.CopiedCount, handler.ReadOnlyCount));
        }

        [Fact]
        public void ClearColorRemovesElementAndCategoryColours()
        {
            Document doc = NewProject();
            Element a = NewElement(doc, BuiltInCategory.OST_Walls);
            using (Transaction t = new Transaction(doc, "colour"))
            {
                t.Start();
                // Sets both an element override and a category override, so the test shows
                // ClearColor removes both kinds.
                ElementColorBaseUtils.OverideColor(doc, new List<Element> { a }, 0, 10, 20, 30);
                ElementColorBaseUtils.OverideCategoryColor(doc, a.Category.Id, 0, 10, 20, 30);
                t.Commit();
            }

            Assert.Equal(Result.Succeeded, Run(new ClearColor(), doc).Item1);
            Assert.Null(doc.ActiveView.GetElementOverrides(a.Id).SurfaceForegroundPatternColor);
            Assert.Null(doc.ActiveView.GetCategoryOverrides(a.Category.Id).SurfaceForegroundPatternColor);
        }

        [Fact]
        public void ChangeLanguageSwitchesTheSettingBetweenTheTwoLanguagesStartUpKnows()
        {
            string before = Settings.Default.language;
            try
            {
                string message = null;
                // Starting from English, the first run switches to "vi" and the second switches
                // back.
                Settings.Default.language = Env.EN;
                // The confirmation box needs WPF, which does not run here; the setting is saved before it shows.
                Record.Exception(() => new TaldaTix.Tools.ChangeLanguage.ChangeLanguage().Execute(null, ref message, null));
                Assert.Equal("vi", Settings.Default.language);
                Record.Exception(() => new TaldaTix.Tools.ChangeLanguage.ChangeLanguage().Execute(null, ref message, null));
                Assert.Equal(Env.EN, Settings.Default.language);
            }
            finally
            {
                Settings.Default.language = before;
            }
        }

        [Fact]
        public void ExportedWorkbooksHoldEachScheduleWithItsHeaderAndCells()
        {
            Document doc = NewProject();
            // The first row of each schedule is its header.
            var doors = new ViewSchedule(doc, "Door Schedule", new[] { new[] { "Mark", "Width" }, new[] { "D1", "900" }, new[] { "D2", "800" } });
            var rooms = new ViewSchedule(doc, "Rooms: Level 1", new[] { new[] { "Name", "Area" }, new[] { "Hall", "25 m²" } });
            string folder = Directory.CreateTempSubdirectory("taldatix-export").FullName;

            // With true, all schedules go into one workbook, one sheet each. The ':' in "Rooms:
            // Level 1" becomes '_' because Excel sheet names cannot contain ':'.
            var merged = ScheduleExcelExporter.Export(new List<ViewSchedule> { doors, rooms }, folder, true, "Project1");
            using (var workbook = new XLWorkbook(Assert.Single(merged)))
            {
                Assert.Equal(new[] { "Door Schedule", "Rooms_ Level 1" }, workbook.Worksheets.Select(w => w.Name));
                IXLWorksheet sheet = workbook.Worksheet(1);
                Assert.Equal("Mark", sheet.Cell(1, 1).GetString());
                Assert.True(sheet.Cell(1, 1).Style.Font.Bold);
                // Row 3 is the second data row, D2, whose width is 800. The header row is bold.
                Assert.Equal("800", sheet.Cell(3, 2).GetString());
                Assert.Equal("25 m²", workbook.Worksheet(2).Cell(2, 2).GetString());
            }

            // With false, each schedule gets its own file, named after its cleaned sheet name.
            var separate = ScheduleExcelExporter.Export(new List<ViewSchedule> { doors, rooms }, folder, false, "Project1");
            Assert.Equal(new[] { "Door Schedule.xlsx", "Rooms_ Level 1.xlsx" }, separate.Select(Path.GetFileName));
            Directory.Delete(folder, true);
        }
    }
}
