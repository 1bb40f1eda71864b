/*
 * Tests the rebar shape, rebar image, image deletion and explode tools against a small project of
 * L-shaped bars. Each test opens a project through NewProject, which leaves a transaction running,
 * and builds bars with NewRebar. The shape and image tests call the command methods directly, and
 * reach the private grouping overloads through reflection. The delete and explode tests commit the
 * transaction first, then drive Execute with a selection set up as Run does, and check the
 * elements and parameters the command leaves behind.
 */
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.DeleteRebarImage;
using TaldaTix.Tools.ExplodeRebar;
using Xunit;
using RebarImageCommand = TaldaTix.Tools.RebarImage.RebarImage;
using RebarShapeCommand = TaldaTix.Tools.RebarShape.RebarShape;

namespace TaldaTix.Tests
{
    /// <summary>
    /// The rebar shape and image tools on a stand-in project holding rebars: the shape's segment lengths and
    /// their rounding (the drawing itself follows the window in Execute), the grouping of rebars for their
    /// images, the deletion of the images and the explosion of a rebar set into single bars.
    /// </summary>
    public class RebarShapeImageTests
    {
        public RebarShapeImageTests()
        {
            // xUnit builds a new instance for every test, so each test runs in English and the
            // expected messages come from one known language.
            TestLanguage.English();
        }

        /// <summary>
        /// Every length handed to the API goes through this, so the test data can be written in
        /// millimetres.
        /// </summary>
        private static double Mm(double mm) => UnitBaseUtils.MmToFt(mm);

        /// <summary>An L-shaped bar in the XZ plane laid out along Y, with its shape's length parameters (mm).</summary>
        private static Rebar NewRebar(Document doc, RebarBarType type, ElementId shapeId, params (string Name, double Mm)[] lengths)
        {
            // The two curves run 2000 mm along X and then 500 mm up Z, and the normal is Y, so the
            // bars of a set are laid out along Y.
            var rebar = Rebar.CreateFromCurves(doc, RebarStyle.Standard, type, null, null, null, XYZ.BasisY,
                new List<Curve> { Line.CreateBound(XYZ.Zero, new XYZ(Mm(2000), 0, 0)), Line.CreateBound(new XYZ(Mm(2000), 0, 0), new XYZ(Mm(2000), 0, Mm(500))) },
                RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
            // The shape is set after creation, and tests that never look at the shape pass
            // InvalidElementId.
            rebar.ShapeId = shapeId;
            foreach (var (name, mm) in lengths)
                rebar.AddParameter(name, StorageType.Double, Mm(mm)).Definition.DataType = SpecTypeId.ReinforcementLength;
            // The image slot starts empty, under the built-in parameter that the image tools read
            // and set.
            rebar.AddParameter("Image", StorageType.ElementId, ElementId.InvalidElementId, BuiltInParameter.REBAR_SHAPE_IMAGE);
            return rebar;
        }

        private static Document NewProject(out Transaction t)
        {
            var doc = new Document();
            // Gives the project an active view, which Execute receives along with the document.
            doc.ActiveView = new View3D(doc);
            t = new Transaction(doc);
            t.Start();
            return doc;
        }

        /// <summary>
        /// Turns the given elements into the current selection and runs the command with an empty
        /// ElementSet; message is reset to null first so the caller sees only what the command
        /// wrote.
        /// </summary>
        private static Result Run(RevitBaseCommand command, Document doc, out string message, params Element[] selected)
        {
            var uiDoc = new UIDocument(doc);
            uiDoc.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = uiDoc };
            message = null;
            return command.Execute(new ExternalCommandData(app), ref message, new ElementSet());
        }

