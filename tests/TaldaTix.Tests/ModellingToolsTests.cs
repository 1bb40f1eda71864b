using System.Net;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.OSMElement;
using TaldaTix.Models.Map;
using TaldaTix.Tools.FamilyConvertor.Parsers;
using TaldaTix.Tools.QuickSheet;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>Sheet and modelling tools, entered where their windows hand on.</summary>
    public class ModellingToolsTests
    {
        [Fact]
        public void QuickSheet_PlacesViewsAndSchedulesOnANewSheetInAGrid()
        {
            Document doc = new Document();
            using (Transaction t = new Transaction(doc)) { t.Start(); new FamilySymbol(doc) { Category = doc.GetCategory(BuiltInCategory.OST_TitleBlocks), FamilyName = "A1", Name = "Metric" }; t.Commit(); }
            List<ViewItemModel> items = new List<ViewItemModel>();
            for (int i = 0; i < 3; i++) items.Add(new ViewItemModel { ViewId = new View(doc, ViewType.FloorPlan) { Name = "Level " + i }.Id, ViewName = "Level " + i });
            items.Add(new ViewItemModel { ViewId = new ViewSchedule(doc) { Name = "Doors" }.Id, ViewName = "Doors" });
            QuickSheetViewModelNew vm = new QuickSheetViewModelNew();
            QuickSheetHandler handler = new QuickSheetHandler();

            handler.SetSheetData(items, "A1 : Metric", "无标题栏", true, doc, vm);
            handler.Execute(new UIApplication(doc.Application));

            ViewSheet sheet = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single();
            List<XYZ> points = sheet.GetDependentElements(null).Select(doc.GetElement)
                .Select(e => e is Viewport v ? v.GetBoxCenter() : (e as ScheduleSheetInstance)?.Point).Where(p => p != null).ToList();
            Assert.Equal(new[] { (0.5, 0.5), (0.7, 0.5), (0.5, 0.7), (0.7, 0.7) }, points.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6))));
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(ScheduleSheetInstance)));
            Assert.StartsWith("✓ 4", vm.MessageQueue.Messages.Last());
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
            drawing[0].GraphicsStyleId = walls.Id; drawing[1].GraphicsStyleId = walls.Id; drawing[2].GraphicsStyleId = text.Id;
            GeometryInstance import = new GeometryInstance(drawing, Transform.CreateTranslation(new XYZ(100, 0, 0)));
            TaldaTix.Tools.CadToLine.CadToLine command = new TaldaTix.Tools.CadToLine.CadToLine();

            Assert.Equal(new[] { walls.Id, text.Id }, command.getListLayerFromCad(import).Distinct());
            List<Curve> curves = command.getCurveFromGeometryInstance(import, doc, new List<ElementId> { walls.Id });

            Assert.Equal(3, curves.Count);
            Assert.True(curves[0].GetEndPoint(1).IsAlmostEqualTo(new XYZ(110, 0, 0)));
            Assert.True(curves[2].GetEndPoint(1).IsAlmostEqualTo(new XYZ(105, 5, 0)));
        }

        [Fact]
        public void BuildingGenerator_ReadsTheBuildingsOfTheArea_FromOverpass()
        {
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
            string query = null;
            Task serve = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                query = Uri.UnescapeDataString(context.Request.RawUrl);
                byte[] body = Encoding.UTF8.GetBytes("{\"elements\":[{\"type\":\"way\",\"id\":1,\"geometry\":[{\"lat\":21.0,\"lon\":105.8},{\"lat\":21.0001,\"lon\":105.8},{\"lat\":21.0001,\"lon\":105.8001}],\"tags\":{\"building\":\"yes\",\"height\":\"12.5\"}}]}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            });
            string saved = UrlPathVariable.overpassUrl;
            UrlPathVariable.overpassUrl = $"http://127.0.0.1:{port}/api/";
            try
            {
                MapBoundingBox box = new MapBoundingBox { MinPoint = new MapPoint(105.79, 20.99), MaxPoint = new MapPoint(105.81, 21.01) };
                var data = OSMElementService.GetBuilding(box);
                serve.Wait(5000);

                Assert.Contains("way[\"building\"](+20.99,105.79,21.01,105.81)", query);
                var building = Assert.Single(data.Elements);
                Assert.Equal(3, building.Geometry.Count);
                Assert.Equal(105.8001, building.Geometry[2].Lon);
                Assert.Equal("12.5", building.Tags.Height);
            }
            finally { UrlPathVariable.overpassUrl = saved; }
        }

        [Fact]
        public void FamilyConvertor_ParsesGltfAndCollada_ToZUpMeshes()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            byte[] buffer = new[] { 0f, 0, 0, 1, 0, 0, 0, 1, 0 }.SelectMany(BitConverter.GetBytes).Concat(new ushort[] { 0, 1, 2, 0 }.SelectMany(BitConverter.GetBytes)).ToArray();
            string gltf = "{\"asset\":{\"version\":\"2.0\"},\"scene\":0,\"scenes\":[{\"nodes\":[0]}],\"nodes\":[{\"mesh\":0}],"
                + "\"meshes\":[{\"name\":\"tri\",\"primitives\":[{\"attributes\":{\"POSITION\":0},\"indices\":1}]}],"
                + "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":3,\"type\":\"VEC3\",\"min\":[0,0,0],\"max\":[1,1,0]},{\"bufferView\":1,\"componentType\":5123,\"count\":3,\"type\":\"SCALAR\"}],"
                + "\"bufferViews\":[{\"buffer\":0,\"byteOffset\":0,\"byteLength\":36,\"target\":34962},{\"buffer\":0,\"byteOffset\":36,\"byteLength\":6,\"target\":34963}],"
                + $"\"buffers\":[{{\"byteLength\":{buffer.Length},\"uri\":\"data:application/octet-stream;base64,{Convert.ToBase64String(buffer)}\"}}]}}";
            File.WriteAllText(Path.Combine(dir, "tri.gltf"), gltf);
            string dae = "<?xml version=\"1.0\"?><COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\">"
                + "<asset><unit meter=\"0.001\" name=\"millimeter\"/><up_axis>Y_UP</up_axis></asset><library_geometries><geometry id=\"g\" name=\"quad\"><mesh>"
                + "<source id=\"p\"><float_array id=\"pa\" count=\"12\">0 0 0 1000 0 0 1000 1000 0 0 1000 0</float_array></source>"
                + "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices>"
                + "<polylist count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><vcount>4</vcount><p>0 1 2 3</p></polylist>"
                + "</mesh></geometry></library_geometries></COLLADA>";
            File.WriteAllText(Path.Combine(dir, "quad.dae"), dae);

            ParsedMeshGroup tri = Assert.Single(GltfParser.Parse(Path.Combine(dir, "tri.gltf")).MeshGroups);
            ParsedMeshData quad = ColladaParser.Parse(Path.Combine(dir, "quad.dae"));

            Assert.Equal((9, 3), (tri.Vertices.Count, tri.Indices.Count));
            Assert.Equal(new[] { 0f, 0f, 1f }, tri.Vertices.Skip(6));
            Assert.Equal(0.001, quad.UnitScaleToMeters);
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.MeshGroups.Single().Indices);
            Assert.Equal(new[] { 1000f, 0f, 1000f }, quad.MeshGroups.Single().Vertices.Skip(6).Take(3));
        }
    }
}
