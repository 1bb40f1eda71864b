using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Language;
using TaldaTix.Models.Licensing;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.FloorRebar;
using TaldaTix.Tools.FoundationRebar;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Tools.OpeningRebar;
using TaldaTix.Tools.OpeningRebar.Model;
using TaldaTix.Tools.RebarTestModel;
using TaldaTix.Tools.WallRebar;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// Foundation, floor, wall and opening rebar entered where the window hands on: the commands' Post and the
    /// opening builder with the values the window would set, on a stand-in project holding the hosts; the pile
    /// hand-over question and the pile licence; the rebar test model's foundation slabs.
    /// </summary>
    public class FoundationMeshOpeningRebarTests
    {
        /// <summary>
        /// Compares directions and Z values in feet, the model's own unit; millimetre checks go
        /// through ToMm instead.
        /// </summary>
        private const double Tolerance = 1e-6;

        public FoundationMeshOpeningRebarTests()
        {
            TestLanguage.English();
        }

        private static double Mm(double mm) => UnitBaseUtils.MmToFt(mm);

        /// <summary>
        /// Rounded to 6 decimals so whole-millimetre expectations are not missed by foot conversion
        /// noise, e.g. 74.00000000001 reads as 74.
        /// </summary>
        private static double ToMm(double ft) => Math.Round(UnitBaseUtils.FtToMm(ft), 6);

        /// <summary>
        /// The mesh commands take the project's first AreaReinforcementType, so every project gets
        /// one here, along with an active 3D view.
        /// </summary>
        private static Document NewProject()
        {
            var doc = new Document();
            doc.ActiveView = new View3D(doc);
            new AreaReinforcementType(doc);
            return doc;
        }

        /// <summary>
        /// Corners run origin, +u, +u+v, +v, and the modulo on the last edge closes the loop back
        /// to the origin; sizes are millimetres along unit vectors.
        /// </summary>
        private static CurveLoop Rectangle(XYZ origin, XYZ u, double uMm, XYZ v, double vMm)
        {
            XYZ[] p = { origin, origin + u * Mm(uMm), origin + u * Mm(uMm) + v * Mm(vMm), origin + v * Mm(vMm) };
            return CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList());
        }

        /// <summary>A concrete host: prisms of the profiles along the direction, every face covered by the cover type.</summary>
        private static T Concrete<T>(T host, double coverMm, params (List<CurveLoop> Profile, XYZ Direction, double LengthMm)[] solids) where T : Element
        {
            var cover = new RebarCoverType(host.Document) { CoverDistance = Mm(coverMm) };
            foreach (var solid in solids)
                host.GeometryObjects.Add(GeometryCreationUtilities.CreateExtrusionGeometry(solid.Profile, solid.Direction, Mm(solid.LengthMm)));
            // All five cover parameters point at the one cover type, so top, bottom and sides
            // share a cover until a test resets one, as slab2 does.
            foreach (var face in new[] { BuiltInParameter.CLEAR_COVER_TOP, BuiltInParameter.CLEAR_COVER_BOTTOM, BuiltInParameter.CLEAR_COVER_OTHER, BuiltInParameter.CLEAR_COVER_EXTERIOR, BuiltInParameter.CLEAR_COVER_INTERIOR })
                host.AddParameter(face.ToString(), StorageType.ElementId, cover.Id, face);
            return host;
        }

        private static FamilyInstance Foundation(Document doc, params (List<CurveLoop> Profile, XYZ Direction, double LengthMm)[] solids)
            => Concrete(new FamilyInstance(doc) { Category = doc.GetCategory(BuiltInCategory.OST_StructuralFoundation) }, 50, solids);

        /// <summary>A straight basic wall from the origin along X, its elevation extruded across its width.</summary>
        private static Wall NewWall(Document doc, double lengthMm, double heightMm, double widthMm, params CurveLoop[] holes)
        {
            var type = new WallType(doc) { Kind = WallKind.Basic };
            var wall = new Wall(doc) { TypeId = type.Id, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(Mm(lengthMm), 0, 0))), Width = Mm(widthMm) };
            // Offset by half the width in -Y and extruded the full width in +Y, so the wall spans
            // -w/2 to +w/2 about its location line; a 200 mm wall has its faces at Y = ±100.
            var elevation = new List<CurveLoop> { Rectangle(new XYZ(0, -Mm(widthMm / 2), 0), XYZ.BasisX, lengthMm, XYZ.BasisZ, heightMm) };
            // Holes get the same offset so they lie in the elevation's plane.
            elevation.AddRange(holes.Select(h => CurveLoop.CreateViaTransform(h, Transform.CreateTranslation(new XYZ(0, -Mm(widthMm / 2), 0)))));
            return Concrete(wall, 25, (elevation, XYZ.BasisY, widthMm));
        }

        /// <summary>
        /// GetField with NonPublic sees only private fields declared on the given type, not on its
        /// bases, so the declaring type is passed in; a renamed field shows up as a
        /// NullReferenceException at run time.
        /// </summary>
        private static void Set(object target, Type type, string name, object value)
            => type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>The command as it stands after PreExecute: its document, transaction and selection.</summary>
        private static T Command<T>(Document doc, params Element[] selected) where T : RevitBaseCommand, new()
        {
            var command = new T();
            Set(command, typeof(RevitBaseCommand), "doc", doc);
            Set(command, typeof(RevitBaseCommand), "t", new Transaction(doc));
            // selectedElements is declared on the command's direct base class.
            var own = typeof(T).BaseType;
            Set(command, own, "selectedElements", selected.ToList());
            // Only the mesh commands' base carries an area reinforcement type field to set.
            if (own == typeof(MeshRebarCommandBase))
                Set(command, own, "areaReinforcementTypeId", new FilteredElementCollector(doc).OfClass(typeof(AreaReinforcementType)).FirstElementId());
            return command;
        }

        private static List<T> All<T>(Document doc) where T : Element => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();

        private static double DiameterMm(Rebar rebar) => ToMm(((RebarBarType)rebar.Document.GetElement(rebar.GetTypeId())).BarModelDiameter);

        /// <summary>
        /// First bar of the set with hooks and bend radii suppressed, so each curve is one straight
        /// leg.
        /// </summary>
        private static IList<Curve> Curves(Rebar rebar) => rebar.GetTransformedCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);

        [Fact]
        public void PadAndStripFootingsGetTheirBottomBarsAtTheSettingsSpacingInsideTheCover()
        {
            var doc = NewProject();
            // pad 2000 x 1500 x 600 mm
            var pad = Foundation(doc, (new List<CurveLoop> { Rectangle(XYZ.Zero, XYZ.BasisX, 2000, XYZ.BasisY, 1500) }, XYZ.BasisZ, 600));
            // strip 4000 x 800 x 400 mm under a wall along X
            var wall = new Wall(doc) { Location = new LocationCurve(Line.CreateBound(new XYZ(0, Mm(400), Mm(400)), new XYZ(Mm(4000), Mm(400), Mm(400)))) };
            // The strip's wall runs at Y 400, the middle of its 800 mm width, on its top face at Z
            // 400.
            var strip = Concrete(new WallFoundation(doc) { WallId = wall.Id }, 50, (new List<CurveLoop> { Rectangle(XYZ.Zero, XYZ.BasisX, 4000, XYZ.BasisY, 800) }, XYZ.BasisZ, 400));
            var settings = new FoundationRebarSettings();
            // Only the short bars are set; the long bars keep the settings' 150 mm, which the
            // count of 11 below depends on.
            settings.Footing.BottomShort.SpacingMm = 100;

            var report = Command<CommonFoundationRebar>(doc, pad, strip).Post(settings);

            Assert.StartsWith(string.Format(LanguageModel.Instance.ToolForm.FoundationRebarForm.ResultMessage, 2, 2), report);
            var padBars = All<Rebar>(doc).Where(b => b.GetHostId() == pad.Id).ToList();
            Assert.Equal(2, padBars.Count);
            // long bars (along X), kept inside the cover and the short bars' legs: across 1500 - 2 x (50 + 16 + 8) at 150 mm, ceil(1352 / 150) + 1 = 11, legs up 300 mm
            var longBars = padBars.Single(b => Math.Abs(Curves(b)[1].ComputeDerivatives(0.5, true).BasisX.Normalize().X) > 0.99);
            Assert.Equal((16.0, 11), (DiameterMm(longBars), longBars.Quantity));
            // X and the bar level are cover 50 + half of 16 = 58; Y is 50 + a short bar 16 + 8 =
            // 74; the 300 mm leg rises from 58 to 358.
            var s0 = Curves(longBars)[0].GetEndPoint(0); Assert.Equal((58.0, 74.0, 358.0), (ToMm(s0.X), ToMm(s0.Y), ToMm(s0.Z)));
            Assert.Equal(1352, ToMm(longBars.ArrayLength), 6);
            // short bars over the long ones: across 2000 - 2 x (50 + 16 + 8) at 100 mm, ceil(1852 / 100) + 1 = 20
            var shortBars = padBars.Single(b => b != longBars);
            Assert.Equal((16.0, 20), (DiameterMm(shortBars), shortBars.Quantity));
            // The short bars lie one bar above the long ones: 50 + 16 + 8 = 74 against the long
            // bars' 58.
            Assert.Equal(50 + 16 + 8, ToMm(Curves(shortBars)[1].GetEndPoint(0).Z), 6);

            var stripBars = All<Rebar>(doc).Where(b => b.GetHostId() == strip.Id).ToList();
            // transverse bars along the 4000 mm axis at 200: ceil(3888 / 200) + 1 = 21; longitudinal within the legs, across 800 - 2 x (50 + 12 + 6): ceil(664 / 200) + 1 = 5
            Assert.Equal(new[] { (12.0, 5), (12.0, 21) }, stripBars.Select(b => (DiameterMm(b), b.Quantity)).OrderBy(b => b.Quantity));
        }

        [Fact]
        public void SlabAndWallGetTheirMeshOnTheFaceTheyAreReinforcedFrom()
        {
            var doc = NewProject();
            // the floor as a model makes it: a 200 mm floor type on a level at 200 mm
            var outline = new List<CurveLoop> { Rectangle(XYZ.Zero, XYZ.BasisX, 6000, XYZ.BasisY, 4000) };
            var type = new FloorType(doc);
            Floor slab;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                type.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, Mm(200), ElementId.InvalidElementId));
                // A level at 200 and a 200 mm type put the top face at Z 200, where the floor mesh
                // boundary is expected; the solid is extruded from Z 0 to match.
                slab = Concrete(Floor.Create(doc, outline, type.Id, new Level(doc) { Elevation = Mm(200) }.Id), 25, (outline, XYZ.BasisZ, 200));
                t.Commit();
            }
            var wall = NewWall(doc, 5000, 3000, 200);
            var settings = new MeshRebarSettings { MajorDirection = MeshMajorDirection.ProjectY, EdgeBarsActive = true };

            Command<FloorRebar>(doc, slab).Post(settings);
            Command<WallRebar>(doc, wall).Post(settings);

            var floorMesh = Assert.Single(All<AreaReinforcement>(doc), a => a.HostId == slab.Id);
            Assert.All(floorMesh.Boundary, c => Assert.Equal(200, ToMm(c.GetEndPoint(0).Z), 6));
            // Either sign of Y counts as the ProjectY direction.
            Assert.True(floorMesh.MajorDirection.Normalize().IsAlmostEqualTo(XYZ.BasisY, Tolerance) || floorMesh.MajorDirection.Normalize().IsAlmostEqualTo(-XYZ.BasisY, Tolerance));
            // U bars along the four edges, across the 200 mm less both covers and the bend: 200 - 2 x 25 - 10
            var edgeBars = All<Rebar>(doc).Where(b => b.GetHostId() == slab.Id).ToList();
            Assert.Equal(4, edgeBars.Count);
            Assert.All(edgeBars, b => Assert.Equal(140, ToMm(Curves(b)[1].Length), 6));
            // the wall's mesh is on its exterior face (its orientation +Y), bars vertical
            var wallMesh = Assert.Single(All<AreaReinforcement>(doc), a => a.HostId == wall.Id);
            Assert.All(wallMesh.Boundary, c => Assert.Equal(100, ToMm(c.GetEndPoint(0).Y), 6));
            Assert.True(Math.Abs(wallMesh.MajorDirection.Normalize().Z) > 1 - Tolerance);

            // a slab whose bottom cover (40) is not its top cover (25): the U bars keep each, the bend 10 inside
            Floor slab2;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                slab2 = Concrete(Floor.Create(doc, outline, type.Id, new Level(doc) { Elevation = Mm(200) }.Id), 25, (outline, XYZ.BasisZ, 200));
                slab2.get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM).Set(new RebarCoverType(doc) { CoverDistance = Mm(40) }.Id);
                t.Commit();
            }
            Command<FloorRebar>(doc, slab2).Post(settings);
            var edgeBars2 = All<Rebar>(doc).Where(b => b.GetHostId() == slab2.Id).ToList();
            Assert.Equal(4, edgeBars2.Count);
            // Each U bar's middle leg keeps 5 mm of the bend at both ends: from 40 + 5 = 45 at the
            // bottom to 200 - 25 - 5 = 170 at the top.
            Assert.All(edgeBars2, b => Assert.Equal((45.0, 170.0), (ToMm(Curves(b)[1].GetEndPoint(1).Z), ToMm(Curves(b)[1].GetEndPoint(0).Z))));
        }

        [Fact]
        public void RebarTestModelMakesItsFoundationSlabsOfAFoundationSlabType()
        {
            var doc = NewProject();
            var command = new GenerateRebarTestModel();
            Set(command, typeof(RevitBaseCommand), "doc", doc);
            Set(command, typeof(GenerateRebarTestModel), "levelNonPhysic", new Level(doc));
            // the command's ordinary floor type, as Execute sets it, and the project's foundation slab type
            Set(command, typeof(GenerateRebarTestModel), "floorType", new FloorType(doc));
            // Nothing references this type; the assert passes only if CreateFoundationSlab looks
            // up the project's foundation slab type instead of using the floorType field.
            new FloorType(doc) { IsFoundationSlab = true };

            using var t = new Transaction(doc, "model");
            t.Start();
            // Private method reached by reflection inside an open transaction, since it creates
            // the floor.
            var slab = (Floor)typeof(GenerateRebarTestModel).GetMethod("CreateFoundationSlab", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(command, new object[] { XYZ.Zero });
            Assert.True(slab.FloorType.IsFoundationSlab);
        }

        [Fact]
        public void WallOpeningGetsMainBarsAlongItsSidesAndDiagonalsAtItsCorners()
        {
            var doc = NewProject();
            var hole = Rectangle(new XYZ(Mm(1500), 0, Mm(1000)), XYZ.BasisX, 1000, XYZ.BasisZ, 1000);
            var wall = NewWall(doc, 4000, 3000, 250, hole);
            // U bars are switched off so only the 16 mm main and 12 mm diagonal bars are counted.
            var settings = new OpeningRebarSettings { UBarsActive = false };
            var builder = new MeshRebarBuilder(doc, settings.BuilderSettings(), ElementId.InvalidElementId);

            List<string> messages;
            using (var t = new Transaction(doc, "opening"))
            {
                t.Start();
                messages = OpeningRebarGeometry.CreateRebar(builder, settings, wall, null);
                t.Commit();
            }

            // The wall carries no mesh, so the one message is NoMeshFound, and the opening bars
            // are still placed.
            Assert.Equal(new[] { LanguageModel.Instance.ToolForm.OpeningRebarForm.NoMeshFound }, messages);
            var bars = All<Rebar>(doc);
            // 4 sides x 2 faces, each a set of 2 bars of 1000 + 2 x 600 mm
            var main = bars.Where(b => DiameterMm(b) == 16).ToList();
            Assert.Equal(8, main.Count);
            // Each main bar runs the 1000 mm opening plus 600 mm past each side: 1000 + 2 x 600 =
            // 2200.
            Assert.All(main, b => Assert.Equal((2, 2200.0), (b.Quantity, ToMm(Curves(b)[0].Length))));
            // the sill bars: 25 cover + 8 under the opening, then 100 further
            var sill = main.Where(b => Curves(b)[0].GetEndPoint(0).Z < Mm(1000) && Math.Abs(Curves(b)[0].GetEndPoint(0).Z - Curves(b)[0].GetEndPoint(1).Z) < Tolerance).ToList();
            Assert.Equal(2, sill.Count);
            Assert.All(sill, b => Assert.Equal(1000 - 33, ToMm(Curves(b)[0].GetEndPoint(0).Z), 6));
            // 4 corners x 2 faces of 2 diagonal bars
            var diagonals = bars.Where(b => DiameterMm(b) == 12).ToList();
            Assert.Equal(8, diagonals.Count);
            Assert.All(diagonals, b => Assert.Equal(2, b.Quantity));
        }

        [Fact]
        public void PilesOfTheSelectionAreHandedOverToThePileProduct()
        {
            var doc = NewProject();
            var pad = Foundation(doc, (new List<CurveLoop> { Rectangle(XYZ.Zero, XYZ.BasisX, 2000, XYZ.BasisY, 2000) }, XYZ.BasisZ, 600));
            // a pile cap on two piles 400 x 400 x 6000 mm
            var capOnPiles = Foundation(doc,
                (new List<CurveLoop> { Rectangle(new XYZ(0, 0, Mm(6000)), XYZ.BasisX, 2000, XYZ.BasisY, 1000) }, XYZ.BasisZ, 800),
                (new List<CurveLoop> { Rectangle(new XYZ(Mm(200), Mm(300), 0), XYZ.BasisX, 400, XYZ.BasisY, 400) }, XYZ.BasisZ, 6000),
                (new List<CurveLoop> { Rectangle(new XYZ(Mm(1400), Mm(300), 0), XYZ.BasisX, 400, XYZ.BasisY, 400) }, XYZ.BasisZ, 6000));
            var ask = typeof(FoundationRebarCommand).GetMethod("AskMixedSelection", BindingFlags.Instance | BindingFlags.NonPublic);
            var canSelect = typeof(FoundationRebarCommand).GetMethod("CanSelect", BindingFlags.Instance | BindingFlags.NonPublic);

            // the common command takes the piles only by asking: nothing to ask about a pad
            Assert.Null(ask.Invoke(Command<CommonFoundationRebar>(doc, pad), null));
            // Invoke wraps what the method throws in TargetInvocationException; the inner
            // FileNotFoundException shows the question was reached for the cap on piles, while the
            // pad alone returned null.
            var question = Assert.Throws<TargetInvocationException>(() => ask.Invoke(Command<CommonFoundationRebar>(doc, pad, capOnPiles), null));
            Assert.IsType<FileNotFoundException>(question.InnerException);
            // the pile command asks nothing, and selects only what holds piles
            Assert.Null(ask.Invoke(Command<PileRebar>(doc, capOnPiles), null));
            var pile = Command<PileRebar>(doc);
            // CanSelect is false for the pad and true for the cap with piles.
            Assert.Equal(new[] { false, true }, new[] { pad, capOnPiles }.Select(e => (bool)canSelect.Invoke(pile, new object[] { e })));

            // left to the common command, only the cap is reinforced
            var report = Command<CommonFoundationRebar>(doc, capOnPiles).Post(new FoundationRebarSettings());
            Assert.StartsWith(string.Format(LanguageModel.Instance.ToolForm.FoundationRebarForm.ResultMessage, 1, 1), report);
            // Every bar starts at or above Z 6000, the cap's bottom, so none lie in the piles
            // below it.
            Assert.All(All<Rebar>(doc), b => Assert.True(Curves(b).All(c => c.GetEndPoint(0).Z >= Mm(6000) - Tolerance)));
            Assert.NotEmpty(All<Rebar>(doc));
        }

        [Fact]
        public void PileRebarIsRefusedWithoutItsLicenceBeforeAnySelection()
        {
            // The licence check goes to a loopback port where this test starts no server, so it
            // cannot be granted.
            UrlPathVariable.mainUrl = "http://127.0.0.1:9/";
            var doc = NewProject();
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc) };
            string message = null;

            Assert.Equal(Result.Failed, new PileRebar().Execute(new ExternalCommandData(app), ref message, new ElementSet()));
            // Failed with StillLocked and no bars placed shows the licence is checked before any
            // selection.
            Assert.Equal(LanguageModel.Instance.ToolForm.LicenseForm.StillLocked, message);
            Assert.Empty(All<Rebar>(doc));
            // the product refused is the one the common command hands its piles over to
            string Key(RevitBaseCommand command, string name) => (string)command.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(command);
            // The key PileRebar checks is the same key the common command hands its piles over to.
            Assert.Equal(new[] { ProductKeys.PileRebar, ProductKeys.PileRebar }, new[] { Key(new PileRebar(), "ProductKey"), Key(new CommonFoundationRebar(), "HandOverProductKey") });
            // The common command has no licence key of its own.
            Assert.Null(Key(new CommonFoundationRebar(), "ProductKey"));
        }
    }
}
