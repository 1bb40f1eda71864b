using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.ColumnRebar;
using TaldaTix.Tools.ColumnRebar.Model;
using TaldaTix.Tools.FramingRebar;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.ViewModel;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// Column and framing rebar entered where the window hands on: the commands' Post with the values the
    /// window would set, on a stand-in project holding the columns and beams; and the licence gates.
    /// </summary>
    public class ColumnFramingRebarTests
    {
        /// <summary>
        /// Tolerance in feet for comparing points; positions are in feet, since Mm converts
        /// millimetres to feet.
        /// </summary>
        private const double Tolerance = 1e-6;

        /// <summary>
        /// xUnit builds a new instance for each test, so the English strings are loaded before
        /// every one.
        /// </summary>
        public ColumnFramingRebarTests()
        {
            TestLanguage.English();
        }

        private static double Mm(double mm) => UnitBaseUtils.MmToFt(mm);

        private static Document NewProject()
        {
            var doc = new Document();
            // Each project gets a 3D view as its active view.
            doc.ActiveView = new View3D(doc);
            return doc;
        }

        /// <summary>A concrete member: a prism of the profile along the direction, every face covered by the cover type.</summary>
        private static FamilyInstance NewMember(Document doc, BuiltInCategory category, Location location, double coverMm, params (IList<Curve> Profile, XYZ Direction, double Length)[] solids)
        {
            // One cover type per member, 25 mm in every helper here, assigned below to the top,
            // bottom and other cover parameters by its ElementId.
            var cover = new RebarCoverType(doc) { CoverDistance = Mm(coverMm) };
            var member = new FamilyInstance(doc) { Category = doc.GetCategory(category), Location = location };
            foreach (var solid in solids)
                member.GeometryObjects.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(solid.Profile) }, solid.Direction, solid.Length));
            foreach (var face in new[] { BuiltInParameter.CLEAR_COVER_TOP, BuiltInParameter.CLEAR_COVER_BOTTOM, BuiltInParameter.CLEAR_COVER_OTHER })
                member.AddParameter(face.ToString(), StorageType.ElementId, cover.Id, face);
            return member;
        }

        private static IList<Curve> Rectangle(XYZ origin, XYZ u, double uMm, XYZ v, double vMm)
        {
            // Corners origin, origin + u, origin + u + v and origin + v, with lengths in mm:
            // origin (-200, -300) mm with 400 along X and 600 along Y gives a section centred on
            // the axis.
            XYZ[] p = { origin, origin + u * Mm(uMm), origin + u * Mm(uMm) + v * Mm(vMm), origin + v * Mm(vMm) };
            // Side i runs from corner i to corner i + 1, the fourth wrapping back to the first.
            return Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList();
        }

        /// <summary>
        /// A column on the origin, rising 3000 mm along Z by default, with 25 mm cover.
        /// </summary>
        private static FamilyInstance NewColumn(Document doc, IList<Curve> profile, double heightMm = 3000)
            => NewMember(doc, BuiltInCategory.OST_StructuralColumns, new LocationPoint(XYZ.Zero), 25, (profile, XYZ.BasisZ, Mm(heightMm)));

        /// <summary>The command as it stands after PreExecute: its document, run log and (for columns) empty type caches.</summary>
        private static T Command<T>(Document doc) where T : RevitBaseCommand, new()
        {
            var command = new T();
            // Sets a private instance field declared on the given type; GetField on a derived type
            // does not find a base's private fields, so each field is looked up on the type
            // declaring it.
            void Set(Type type, string name, object value) => type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, value);
            Set(typeof(RevitBaseCommand), "doc", doc);
            // When T derives directly from RevitBaseCommand, its own fields are set; when T
            // derives from a command one step below, the log and caches are set on that parent.
            var own = typeof(T).BaseType == typeof(RevitBaseCommand) ? typeof(T) : typeof(T).BaseType;
            Set(own, "rebarLog", RebarLog.Start(typeof(T).Name, doc));
            // Only ColumnRebar gets the bar and hook type caches, and empty lists mean nothing is
            // cached yet.
            if (own == typeof(ColumnRebar))
            {
                Set(own, "rebarBarTypes", new List<RebarBarType>());
                Set(own, "rebarHookTypes", new List<RebarHookType>());
            }
            return command;
        }

        /// <summary>The bars the post adds to the project.</summary>
        private static List<Rebar> Place(Document doc, Action post)
        {
            // Ids present before the Post, so bars placed by an earlier Post in the same test are
            // left out.
            var before = new FilteredElementCollector(doc).OfClass(typeof(Rebar)).ToElementIds();
            // Post changes the document, so it runs inside a transaction that is committed before
            // collecting.
            using var t = new Transaction(doc, "rebar");
            t.Start();
            post();
            t.Commit();
            return new FilteredElementCollector(doc).OfClass(typeof(Rebar)).Cast<Rebar>().Where(b => !before.Contains(b.Id)).ToList();
        }

        /// <summary>
        /// The bar type's diameter in mm, rounded to 6 places so conversion noise does not split
        /// equal diameters when grouping.
        /// </summary>
        private static double DiameterMm(Rebar rebar) => Math.Round(UnitBaseUtils.FtToMm(((RebarBarType)rebar.Document.GetElement(rebar.GetTypeId())).BarModelDiameter), 6);

        /// <summary>
        /// The start of the first centreline curve of every bar position that exists in the set, in
        /// project coordinates.
        /// </summary>
        private static List<XYZ> Starts(Rebar rebar) => Enumerable.Range(0, rebar.NumberOfBarPositions).Where(rebar.DoesBarExistAtPosition)
            .Select(i => rebar.GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, i)[0].GetEndPoint(0)).ToList();

        [Fact]
        public void RectangularColumnGetsThePerimeterBarsStirrupZonesAndTieOfTheLayout()
        {
            var doc = NewProject();
            var column = NewColumn(doc, Rectangle(new XYZ(-Mm(200), -Mm(300), 0), XYZ.BasisX, 400, XYZ.BasisY, 600));
            var viewModel = new ColumnRebarViewModel();
            var main = viewModel.MainRebarViewModel;
            (main.MainDiameterSelectedIndex, main.UxNumberOfRebarSelectedIndex, main.UxDiameterSelectedIndex, main.UyNumberOfRebarSelectedIndex, main.UyDiameterSelectedIndex) = (10, 2, 8, 1, 7);
            var stirrup = viewModel.StirrupRebarViewModel;
            (stirrup.StirrupTypeSelectedIndex, stirrup.DiameterType1SelectedIndex, stirrup.DiameterType2SelectedIndex, stirrup.Type1Spacing, stirrup.Type2Spacing) = (1, 3, 2, 100, 200);
            stirrup.ListSupportStirrup.Add(new SupportStirrupModel { Bars = new List<string> { "0,1", "2,1" }, Spacing = 150, DiameterSelectedIndex = 2 });
            var command = Command<ColumnRebar>(doc);

            var bars = Place(doc, () => command.Post(column, viewModel));

            var mainBars = bars.Where(b => b.Style == RebarStyle.Standard).ToList();
            // The expected count comes from the view model's own layout for a 600 by 400 section,
            // so every bar the layout lists must be placed.
            Assert.Equal(viewModel.SectionLayout().Bars(600, 400, 0, 22, 16, 18).Count, mainBars.Sum(b => b.Quantity));
            // Grouped by diameter: 2 bars of 16 mm, 4 of 18 mm and 4 of 22 mm.
            Assert.Equal(new[] { (16.0, 2), (18.0, 4), (22.0, 4) }, mainBars.GroupBy(DiameterMm).Select(g => (g.Key, g.Sum(b => b.Quantity))).OrderBy(g => g.Key));
            // corner bars: cover 25 + stirrup 8 + half the largest main bar 11 in from each face
            var corners = mainBars.Where(b => DiameterMm(b) == 22).SelectMany(Starts).ToList();
            foreach (var (x, y) in new[] { (1, 1), (1, -1), (-1, 1), (-1, -1) })
                Assert.Contains(corners, p => p.IsAlmostEqualTo(new XYZ(x * Mm(200 - 44), y * Mm(300 - 44), 0), Tolerance));

            var ties = bars.Where(b => b.Style == RebarStyle.StirrupTie).ToList();
            // The zone stirrups are the ties whose first bar is four lines, a closed rectangle,
            // ordered from the bottom up.
            var zones = ties.Where(b => b.GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).Count == 4).OrderBy(b => Starts(b)[0].Z).ToList();
            // Two 8 mm end zones of 750 mm around a 6 mm middle zone of 1500 mm fill the 3000 mm
            // height, each zone with 9 bars.
            Assert.Equal(new[] { (8.0, 9, 750.0), (6.0, 9, 1500.0), (8.0, 9, 750.0) }, zones.Select(b => (DiameterMm(b), b.Quantity, Math.Round(UnitBaseUtils.FtToMm(b.ArrayLength), 6))));
            // The outermost stirrup leg lies at 200 - 25 - 4 = 171 mm, half of the 8 mm bar inside
            // the cover.
            Assert.Equal(Mm(200 - 25 - 4), zones[0].GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).Max(c => c.GetEndPoint(0).X), 9);
            // The one remaining tie, outside the zones, is 6 mm with 21 bars.
            var tie = Assert.Single(ties, b => !zones.Contains(b));
            Assert.Equal((6.0, 21), (DiameterMm(tie), tie.Quantity));
            // the project had none of these bar types: each one made gets a name of its own
            var typeNames = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Select(e => e.Name).ToList();
            // The distinct names equal the full list only when no name repeats.
            Assert.Equal(typeNames.Distinct(), typeNames);
        }

        [Fact]
        public void RoundColumnGetsItsRingOfBarsAndCircularStirrups()
        {
            var doc = NewProject();
            // A full circle of radius 250 mm, made from two half arcs.
            var profile = new List<Curve> { Arc.Create(XYZ.Zero, Mm(250), 0, Math.PI, XYZ.BasisX, XYZ.BasisY), Arc.Create(XYZ.Zero, Mm(250), Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY) };
            var column = NewColumn(doc, profile);
            var viewModel = new ColumnRebarViewModel();
            (viewModel.MainRebarViewModel.RoundBarCount, viewModel.MainRebarViewModel.RoundDiameterSelectedIndex) = (8, 9);
            var stirrup = viewModel.StirrupRebarViewModel;
            (stirrup.StirrupTypeSelectedIndex, stirrup.DiameterType1SelectedIndex, stirrup.DiameterType2SelectedIndex, stirrup.Type1Spacing) = (0, 3, 3, 150);
            var command = Command<ColumnRebar>(doc);

            var bars = Place(doc, () => command.Post(column, viewModel));

            var mainBars = bars.Where(b => b.Style == RebarStyle.Standard).ToList();
            Assert.Equal(8, mainBars.Count);
            Assert.All(mainBars, b => Assert.Equal(20.0, DiameterMm(b)));
            // cover 25 + stirrup 8 + half a bar 10 in from the face
            Assert.All(mainBars.SelectMany(Starts), p => Assert.Equal(Mm(250 - 43), new XYZ(p.X, p.Y, 0).GetLength(), 9));
            var stirrups = Assert.Single(bars, b => b.Style == RebarStyle.StirrupTie);
            // One stirrup set of 8 mm with 21 bars over the column's height.
            Assert.Equal((8.0, 21), (DiameterMm(stirrups), stirrups.Quantity));
            // Each arc of the stirrup has radius 250 - 25 - 4 = 221 mm.
            Assert.All(stirrups.GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0), c => Assert.Equal(Mm(250 - 25 - 4), ((Arc)c).Radius, 9));
        }

        private static FramingRebarViewModel FramingViewModel()
        {
            // The window's view model is built without its window command (which names the window).
            var viewModel = (FramingRebarViewModel)RuntimeHelpers.GetUninitializedObject(typeof(FramingRebarViewModel));
            viewModel.Diameters = new List<RebarDiameterModel> { new("Ø6", 6), new("Ø8", 8), new("Ø10", 10), new("Ø16", 16), new("Ø20", 20) };
            viewModel.StirrupRebarViewModel = new StirrupRebarViewModel(viewModel.Diameters);
            viewModel.MainRebarViewModel = new TaldaTix.Tools.FramingRebar.ViewModel.MainRebarViewModel(viewModel.Diameters);
            viewModel.AddRebarViewModel = new AddRebarViewModel(viewModel.Diameters);
            viewModel.SupportRebarViewModel = new SupportRebarViewModel(viewModel.Diameters);
            viewModel.FlangeRebarViewModel = new FlangeRebarViewModel(viewModel.Diameters);
            viewModel.VisibilityViewSettingsModel = new VisibilityViewSettingsModel();
            return viewModel;
        }

        /// <summary>A 300×500 beam along X at the 3 m level, cast in two pours with a 300 mm gap: two spans.</summary>
        private static FamilyInstance NewBeam(Document doc)
        {
            // The section lies in the YZ plane at x = 0: y from -150 to 150 mm, z from 2500 to
            // 3000 mm, with its top at the 3 m axis.
            var section = Rectangle(new XYZ(0, -Mm(150), Mm(2500)), XYZ.BasisY, 300, XYZ.BasisZ, 500);
            // The second pour starts at x = 3300 mm, leaving a 300 mm gap after the first pour's
            // 3000 mm.
            var second = section.Select(c => c.CreateTransformed(Transform.CreateTranslation(XYZ.BasisX * Mm(3300)))).ToList();
            var axis = new LocationCurve(Line.CreateBound(new XYZ(0, 0, Mm(3000)), new XYZ(Mm(6000), 0, Mm(3000))));
            // The first pour is 3000 mm long and the second 2700 mm, ending at 6000 mm like the
            // axis.
            return NewMember(doc, BuiltInCategory.OST_StructuralFraming, axis, 25, (section, XYZ.BasisX, Mm(3000)), (second, XYZ.BasisX, Mm(2700)));
        }

        [Fact]
        public void BeamGetsStirrupZonesAndTopAndBottomLayersInEachSpan()
        {
            var doc = NewProject();
            var beam = NewBeam(doc);
            var viewModel = FramingViewModel();
            var stirrup = viewModel.StirrupRebarViewModel;
            (stirrup.StirrupTypeSelectedIndex, stirrup.DiameterType1SelectedIndex, stirrup.DiameterType2SelectedIndex, stirrup.Type1Spacing, stirrup.Type2Spacing) = (1, 1, 0, 100, 200);
            var main = viewModel.MainRebarViewModel;
            (main.TopRebarNumbersLayer1SelectedIndex, main.DiameterTopRebarLayer1SelectedIndex) = (1, 3);
            (main.NumberOfLayersBottomRebarSelectedIndex, main.BottomRebarNumbersLayer1SelectedIndex, main.DiameterBottomRebarLayer1SelectedIndex, main.BottomRebarNumbersLayer2SelectedIndex, main.DiameterBottomRebarLayer2SelectedIndex) = (1, 2, 4, 0, 4);
            var command = Command<FramingRebar2>(doc);

            var bars = Place(doc, () => command.Post(beam, viewModel));

            // Each pour is checked as its own span, given by its start and length in mm.
            foreach (var (from, length) in new[] { (0.0, 3000.0), (3300.0, 2700.0) })
            {
                // A bar belongs to a span when its first start X lies within it, with 1 mm slack
                // either side.
                bool InSpan(Rebar b) => UnitBaseUtils.FtToMm(Starts(b)[0].X) is double x && x > from - 1 && x < from + length + 1;
                var zones = bars.Where(b => b.Style == RebarStyle.StirrupTie && InSpan(b)).OrderBy(b => Starts(b)[0].X).ToList();
                // Quarter-length end zones of 8 mm and a half-length middle zone of 6 mm: 750,
                // 1500 and 750 for the 3000 span; 675, 1350 and 675 for the 2700 span.
                Assert.Equal(new[] { (8.0, length / 4), (6.0, length / 2), (8.0, length / 4) }, zones.Select(b => (DiameterMm(b), Math.Round(UnitBaseUtils.FtToMm(b.ArrayLength), 3))));
                // End zone count: ceil(750 / 100) + 1 = 9, and ceil(675 / 100) + 1 = 8.
                Assert.Equal((int)Math.Ceiling(length / 4 / 100) + 1, zones[0].Quantity);
                // Middle zone count: ceil(1500 / 200) - 1 = 7, and ceil(1350 / 200) - 1 = 6.
                Assert.Equal((int)Math.Ceiling(length / 2 / 200) - 1, zones[1].Quantity);
                // stirrup: 150 - cover 25 - half of 8 either side of the axis
                Assert.Equal(Mm(121), zones[0].GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).Max(c => c.GetEndPoint(0).Y), 9);

                // Rows are keyed by start height above mid-depth 2750 mm, rounded to 3 places,
                // each with its bar count, diameter and the first bar's length.
                var rows = bars.Where(b => b.Style == RebarStyle.Standard && InSpan(b))
                    .GroupBy(b => Math.Round(UnitBaseUtils.FtToMm(Starts(b)[0].Z) - 2750, 3))
                    .ToDictionary(g => g.Key, g => (Count: g.Sum(b => b.Quantity), Diameter: DiameterMm(g.First()), Length: Math.Round(UnitBaseUtils.FtToMm(g.First().GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].Length), 3)));
                // rows from mid height: 250 - cover 25 - stirrup 8 - half a bar, the second bottom layer a bar and 25 mm higher
                Assert.Equal((3, 16.0, length), rows[209]);
                // First bottom layer: -(250 - 25 - 8 - 10) = -207, four 20 mm bars.
                Assert.Equal((4, 20.0, length), rows[-207]);
                // Second bottom layer, 20 + 25 mm higher: -207 + 45 = -162, two 20 mm bars.
                Assert.Equal((2, 20.0, length), rows[-162]);
                // No other rows, so there are no extra bars in the span.
                Assert.Equal(3, rows.Count);
            }
        }

        [Fact]
        public void CommonCommandsLeavePolygonColumnsAndFlangedBeamsToTheAdvancedOnes()
        {
            var doc = NewProject();
            // A pentagon: a 600 mm square with one corner cut from (600, 300) to (300, 600).
            var polygon = NewColumn(doc, new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(Mm(600), 0, 0)), Line.CreateBound(new XYZ(Mm(600), 0, 0), new XYZ(Mm(600), Mm(300), 0)),
                Line.CreateBound(new XYZ(Mm(600), Mm(300), 0), new XYZ(Mm(300), Mm(600), 0)), Line.CreateBound(new XYZ(Mm(300), Mm(600), 0), new XYZ(0, Mm(600), 0)),
                Line.CreateBound(new XYZ(0, Mm(600), 0), new XYZ(0, 0, 0))
            });
            var rectangle = NewColumn(doc, Rectangle(XYZ.Zero, XYZ.BasisX, 400, XYZ.BasisY, 400));
            var viewModel = new ColumnRebarViewModel();

            // The common command places nothing on the polygon and the advanced one nothing on the
            // rectangle; only the advanced one places bars on the polygon.
            Assert.Empty(Place(doc, () => Command<ColumnRebar>(doc).Post(polygon, viewModel)));
            Assert.Empty(Place(doc, () => Command<AdvancedColumnRebar>(doc).Post(rectangle, viewModel)));
            Assert.NotEmpty(Place(doc, () => Command<AdvancedColumnRebar>(doc).Post(polygon, viewModel)));

            // asking about the polygon column is the mixed-selection question, which needs its window
            var common = Command<ColumnRebar>(doc);
            // A mixed selection of a rectangular and a polygon column, set in the field where the
            // command keeps its selection.
            typeof(ColumnRebar).GetField("selectedElements", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(common, new List<Element> { rectangle, polygon });
            var check = typeof(ColumnRebar).GetMethod("CheckLicense", BindingFlags.Instance | BindingFlags.NonPublic);
            // Invoke wraps whatever CheckLicense throws in a TargetInvocationException; the inner
            // exception is expected to be a FileNotFoundException.
            Assert.IsType<FileNotFoundException>(Assert.Throws<TargetInvocationException>(() => check.Invoke(common, null)).InnerException);
            typeof(ColumnRebar).GetField("selectedElements", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(common, new List<Element> { rectangle });
            // With the rectangle alone, CheckLicense returns null.
            Assert.Null(check.Invoke(common, null));

            // The section is a 300 mm web from z 2500 to 2900, topped by a 100 mm slab reaching
            // from y = -150 to y = 600, which leaves a 450 mm outstand on +Y.
            var flanged = NewMember(doc, BuiltInCategory.OST_StructuralFraming, new LocationCurve(Line.CreateBound(new XYZ(0, 0, Mm(3000)), new XYZ(Mm(4000), 0, Mm(3000)))), 25,
                (new List<Curve>
                {
                    Line.CreateBound(new XYZ(0, -Mm(150), Mm(2500)), new XYZ(0, Mm(150), Mm(2500))), Line.CreateBound(new XYZ(0, Mm(150), Mm(2500)), new XYZ(0, Mm(150), Mm(2900))),
                    Line.CreateBound(new XYZ(0, Mm(150), Mm(2900)), new XYZ(0, Mm(600), Mm(2900))), Line.CreateBound(new XYZ(0, Mm(600), Mm(2900)), new XYZ(0, Mm(600), Mm(3000))),
                    Line.CreateBound(new XYZ(0, Mm(600), Mm(3000)), new XYZ(0, -Mm(150), Mm(3000))), Line.CreateBound(new XYZ(0, -Mm(150), Mm(3000)), new XYZ(0, -Mm(150), Mm(2500)))
                }, XYZ.BasisX, Mm(4000)));
            var framing = FramingViewModel();
            (framing.FlangeRebarViewModel.IsFlangeBars, framing.FlangeRebarViewModel.IsFlangeTies) = (true, false);
            Assert.Empty(Place(doc, () => Command<FramingRebar2>(doc).Post(flanged, framing)));
            var advanced = Place(doc, () => Command<AdvancedFramingRebar>(doc).Post(flanged, framing));
            // Bars starting beyond y = 150 mm lie in the outstand, and their count must match
            // BarsPerOutstand.
            Assert.Equal(framing.FlangeRebarViewModel.BarsPerOutstand, advanced.Count(b => Starts(b)[0].Y > Mm(150)));
            var plainBeam = NewBeam(doc);
            // A beam without a flange gets nothing from the advanced command.
            Assert.Empty(Place(doc, () => Command<AdvancedFramingRebar>(doc).Post(plainBeam, framing)));
        }

        [Fact]
        public void AdvancedCommandsAreRefusedWithoutALicenceBeforeAnySelection()
        {
            // Licence calls go to loopback port 9, the discard port, so no licence is obtained.
            UrlPathVariable.mainUrl = "http://127.0.0.1:9/";
            foreach (RevitBaseCommand command in new RevitBaseCommand[] { new AdvancedColumnRebar(), new AdvancedFramingRebar() })
            {
                var doc = NewProject();
                // A fresh project and application for each command, so one run cannot affect the
                // next.
                var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
                string message = null;
                Assert.Equal(Result.Failed, command.Execute(new ExternalCommandData(app), ref message, new ElementSet()));
                Assert.Equal(LanguageModel.Instance.ToolForm.LicenseForm.StillLocked, message);
                // The command is refused before any selection, so no bar is added.
                Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Rebar)));
            }
        }
    }
}