        [Fact]
        public void RebarShapeTakesTheShapeLengthsAndRoundsThemAsTheProjectDoes()
        {
            var doc = NewProject(out var t);
            var rebar = NewRebar(doc, new RebarBarType(doc), ElementId.InvalidElementId, ("A", 2003), ("B", 497), ("C", 0));
            var command = new RebarShapeCommand();

            // the shape's length parameters that are set
            var lengths = command.ParameterDimension(rebar);
            // C is zero and is left out, and the remaining parameters keep their order.
            Assert.Equal(new[] { "A", "B" }, lengths.Select(a => a.parameter.Definition.Name));
            // A single bar has one value per parameter, still in feet.
            Assert.Equal(Mm(2003), lengths[0].listValue.Single(), 9);

            // With a step of 5, Nearest takes 2002 to 2000 and 2003 to 2005, and Up takes 2001 to
            // 2005. With a step of 10, 497 goes to 500 with Nearest and 490 with Down. A step of 0
            // returns the value unrounded.
            Assert.Equal("2000", command.LamTron(Mm(2002), RoundingMethod.Nearest, 5));
            Assert.Equal("2005", command.LamTron(Mm(2003), RoundingMethod.Nearest, 5));
            Assert.Equal("2005", command.LamTron(Mm(2001), RoundingMethod.Up, 5));
            Assert.Equal("500", command.LamTron(Mm(497), RoundingMethod.Nearest, 10));
            Assert.Equal("490", command.LamTron(Mm(497), RoundingMethod.Down, 10));
            Assert.Equal("497", command.LamTron(Mm(497), RoundingMethod.Nearest, 0));

            // exact multiples of the step, in each copy of the rounding
            foreach (var lamTron in new Func<double, RoundingMethod, double, string>[] { command.LamTron, new TaldaTix.Tools.AreaRebarShape.AreaRebarShape().LamTron, (v, m, s) => new RebarImageCommand().LamTron(v, m, s) })
            {
                // A value already on the step must stay put under Up and Down. 1503 with Nearest
                // and a step of 5 must give 1505 in each of the three commands.
                Assert.Equal("250", lamTron(Mm(250), RoundingMethod.Up, 10));
                Assert.Equal("190", lamTron(Mm(190), RoundingMethod.Down, 10));
                Assert.Equal("1505", lamTron(Mm(1503), RoundingMethod.Nearest, 5));
            }
        }

        [Fact]
        public void RebarImageGroupsRebarsByShapeFamilyThenByRoundedLengths()
        {
            var doc = NewProject(out var t);
            var type = new RebarBarType(doc);
            var family = new Family(doc) { Name = "M_T1" };
            var single = new Autodesk.Revit.DB.Structure.RebarShape(doc) { Name = "M_00" };
            var inFamily = new Autodesk.Revit.DB.Structure.RebarShape(doc) { Name = "M_T1 1", ShapeFamilyId = family.Id };
            var a = NewRebar(doc, type, single.Id, ("A", 2003), ("B", 500));
            var b = NewRebar(doc, type, single.Id, ("A", 2001), ("B", 502));
            var c = NewRebar(doc, type, single.Id, ("A", 2400), ("B", 500));
            var d = NewRebar(doc, type, inFamily.Id, ("A", 2003), ("B", 500));
            var command = new RebarImageCommand();
            // Picks one of the private RebarShapeCategory overloads by its parameter types.
            MethodInfo Category(params Type[] types) => typeof(RebarImageCommand).GetMethod("RebarShapeCategory", BindingFlags.Instance | BindingFlags.NonPublic, types);

            // A shape with no family groups under its own name. d's shape belongs to family M_T1,
            // so it groups under the family name. Keys and members come out in the order the bars
            // were given.
            var byShape = (Dictionary<string, List<Rebar>>)Category(typeof(List<Rebar>), typeof(Document)).Invoke(command, new object[] { new List<Rebar> { a, b, c, d }, doc });
            Assert.Equal(new[] { "M_00", "M_T1" }, byShape.Keys);
            Assert.Equal(new[] { a, b, c }, byShape["M_00"]);

            // With Nearest and a step of 10, a (2003, 500) and b (2001, 502) both round to 2000
            // and 500 and share a group. c's 2400 puts it in a second group.
            var byLength = (List<List<Rebar>>)Category(typeof(List<Rebar>), typeof(RoundingMethod), typeof(double)).Invoke(command, new object[] { byShape["M_00"], RoundingMethod.Nearest, 10d });
            Assert.Equal(2, byLength.Count);
            Assert.Equal(new[] { a, b }, byLength[0]);
            Assert.Equal(new[] { c }, byLength[1]);
        }

