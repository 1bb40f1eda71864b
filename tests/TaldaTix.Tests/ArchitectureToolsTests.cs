using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Tools.DivideFloor;
using TaldaTix.Tools.FloorPlaster;
using TaldaTix.Tools.Formwork.Commands;
using TaldaTix.Tools.Formwork.Models;
using TaldaTix.Tools.Formwork.ViewModels;
using TaldaTix.Tools.WallPlaster;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace TaldaTix.Tests
{
    public class ArchitectureToolsTests
    {
        /// <summary>
        /// One millimetre in feet, the unit these lengths are held in: 304.8 mm to the foot, so 30
        /// * Mm is about 0.0984 ft.
        /// </summary>
        private const double Mm = 1 / 304.8;

        private static UIApplication Open(Document doc, RevitApplication app = null)
        {
            // Keeps the document's own Application when none is passed; the formwork test passes
            // one carrying its shared parameter file path.
            doc.Application = app ?? doc.Application;
            return new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
        }

        /// <summary>
        /// Joins each point to the next and the last back to the first through the modulo, so four
        /// corners give four lines closing the loop.
        /// </summary>
        private static CurveLoop Loop(params XYZ[] points)
            => CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Length])).ToList());

        /// <summary>
        /// Each curve of the closed loop becomes one boundary segment, in the order the points were
        /// given.
        /// </summary>
        private static List<BoundarySegment> Segments(params XYZ[] points)
            => Loop(points).Select(c => new BoundarySegment(c)).ToList();

        // A box from min to max whose faces look outwards.
        private static Solid Box(XYZ min, XYZ max)
        {
            // Picks each coordinate from min or max by a 0 or 1 flag: P(1, 0, 1) is (max.X, min.Y,
            // max.Z).
            XYZ P(int x, int y, int z) => new XYZ(x == 0 ? min.X : max.X, y == 0 ? min.Y : max.Y, z == 0 ? min.Z : max.Z);
            Face F(XYZ normal, params XYZ[] corners) => new PlanarFace(new List<CurveLoop> { Loop(corners) }, normal);
            // The last argument is the volume, the product of the three extents: the 10 by 1 by 2
            // beam in the formwork test gives 20.
            return new Solid(new[]
            {
                F(XYZ.BasisZ, P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1)),
                F(-XYZ.BasisZ, P(0, 0, 0), P(0, 1, 0), P(1, 1, 0), P(1, 0, 0)),
                F(-XYZ.BasisY, P(0, 0, 0), P(1, 0, 0), P(1, 0, 1), P(0, 0, 1)),
                F(XYZ.BasisY, P(0, 1, 0), P(0, 1, 1), P(1, 1, 1), P(1, 1, 0)),
                F(-XYZ.BasisX, P(0, 0, 0), P(0, 0, 1), P(0, 1, 1), P(0, 1, 0)),
                F(XYZ.BasisX, P(1, 0, 0), P(1, 1, 0), P(1, 1, 1), P(1, 0, 1)),
            }, (max.X - min.X) * (max.Y - min.Y) * (max.Z - min.Z));
        }

        [Fact]
        public void WallPlasterFindsTheTypeTheWindowListsAndMergesTheRoomsSplitBoundary()
        {
            Document doc = new Document();
            // Two types share the family, so the lookup by "family : type" must tell them apart by
            // the type name, not just the family.
            WallType plaster = new WallType(doc) { FamilyName = "Basic Wall", Name = "Plaster 15" };
            new WallType(doc) { FamilyName = "Basic Wall", Name = "Brick 200" };
            Room room = new Room(doc);
            // the south side is two walls meeting at x = 3
            room.Boundary.Add(Segments(new XYZ(0, 0, 0), new XYZ(3, 0, 0), new XYZ(8, 0, 0), new XYZ(8, 6, 0), new XYZ(0, 6, 0)));

            Assert.Same(plaster, WallPlasterGeometry.GetWallType(doc, "Basic Wall : Plaster 15"));
            // Takes the first boundary loop, which has five segments before merging, the south
            // side being 0 to 3 and 3 to 8.
            List<Curve> merged = WallPlasterGeometry.MergeCollinear(room.GetBoundarySegments(new SpatialElementBoundaryOptions())[0].Select(s => s.GetCurve()).ToList());
            // The two collinear south pieces become one, leaving four sides, and the first is the
            // whole south side, 3 + 5 = 8 long.
            Assert.Equal(4, merged.Count);
            Assert.Equal(8, merged[0].Length, 9);
        }

        [Fact]
        public void FloorPlasterPreviewGivesARoomItsOuterLoopThenTheLoopsOfItsOpenings()
        {
            Document doc = new Document();
            Level level = new Level(doc) { Name = "Level 1", Elevation = 3 };
            FloorType type = new FloorType(doc) { Name = "Screed 50" };
            Room room = new Room(doc) { LevelId = level.Id, Number = "101" };
            // Outer loop of 10 by 8 at the level's elevation 3, then a 1 by 1 opening inside it as
            // a second loop.
            room.Boundary.Add(Segments(new XYZ(0, 0, 3), new XYZ(10, 0, 3), new XYZ(10, 8, 3), new XYZ(0, 8, 3)));
            room.Boundary.Add(Segments(new XYZ(4, 4, 3), new XYZ(4, 5, 3), new XYZ(5, 5, 3), new XYZ(5, 4, 3)));
            FloorPlasterHandler handler = new FloorPlasterHandler();
            // The handler is run directly by Execute below, not through the external event, so the
            // preview exists before the asserts.
            FloorPlasterViewModelNew vm = new FloorPlasterViewModelNew { Handler = handler, ExternalEvent = ExternalEvent.Create(handler) };
            handler.Attach(doc, vm);
            bool shown = false;
            // Set when the view model raises PreviewReady, checked after the run.
            vm.PreviewReady += _ => shown = true;

            vm.AddAvailableRoom(new TaldaTix.Tools.FloorPlaster.RoomItemModel { RoomId = room.Id, RoomNumber = "101", RoomName = "Office", IsSelected = true });
            vm.FloorTypes.Add(type.Name);
            // An offset of 30, which the assert reads as millimetres through Mm; index 0 then
            // selects the one type name added, "Screed 50".
            vm.OffsetFromBase = 30;
            vm.SelectedFloorTypeIndex = 0;
            handler.Execute(Open(doc));
            vm.ExternalEvent.Dispose();

            // Only one room is offered, so exactly one candidate is expected.
            FloorPlasterCandidate candidate = Assert.Single(vm.Candidates);
            Assert.True(shown);
            Assert.Equal(level.Id, candidate.LevelId);
            Assert.Equal(2, candidate.Loops.Count);
            // Outer loop first, opening second, each starting at the first point it was drawn
            // from.
            Assert.Equal(new XYZ(0, 0, 3).ToString(), candidate.Loops[0][0].GetEndPoint(0).ToString());
            Assert.Equal(new XYZ(4, 4, 3).ToString(), candidate.Loops[1][0].GetEndPoint(0).ToString());
            Assert.NotEmpty(candidate.Triangles);
            // Every triangle point lies in a 50 mm band whose top is the level raised 30 mm: from
            // about 2.9344 ft to 3.0984 ft, with 1e-9 slack.
            Assert.All(candidate.Triangles, p => Assert.InRange(p.Z, 3 + 30 * Mm - 50 * Mm - 1e-9, 3 + 30 * Mm + 1e-9));
        }

        [Fact]
        public void DivideFloorRefusesWhenNoFloorIsSelected()
        {
            // Loads the English strings before the run; the message is then compared with
            // LanguageModel.Instance.
            TestLanguage.English();
            Document doc = new Document();
            Element wall = new Element(doc) { Category = doc.GetCategory(BuiltInCategory.OST_Walls) };
            UIApplication app = Open(doc);
            // Only a wall is selected, so no floor is in the selection.
            app.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { wall.Id });
            string message = null;

            Result result = new DivideFloor().Execute(new ExternalCommandData(app), ref message, new ElementSet());

            Assert.Equal(Result.Failed, result);
            Assert.Equal(LanguageModel.Instance.RevitCommandErrorCode.SELECT_FLOOR_BEFORE_RUN, message);
        }

        [Fact]
        public void FormworkIsRefusedBeforeItRunsWithoutALicence()
        {
            TestLanguage.English();
            Document doc = new Document();
            // Element count before the run; the same count afterwards means the refused command
            // added nothing.
            int before = new FilteredElementCollector(doc).GetElementCount();
            string message = null;

            Result result = new Formwork().Execute(new ExternalCommandData(Open(doc)), ref message, new ElementSet());

            Assert.Equal(Result.Failed, result);
            Assert.Equal(LanguageModel.Instance.ToolForm.LicenseForm.StillLocked, message);
            Assert.Equal(before, new FilteredElementCollector(doc).GetElementCount());
        }

        [Fact]
        public void FormworkRenamesTheSharedParametersToThePrefixAndWritesTheChosenFacesArea()
        {
            var strings = TestLanguage.English().ToolForm.FormworkForm;
            Document doc = new Document();
            Element beam = new Element(doc) { Category = doc.GetCategory(BuiltInCategory.OST_StructuralFraming) };
            beam.GeometryObjects.Add(Box(new XYZ(0, 0, 0), new XYZ(10, 1, 2)));
            // A unique file in the temp folder per run, deleted after it is read back at the end.
            string file = Path.Combine(Path.GetTempPath(), "Formwork" + Guid.NewGuid().ToString("N") + ".txt");
            RevitParameterBaseUtils.CreateSharedParameterFile(file);
            // Tab-separated lines: a group with an old name and the two formwork parameters under
            // their GUIDs with names prefixed "Old", which CreateSharedParameters is expected to
            // rename.
            File.AppendAllLines(file, new[]
            {
                "GROUP\t1\tOld_Group",
                $"PARAM\t{FormworkSharedParameterGuid.TALDATIX_FORMWORK}\tOld{strings.SharedParamFormworkName}\tAREA\t\t1\t1\t\t0\t0",
                $"PARAM\t{FormworkSharedParameterGuid.TALDATIX_ORIGINAL}\tOld{strings.SharedParamOriginalName}\tAREA\t\t1\t1\t\t0\t0",
            });
            // The application points at that file, the one CreateSharedParameters works on.
            UIApplication app = Open(doc, new RevitApplication { SharedParametersFilename = file });
            FormworkViewModel vm = new FormworkViewModel();
            // Only the bottom face is chosen, so a single face with a downward normal is expected.
            vm.FormworkFaceChecked.FramingTopFaceChecked = false;
            vm.FormworkFaceChecked.FramingBottomFaceChecked = true;
            vm.FormworkFaceChecked.FramingSideFaceChecked = false;
            Formwork formwork = new Formwork();

            Assert.True(formwork.CreateSharedParameters(doc, app, vm.Settings));
            List<Face> faces = formwork.GetAllFacesFromElement(beam, doc, null, null, vm.FormworkFaceChecked);
            // RunCreateFormwork (which names the progress window) for a beam that meets nothing: the shapes built from each face's triangles, their area summed.
            MethodInfo triangulate = typeof(Formwork).GetMethod("TriangulateToOneMeshGeometry", BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(Face) });
            FormworkIntersectResultModel areas = new FormworkIntersectResultModel
            {
                OriginalArea = faces.SelectMany(f => (IList<GeometryObject>)triangulate.Invoke(formwork, new object[] { f })).Sum(g => ((Solid)g).SurfaceArea)
            };
            // With nothing meeting the beam, the formwork area is expected to equal the original
            // area.
            areas.CalculateFormworkArea();
            // Writes happen inside a started transaction, as Revit requires for changes to a
            // document.
            using (Transaction t = new Transaction(doc, "formwork"))
            {
                t.Start();
                formwork.SetSharedParameterValue(beam, areas);
                t.Commit();
            }

            // Read before deleting, so the content can still be checked after cleanup.
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("GROUP\t1\tTaldaTix_Group", text);
            Assert.Contains($"PARAM\t{FormworkSharedParameterGuid.TALDATIX_FORMWORK}\tTaldaTix{strings.SharedParamFormworkName}\t", text);
            // No old name survives anywhere in the file, in the group or the parameters.
            Assert.DoesNotContain("Old", text);
            Assert.Equal(-1, GeometryBaseUtils.NormalOfFace(Assert.Single(faces)).Z, 9);
            // Both parameters hold the bottom face's 10, one looked up by its new prefixed name,
            // the other by GUID.
            Assert.Equal(10, beam.LookupParameter("TaldaTix" + strings.SharedParamFormworkName).AsDouble(), 9);
            Assert.Equal(10, beam.get_Parameter(FormworkSharedParameterGuid.TALDATIX_ORIGINAL).AsDouble(), 9);
        }
    }
}
