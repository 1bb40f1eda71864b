/*
 * Tests sheet and modelling tools on an in-memory Revit document by calling the methods their
 * windows hand on to. It covers QuickSheet's grid layout, CAD curve extraction by layer through
 * nested transforms, the Overpass queries for the building generator, floors from picked lines and
 * columns from rectangles. It also covers glTF and COLLADA parsing into Z-up meshes. Where the
 * code under test opens a window, the test reads the compiled IL instead. Ready puts a document
 * and a transaction into RevitBaseCommand's private fields so command methods can run outside
 * Revit's command entry point.
 */
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Helper.OSMBuildingUtils;
using TaldaTix.HTTPServices.OSMElement;
using TaldaTix.Models.Map;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.FamilyConvertor.Parsers;
using TaldaTix.Tools.QuickSheet;
using Xunit;
using Document = Autodesk.Revit.DB.Document;

namespace TaldaTix.Tests
{
    /// <summary>Sheet and modelling tools, entered where their windows hand on.</summary>
    public class ModellingToolsTests
    {
        [Fact]
        public void QuickSheet_PlacesViewsAndSchedulesOnANewSheetInAGrid()
        {
            Document doc = new Document();
            // The title block type is made inside a transaction so the handler can find it by the
            // "A1 : Metric" string passed below.
            using (Transaction t = new Transaction(doc)) { t.Start(); new FamilySymbol(doc) { Category = doc.GetCategory(BuiltInCategory.OST_TitleBlocks), FamilyName = "A1", Name = "Metric" }; t.Commit(); }
            List<ViewItemModel> items = new List<ViewItemModel>();
            for (int i = 0; i < 3; i++) items.Add(new ViewItemModel { ViewId = new View(doc, ViewType.FloorPlan) { Name = "Level " + i }.Id, ViewName = "Level " + i });
            items.Add(new ViewItemModel { ViewId = new ViewSchedule(doc) { Name = "Doors" }.Id, ViewName = "Doors" });
            QuickSheetViewModelNew vm = new QuickSheetViewModelNew();
            QuickSheetHandler handler = new QuickSheetHandler();

            // Data is set first and Execute runs afterwards, in the same order the window and
            // Revit's event use.
            handler.SetSheetData(items, "A1 : Metric", "无标题栏", true, doc, vm);
            handler.Execute(new UIApplication(doc.Application));

            ViewSheet sheet = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single();
            List<XYZ> points = sheet.GetDependentElements(null).Select(doc.GetElement)
                .Select(e => e is Viewport v ? v.GetBoxCenter() : (e as ScheduleSheetInstance)?.Point).Where(p => p != null).ToList();
            // Four items in a 2-by-2 grid in placement order: (0.5, 0.5), then 0.2 along x, then
            // the next row 0.2 up. The schedule is the fourth item and lands at (0.7, 0.7) as a
            // ScheduleSheetInstance.
            Assert.Equal(new[] { (0.5, 0.5), (0.7, 0.5), (0.5, 0.7), (0.7, 0.7) }, points.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6))));
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(ScheduleSheetInstance)));
            // The last status message starts with a tick followed by the count of 4 placed items.
            Assert.StartsWith("✓ 4", vm.MessageQueue.Messages.Last());

            // the window's first choice, no title block, gives a sheet without one
            View plan = new View(doc, ViewType.FloorPlan) { Name = "Level 3" };
            handler.SetSheetData(new List<ViewItemModel> { new ViewItemModel { ViewId = plan.Id, ViewName = "Level 3" } }, "无标题栏", "无标题栏", true, doc, vm);
            handler.Execute(new UIApplication(doc.Application));

            // The one sheet that is not the first holds a single viewport and no family instance,
            // so no title block was placed.
            ViewSheet bare = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single(s => s.Id != sheet.Id);
            Assert.Single(bare.GetDependentElements(null).Select(doc.GetElement).OfType<Viewport>());
            Assert.Empty(bare.GetDependentElements(null).Select(doc.GetElement).OfType<FamilyInstance>());
        }

        [Fact]
        public void CadToLine_TakesOnlyTheCurvesOfTheChosenLayers_PlacedByTheImport()
        {
            Document doc = new Document();
            GraphicsStyle walls = new GraphicsStyle(doc) { Name = "A-WALL" }, text = new GraphicsStyle(doc) { Name = "A-TEXT" };
            List<GeometryObject> drawing = new List<GeometryObject>
            {
                Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)),
                PolyLine.Create(new List<XYZ> { XYZ.Zero, new XYZ(0, 5, 0), new XYZ(5, 5, 0) }),
                Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 3))
            };
            // The line and the polyline go on A-WALL, and the vertical line goes on A-TEXT.
            drawing[0].GraphicsStyleId = walls.Id; drawing[1].GraphicsStyleId = walls.Id; drawing[2].GraphicsStyleId = text.Id;
            GeometryInstance import = new GeometryInstance(drawing, Transform.CreateTranslation(new XYZ(100, 0, 0)));
            TaldaTix.Tools.CadToLine.CadToLine command = new TaldaTix.Tools.CadToLine.CadToLine();

            // Layer ids come back in drawing order, possibly repeated, so Distinct is applied
            // before comparing.
            Assert.Equal(new[] { walls.Id, text.Id }, command.getListLayerFromCad(import).Distinct());
            List<Curve> curves = command.getCurveFromGeometryInstance(import, doc, new List<ElementId> { walls.Id });

            // Two wall objects give three curves, because the three-point polyline yields two
            // segments, and the A-TEXT line is left out. The import's shift of 100 along x is
            // applied, so (10, 0, 0) ends at (110, 0, 0) and the polyline's (5, 5, 0) ends at
            // (105, 5, 0).
            Assert.Equal(3, curves.Count);
            Assert.True(curves[0].GetEndPoint(1).IsAlmostEqualTo(new XYZ(110, 0, 0)));
            Assert.True(curves[2].GetEndPoint(1).IsAlmostEqualTo(new XYZ(105, 5, 0)));

            // a block placed 20 along x inside the drawing lands where the drawing puts the block
            Line blockLine = Line.CreateBound(XYZ.Zero, new XYZ(0, 1, 0));
            blockLine.GraphicsStyleId = walls.Id;
            GeometryInstance block = new GeometryInstance(new List<GeometryObject> { blockLine }, Transform.CreateTranslation(new XYZ(20, 0, 0)));
            GeometryInstance importWithBlock = new GeometryInstance(new List<GeometryObject> { block }, Transform.CreateTranslation(new XYZ(100, 0, 0)));
            Curve placed = Assert.Single(command.getCurveFromGeometryInstance(importWithBlock, doc, new List<ElementId> { walls.Id }));
            // The transforms compose: (0, 1, 0) moved 20 by the block and then 100 by the import
            // ends at (120, 1, 0).
            Assert.True(placed.GetEndPoint(1).IsAlmostEqualTo(new XYZ(120, 1, 0)));
        }

        [Fact]
        public void BuildingGenerator_ReadsTheBuildingsOfTheArea_FromOverpass()
        {
            using var server = new TestServer { Answer = r => (200, "{\"elements\":[{\"type\":\"way\",\"id\":1,\"geometry\":[{\"lat\":21.0,\"lon\":105.8},{\"lat\":21.0001,\"lon\":105.8},{\"lat\":21.0001,\"lon\":105.8001}],\"tags\":{\"building\":\"yes\",\"height\":\"12.5\"}}]}") };
            string saved = UrlPathVariable.overpassUrl;
            // overpassUrl is static, so it is saved and restored in finally.
            UrlPathVariable.overpassUrl = server.Url + "/api/";
            try
            {
                MapBoundingBox box = new MapBoundingBox { MinPoint = new MapPoint(105.79, 20.99), MaxPoint = new MapPoint(105.81, 21.01) };
                var data = OSMElementService.GetBuilding(box);
                string query = Uri.UnescapeDataString(Assert.Single(server.Seen).PathAndQuery);

                // The box goes in as min lat, min lon, max lat, max lon: 20.99, 105.79, 21.01,
                // 105.81. UnescapeDataString decodes %XX escapes but leaves +, so the spaces in
                // the query read as + here.
                Assert.Contains("way[\"building\"](+20.99,105.79,21.01,105.81)", query);
                Assert.Contains("out+geom;", query);
                var building = Assert.Single(data.Elements);
                Assert.Equal(3, building.Geometry.Count);
                Assert.Equal(105.8001, building.Geometry[2].Lon);
                Assert.Equal("12.5", building.Tags.Height);

                // the other layers the generator draws from their geometry ask for it too
                server.Answer = r => (200, "{\"elements\":[]}");
                // Each remaining layer call gets an empty element list. Their requests are checked
                // through the parsed data parameter, where the same text reads with a space.
                OSMElementService.GetHighway(box); OSMElementService.GetWater(box); OSMElementService.GetWaterWay(box); OSMElementService.GetLeisure(box);
                Assert.All(server.Seen.Skip(1), r => Assert.Contains("out geom;", r.Query["data"]));
            }
            finally { UrlPathVariable.overpassUrl = saved; }

            // Execute names the window, so the area it asks for is read from its IL: the radius (m) divided by 1000.0 into GetBoundingBox
            using var pe = new PEReader(File.OpenRead(typeof(CoordinateUtils).Assembly.Location));
            MetadataReader md = pe.GetMetadataReader();
            MethodDefinition execute = md.MethodDefinitions.Select(md.GetMethodDefinition)
                .Single(m => md.GetString(m.Name) == "Execute" && md.GetString(md.GetTypeDefinition(m.GetDeclaringType()).Name) == "BuildingGenerator");
            // The pattern is fixed bytes, then BitConverter's eight bytes of 1000.0, then more
            // fixed bytes and GetBoundingBox's metadata token. IndexOf finds it only as one
            // unbroken run in Execute's IL body.
            byte[] call = new byte[] { 0x23 }.Concat(BitConverter.GetBytes(1000.0)).Concat(new byte[] { 0x5B, 0x28 })
                .Concat(BitConverter.GetBytes(typeof(CoordinateUtils).GetMethod("GetBoundingBox").MetadataToken)).ToArray();
            Assert.True(pe.GetMethodBody(execute.RelativeVirtualAddress).GetILBytes().AsSpan().IndexOf(call) >= 0);
        }

        private static Document Ready(RevitBaseCommand command, Document doc)
        {
            TestLanguage.English();
            // Sets RevitBaseCommand's private doc and t fields by reflection, so renaming either
            // field breaks these tests at run time, not at compile time.
            typeof(RevitBaseCommand).GetField("doc", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, doc);
            typeof(RevitBaseCommand).GetField("t", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, new Transaction(doc));
            return doc;
        }

        private static List<Curve> Lines(params XYZ[] points)
            => points.Zip(points.Skip(1), (a, b) => (Curve)Line.CreateBound(a, b)).ToList();

        [Fact]
        public void LineToSlab_MakesAFloorFromAClosedLoop_AndRefusesAnOpenOne()
        {
            // Feet per millimetre, since Revit measures length internally in feet of 304.8 mm.
            const double mm = 1 / 304.8;
            TaldaTix.Tools.LineToSlab.LineToSlab command = new TaldaTix.Tools.LineToSlab.LineToSlab();
            Document doc = Ready(command, new Document());
            FloorType floorType = new FloorType(doc) { Name = "Generic 200mm" };
            Level level = new Level(doc) { Name = "Level 1" };
            // a 10 x 6 loop, drawn in the wrong order, one side split in two and one corner 3 mm apart
            List<Curve> lines = new List<Curve>
            {
                Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 6, 0)),
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0)),
                Line.CreateBound(new XYZ(0, 6, 0), new XYZ(10, 6, 0)),
                Line.CreateBound(new XYZ(4, 0, 0), new XYZ(10, 0, 0)),
                Line.CreateBound(new XYZ(0, 6, 0), new XYZ(0, 3 * mm, 0)),
            };

            IRevitBaseCommandResult result = command.CreateFloors(lines, floorType, level, 150, 5);

            Assert.Equal(RevitBaseCommandResponseResult.SUCCESS, result.Result);
            Floor floor = new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Single();
            Assert.Equal(level.Id, floor.LevelId);
            Assert.Same(floorType, floor.FloorType);
            CurveLoop loop = Assert.Single(floor.Profile);
            Assert.Equal(4, loop.NumberOfCurves());
            Assert.False(loop.IsOpen());
            // The perimeter is 2 × (10 + 6) = 32 with four curves, so the split bottom side was
            // merged and the 3 mm gap at the origin was closed.
            Assert.Equal(32, loop.GetExactLength(), 2);
            Assert.Equal(150 * mm, floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble(), 9);

            // the bottom side in two pieces 1.5 mm apart at a slight angle: met half-way, not where their lines cross 30 ft off
            command.CreateFloors(Lines(new XYZ(4, 20 + 1.5 * mm, 0), new XYZ(10, 20 + 1.2 * mm, 0), new XYZ(10, 26, 0), new XYZ(0, 26, 0), new XYZ(0, 20, 0), new XYZ(4, 20, 0)), floorType, level, 0, 5);
            // A perimeter of 32 again shows the gap was closed near the pieces, not by running
            // both lines out to where they cross.
            Assert.Equal(32, Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Last().Profile).GetExactLength(), 2);

            // Four points give three lines, an open U shape, which returns FAILURE and leaves the
            // floor count at 2.
            IRevitBaseCommandResult open = command.CreateFloors(Lines(new XYZ(20, 0, 0), new XYZ(30, 0, 0), new XYZ(30, 6, 0), new XYZ(20, 6, 0)), floorType, level, 0, 5);
            Assert.Equal(RevitBaseCommandResponseResult.FAILURE, open.Result);
            Assert.Equal(2, new FilteredElementCollector(doc).OfClass(typeof(Floor)).Count());

            // a loose line picked first, ending on a corner of a closed loop: the loop still gets its floor
            List<Curve> tail = new List<Curve> { Line.CreateBound(new XYZ(35, -5, 0), new XYZ(40, 0, 0)) };
            // The tail from (35, −5) ends at the loop's corner (40, 0). The new profile's
            // perimeter of 32 is the 10 × 6 loop alone, without the tail.
            IRevitBaseCommandResult withTail = command.CreateFloors(tail.Concat(Lines(new XYZ(40, 0, 0), new XYZ(50, 0, 0), new XYZ(50, 6, 0), new XYZ(40, 6, 0), new XYZ(40, 0, 0))).ToList(), floorType, level, 0, 5);
            Assert.Equal(RevitBaseCommandResponseResult.SUCCESS, withTail.Result);
            Assert.Equal(32, Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Last().Profile).GetExactLength(), 2);
        }

        [Fact]
        public void LineToColumn_PlacesAColumnOfTheRectanglesSize_TurnedWithIt_BetweenTheLevels()
        {
            const double mm = 1 / 304.8;
            TaldaTix.Tools.LineToColumn.LineToColumn command = new TaldaTix.Tools.LineToColumn.LineToColumn();
            Document doc = Ready(command, new Document());
            Level level1 = new Level(doc) { Name = "Level 1" }, level2 = new Level(doc) { Name = "Level 2", Elevation = 3600 * mm };
            FamilySymbol column300 = new FamilySymbol(doc) { Category = doc.GetCategory(BuiltInCategory.OST_StructuralColumns), FamilyName = "Concrete-Rectangular", Name = "300 x 450mm" };
            column300.AddParameter("b", StorageType.Double, 300 * mm);
            column300.AddParameter("h", StorageType.Double, 450 * mm);
            // a 400 x 600 rectangle centred at (5, 5), its 400 side turned 30 degrees from X
            XYZ u = new XYZ(Math.Cos(Math.PI / 6), Math.Sin(Math.PI / 6), 0), v = new XYZ(-u.Y, u.X, 0), c = new XYZ(5, 5, 0);
            XYZ p0 = c - u * (200 * mm) - v * (300 * mm), p1 = p0 + u * (400 * mm), p2 = p1 + v * (600 * mm), p3 = p0 + v * (600 * mm);
            List<Curve> lines = Lines(p0, p1, p2, p3, p0);
            // A loose line that forms no rectangle; only one column comes out.
            lines.Add(Line.CreateBound(new XYZ(20, 0, 0), new XYZ(25, 0, 0)));

            // The base offset of −50 mm and the top offset of 100 mm are checked below in feet.
            IRevitBaseCommandResult result = command.CreateColumns(lines, column300, "b", "h", level1, level2, -50, 100, 5);

            Assert.Equal(RevitBaseCommandResponseResult.SUCCESS, result.Result);
            FamilyInstance column = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            FamilySymbol type = column.Symbol;
            // A new type named after the rectangle's sides is made in the same family. The side
            // along u goes to b as 400 mm, and the side along v goes to h as 600 mm.
            Assert.Equal("400 x 600mm", type.Name);
            Assert.Equal("Concrete-Rectangular", type.FamilyName);
            Assert.Equal(400 * mm, type.LookupParameter("b").AsDouble(), 6);
            Assert.Equal(600 * mm, type.LookupParameter("h").AsDouble(), 6);
            LocationPoint location = (LocationPoint)column.Location;
            Assert.True(location.Point.IsAlmostEqualTo(c));
            // Rotation is π/6, the 30 degrees of u from X, and the hand orientation lies along u.
            Assert.Equal(Math.PI / 6, location.Rotation, 6);
            Assert.True(column.HandOrientation.IsAlmostEqualTo(u));
            Assert.Equal(level1.Id, column.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM).AsElementId());
            Assert.Equal(level2.Id, column.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM).AsElementId());
            Assert.Equal(-50 * mm, column.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).AsDouble(), 9);
            Assert.Equal(100 * mm, column.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM).AsDouble(), 9);

            // a second rectangle of the same size takes the same type
            command.CreateColumns(Lines(p0 + new XYZ(10, 0, 0), p1 + new XYZ(10, 0, 0), p2 + new XYZ(10, 0, 0), p3 + new XYZ(10, 0, 0), p0 + new XYZ(10, 0, 0)), column300, "b", "h", level1, level2, 0, 0, 5);
            // Two symbols remain: the original 300 x 450mm type and the 400 x 600mm type, which
            // the second rectangle, shifted 10 ft along x, reuses.
            Assert.Equal(2, new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Count());
        }

        [Fact]
        public void FamilyConvertor_ParsesGltfAndCollada_ToZUpMeshes()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Nine floats, the corners (0,0,0), (1,0,0) and (0,1,0), take 36 bytes, and the
            // ushorts 0, 1, 2, 0 take 8 more. The index view covers only 6 of those bytes, so
            // three indices are read.
            byte[] buffer = new[] { 0f, 0, 0, 1, 0, 0, 0, 1, 0 }.SelectMany(BitConverter.GetBytes).Concat(new ushort[] { 0, 1, 2, 0 }.SelectMany(BitConverter.GetBytes)).ToArray();
            string gltf = "{\"asset\":{\"version\":\"2.0\"},\"scene\":0,\"scenes\":[{\"nodes\":[0]}],\"nodes\":[{\"mesh\":0}],"
                + "\"meshes\":[{\"name\":\"tri\",\"primitives\":[{\"attributes\":{\"POSITION\":0},\"indices\":1}]}],"
                + "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":3,\"type\":\"VEC3\",\"min\":[0,0,0],\"max\":[1,1,0]},{\"bufferView\":1,\"componentType\":5123,\"count\":3,\"type\":\"SCALAR\"}],"
                + "\"bufferViews\":[{\"buffer\":0,\"byteOffset\":0,\"byteLength\":36,\"target\":34962},{\"buffer\":0,\"byteOffset\":36,\"byteLength\":6,\"target\":34963}],"
                + $"\"buffers\":[{{\"byteLength\":{buffer.Length},\"uri\":\"data:application/octet-stream;base64,{Convert.ToBase64String(buffer)}\"}}]}}";
            File.WriteAllText(Path.Combine(dir, "tri.gltf"), gltf);
            // Units of 0.001 m with Y up, and a 1000-unit square in the XY plane given as one
            // four-sided polygon.
            string dae = "<?xml version=\"1.0\"?><COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\">"
                + "<asset><unit meter=\"0.001\" name=\"millimeter\"/><up_axis>Y_UP</up_axis></asset><library_geometries><geometry id=\"g\" name=\"quad\"><mesh>"
                + "<source id=\"p\"><float_array id=\"pa\" count=\"12\">0 0 0 1000 0 0 1000 1000 0 0 1000 0</float_array></source>"
                + "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices>"
                + "<polylist count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><vcount>4</vcount><p>0 1 2 3</p></polylist>"
                + "</mesh></geometry></library_geometries></COLLADA>";
            File.WriteAllText(Path.Combine(dir, "quad.dae"), dae);
            // the same quad in two triangle groups, one per material
            File.WriteAllText(Path.Combine(dir, "two.dae"), dae.Replace("<polylist count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><vcount>4</vcount><p>0 1 2 3</p></polylist>",
                "<triangles count=\"1\" material=\"red\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><p>0 1 2</p></triangles>"
                + "<triangles count=\"1\" material=\"blue\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><p>0 2 3</p></triangles>"));

            ParsedMeshGroup tri = Assert.Single(GltfParser.Parse(Path.Combine(dir, "tri.gltf")).MeshGroups);
            ParsedMeshData quad = ColladaParser.Parse(Path.Combine(dir, "quad.dae"));

            Assert.Equal((9, 3), (tri.Vertices.Count, tri.Indices.Count));
            // The third vertex (0, 1, 0), given Y-up, comes back as (0, 0, 1), so Y has become Z.
            Assert.Equal(new[] { 0f, 0f, 1f }, tri.Vertices.Skip(6));
            // The scale to metres is kept separately and not applied, so the corner (1000, 1000,
            // 0) comes back as (1000, 0, 1000), with Y moved to Z and still in file units.
            Assert.Equal(0.001, quad.UnitScaleToMeters);
            // The four-sided polygon is split into the fan 0, 1, 2 and 0, 2, 3.
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.MeshGroups.Single().Indices);
            Assert.Equal(new[] { 1000f, 0f, 1000f }, quad.MeshGroups.Single().Vertices.Skip(6).Take(3));
            // The two triangle groups with different materials come back as one group with the
            // same six indices as the polygon.
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, ColladaParser.Parse(Path.Combine(dir, "two.dae")).MeshGroups.Single().Indices);
        }
    }
}