        [Fact]
        public void DeleteRebarImageClearsTheSelectedRebarsAndDeletesImagesNoLongerUsed()
        {
            var doc = NewProject(out var t);
            var type = new RebarBarType(doc);
            // b and c share the second image, so deleting it must depend on bars outside the
            // selection.
            var first = ImageType.Create(doc, new ImageTypeOptions("M_002000500.png", false, ImageTypeSource.Import));
            var second = ImageType.Create(doc, new ImageTypeOptions("M_002400500.png", false, ImageTypeSource.Import));
            var a = NewRebar(doc, type, ElementId.InvalidElementId, ("A", 2000));
            var b = NewRebar(doc, type, ElementId.InvalidElementId, ("A", 2400));
            var c = NewRebar(doc, type, ElementId.InvalidElementId, ("A", 2400));
            a.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).Set(first.Id);
            b.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).Set(second.Id);
            c.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).Set(second.Id);
            // The transaction is committed before Execute runs the command.
            t.Commit();

            // With nothing selected, the command fails and sets its message instead of acting.
            Assert.Equal(Result.Failed, Run(new DeleteRebarImage(), doc, out var message));
            Assert.Equal(LanguageModel.Instance.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN, message);

            // Selecting a and b clears both slots. The first image loses its only user and is
            // deleted.
            Assert.Equal(Result.Succeeded, Run(new DeleteRebarImage(), doc, out _, a, b));
            Assert.Equal(ElementId.InvalidElementId, a.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).AsElementId());
            Assert.Equal(ElementId.InvalidElementId, b.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).AsElementId());
            Assert.Null(doc.GetElement(first.Id));
            // the second image still stands on the rebar that was not selected
            Assert.Equal(second.Id, c.get_Parameter(BuiltInParameter.REBAR_SHAPE_IMAGE).AsElementId());
            Assert.Same(second, doc.GetElement(second.Id));
        }

        [Fact]
        public void ExplodeRebarMakesEachBarOfTheSetASingleRebarKeepingItsNumber()
        {
            var doc = NewProject(out var t);
            var type = new RebarBarType(doc);
            var set = NewRebar(doc, type, ElementId.InvalidElementId, ("A", 2000));
            // Four positions over 600 mm give a 200 mm spacing. The final false leaves the fourth
            // bar out of the set, so three bars remain.
            set.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(4, Mm(600), true, true, false);
            // The bar number must carry over to every single bar.
            set.get_Parameter(BuiltInParameter.REBAR_NUMBER).Set("7");
            // The layout rule is added as its own parameter, set to fixed number.
            set.AddParameter("Layout Rule", StorageType.Integer, (int)RebarLayoutRule.FixedNumber, BuiltInParameter.REBAR_ELEM_LAYOUT_RULE_PARAM);
            var single = NewRebar(doc, type, ElementId.InvalidElementId, ("A", 2000));
            t.Commit();

            // A bar with one position is refused with its own message.
            Assert.Equal(Result.Failed, Run(new ExplodeRebar(), doc, out var message, single));
            Assert.Equal(LanguageModel.Instance.RevitCommandErrorCode.KHONG_THE_CHON_THEP_THANH, message);

            // the command ends on its message box, which needs WPF: the bars are made and selected before it
            var uiDoc = new UIDocument(doc);
            uiDoc.Selection.SetElementIds(new List<ElementId> { set.Id });
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = uiDoc };
            string explodeMessage = null;
            Assert.Throws<FileNotFoundException>(() => new ExplodeRebar().Execute(new ExternalCommandData(app), ref explodeMessage, new ElementSet()));
            // The set itself is gone once its bars are made.
            Assert.Null(doc.GetElement(set.Id));
            // The single bar from the refused run is left out, so only bars made from the set are
            // counted.
            var bars = new FilteredElementCollector(doc).OfClass(typeof(Rebar)).Cast<Rebar>().Where(r => r.Id != single.Id).ToList();
            Assert.Equal(3, bars.Count);
            // the last bar, left out of the set, is not selected once it is deleted
            Assert.Equal(bars.Select(r => r.Id), uiDoc.Selection.GetElementIds());
            Assert.All(bars, r => Assert.Equal("7", r.get_Parameter(BuiltInParameter.REBAR_NUMBER).AsString()));
            Assert.All(bars, r => Assert.Equal(1, r.NumberOfBarPositions));
            // a fixed-number set of standard bars stays standard bars
            Assert.All(bars, r => Assert.Equal(RebarStyle.Standard, r.Style));
            // The start Y of each bar's first centerline curve, in whole millimetres, steps by the
            // 200 mm spacing: 0, 200 and 400.
            Assert.Equal(new[] { 0d, 200d, 400d }, bars.Select(r => Math.Round(UnitBaseUtils.FtToMm(r.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0).Y))));
        }
    }
}
