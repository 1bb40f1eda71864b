/*
 * Drives the MCP command handler against a small in-memory Revit model built by OpenModel. Most
 * tests deserialize a JSON request, pass it to MCPCommandHandler.Instance.Dispatch, and
 * re-serialize the response Data as a JsonNode to assert on it. The last test runs the whole path:
 * it starts the gipsy process, connects the WebSocketService singleton to it, and posts an MCP
 * tools/call over HTTP. It then calls the handler's Execute repeatedly until the HTTP answer comes
 * back. Both singletons are shared by every test in the process.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector;
using TaldaTix.Tools.MCPConnector.Models;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace TaldaTix.Tests
{
    public class McpTests
    {
        /// <summary>
        /// Builds one named wall with a type, a level and an empty Comments parameter, plus one
        /// unnamed floor. The floor gives category filtering something to leave out, so a count of
        /// one wall shows only walls are returned.
        /// </summary>
        private static UIApplication OpenModel(out Element wall)
        {
            Document doc = new Document("Tower A");
            View view = new View(doc, ViewType.FloorPlan) { Name = "Level 1" };
            doc.ActiveView = view;
            Level level = new Level(doc) { Name = "Level 1" };
            ElementType type = new ElementType(doc) { Name = "Generic 200", FamilyName = "Basic Wall" };
            wall = new Element(doc) { Name = "Generic 200", Category = doc.GetCategory(BuiltInCategory.OST_Walls), TypeId = type.Id, LevelId = level.Id };
            wall.AddParameter("Comments", StorageType.String, "");
            new Element(doc) { Category = doc.GetCategory(BuiltInCategory.OST_Floors) };
            // The UI document wraps the same Document, so changes made through app can be read
            // back on wall and on the view.
            return new UIApplication(new RevitApplication()) { ActiveUIDocument = new UIDocument(doc) };
        }

        private static MCPResponse Send(UIApplication app, string requestJson)
            => MCPCommandHandler.Instance.Dispatch(app, JsonSerializer.Deserialize<MCPRequest>(requestJson));

        /// <summary>
        /// Data is serialized and parsed again so assertions can index it by JSON property name
        /// whatever its runtime type.
        /// </summary>
        private static JsonNode Data(MCPResponse response) => JsonNode.Parse(JsonSerializer.Serialize(response.Data));

        [Fact]
        public void ElementsByCategoryAreAnsweredWithTheirTypeAndLevel()
        {
            UIApplication app = OpenModel(out Element wall);

            MCPResponse response = Send(app, "{\"requestId\":\"r1\",\"command\":\"get_elements_by_category\",\"data\":{\"category\":\"Walls\"}}");

            Assert.True(response.Success);
            Assert.Equal("r1", response.RequestId);
            JsonNode data = Data(response);
            Assert.Equal(1, data["count"].GetValue<int>());
            JsonNode element = data["elements"][0];
            // Element ids are returned as strings of the numeric id value.
            Assert.Equal(wall.Id.Value.ToString(), element["id"].GetValue<string>());
            Assert.Equal("Generic 200", element["typeName"].GetValue<string>());
            Assert.Equal("Level 1", element["level"].GetValue<string>());
        }

        [Fact]
        public void ParameterValueAndColourOverrideChangeTheModel()
        {
            UIApplication app = OpenModel(out Element wall);
            string id = wall.Id.Value.ToString();

            // Both commands take the id as a JSON string inside an array. The key is "element" for
            // set_parameter_value but "elementIds" for set_element_color.
            MCPResponse set = Send(app, "{\"requestId\":\"r2\",\"command\":\"set_parameter_value\",\"data\":{\"element\":[\"" + id + "\"],\"parameterName\":\"Comments\",\"value\":\"checked\"}}");
            MCPResponse colour = Send(app, "{\"requestId\":\"r3\",\"command\":\"set_element_color\",\"data\":{\"elementIds\":[\"" + id + "\"],\"color\":{\"red\":255,\"green\":0,\"blue\":0}}}");

            Assert.True(set.Success, set.Error);
            Assert.Equal(1, Data(set)["updated"].GetValue<int>());
            Assert.Equal("checked", wall.LookupParameter("Comments").AsString());
            Assert.True(colour.Success, colour.Error);
            Assert.Equal(1, Data(colour)["affectedCount"].GetValue<int>());
            // The colour is read from the active view's overrides, so the command must apply it to
            // ActiveView.
            Assert.Equal(255, app.ActiveUIDocument.ActiveView.GetElementOverrides(wall.Id).ProjectionLineColor.Red);
        }

        [Fact]
        public void ColourAndPropertyCommandsTakeElementIdsGivenAsNumbers()
        {
            UIApplication app = OpenModel(out Element wall);
            wall.AddParameter("Mark", StorageType.String, "A1");
            long id = wall.Id.Value;

            // Here the ids are raw JSON numbers, not strings, in all three commands.
            MCPResponse colour = Send(app, "{\"requestId\":\"r6\",\"command\":\"set_element_color\",\"data\":{\"elementIds\":[" + id + "],\"color\":{\"red\":255,\"green\":0,\"blue\":0}}}");
            // The batch holds two requests: green by id, then blue by a Mark filter that matches
            // the same wall. totalOverridden is 2, one per request, and the final colour is blue,
            // so the later request wins.
            MCPResponse batch = Send(app, "{\"requestId\":\"r7\",\"command\":\"set_element_color_batch\",\"data\":{\"requests\":["
                + "{\"elementIds\":[" + id + "],\"color\":{\"red\":0,\"green\":255,\"blue\":0}},"
                + "{\"filters\":[{\"parameterName\":\"Mark\",\"value\":\"A1\"}],\"color\":{\"red\":0,\"green\":0,\"blue\":255}}]}}");
            MCPResponse properties = Send(app, "{\"requestId\":\"r8\",\"command\":\"get_element_properties\",\"data\":{\"elementId\":" + id + "}}");

            Assert.True(colour.Success, colour.Error);
            Assert.Equal(1, Data(colour)["affectedCount"].GetValue<int>());
            Assert.True(batch.Success, batch.Error);
            Assert.Equal(2, Data(batch)["totalOverridden"].GetValue<int>());
            Assert.Equal(255, app.ActiveUIDocument.ActiveView.GetElementOverrides(wall.Id).ProjectionLineColor.Blue);
            Assert.True(properties.Success, properties.Error);
        }

        [Fact]
        public void UnknownCommandAndBadElementIdAreAnsweredWithSuccessFalse()
        {
            UIApplication app = OpenModel(out _);

            // An unknown command is reported with its name in Error. A non-numeric id gives a
            // fixed message and still echoes the requestId.
            MCPResponse unknown = Send(app, "{\"requestId\":\"r4\",\"command\":\"delete_everything\",\"data\":{}}");
            MCPResponse badId = Send(app, "{\"requestId\":\"r5\",\"command\":\"get_element_properties\",\"data\":{\"elementId\":\"not-an-id\"}}");

            Assert.False(unknown.Success);
            Assert.Contains("delete_everything", unknown.Error);
            Assert.False(badId.Success);
            Assert.Equal("r5", badId.RequestId);
            Assert.Equal("Invalid element id.", badId.Error);
        }

        [Fact]
        public async Task ToolCallThroughTheHubIsRunByTheHandlerAndAnswered()
        {
            UIApplication app = OpenModel(out _);
            // The random token goes both to gipsy, through its environment, and into the WebSocket
            // URL's query string.
            string token = Guid.NewGuid().ToString("N");
            int port = FreePort();
            using Process gipsy = StartGipsy(port, token);
            try
            {
                Assert.True(await WebSocketService.Instance.ConnectAsync($"ws://127.0.0.1:{port}/revit/ws?token={token}"));

                using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}"), Timeout = TimeSpan.FromSeconds(30) };
                // The first POST initializes an MCP session. The session id comes back in a
                // response header and must be sent again on the tool call.
                HttpResponseMessage init = await http.PostAsync("/mcp", Json(TaldaTix.Tools.MCPConnector.Json.MinimalMcpInit));
                string session = init.Headers.GetValues(McpSettingsStore.SESSION_HEADER).Single();
                var call = new StringContent("{\"jsonrpc\":\"2.0\",\"id\":7,\"method\":\"tools/call\",\"params\":{\"name\":\"get_project_info\",\"arguments\":{}}}", Encoding.UTF8, "application/json");
                call.Headers.Add(McpSettingsStore.SESSION_HEADER, session);
                // The call is not awaited yet, because its answer depends on the handler running
                // the command, which the loop below does.
                Task<HttpResponseMessage> answer = http.PostAsync("/mcp", call);

                // What Revit does when idle: run the handler until the answer is back. (ExternalEvent.RunPending
                // would also run the events other tests raise at the same time, with this test's model.)
                var clock = Stopwatch.StartNew();
                while (!answer.IsCompleted && clock.Elapsed < TimeSpan.FromSeconds(30))
                {
                    // Runs the handler on this test's own model every 20 ms. The 30-second cap
                    // keeps the loop from spinning forever if no answer arrives.
                    MCPCommandHandler.Instance.Execute(app);
                    await Task.Delay(20);
                }

                // The JSON-RPC result holds the project info as a JSON string in content[0].text,
                // so it is parsed a second time.
                JsonNode result = JsonNode.Parse(await (await answer).Content.ReadAsStringAsync())["result"];
                Assert.False(result["isError"].GetValue<bool>());
                JsonNode info = JsonNode.Parse(result["content"][0]["text"].GetValue<string>());
                Assert.Equal("Tower A", info["name"].GetValue<string>());
                Assert.Equal("Autodesk Revit 2025", info["version"].GetValue<string>());
            }
            finally
            {
                // Disconnects the shared WebSocketService before killing gipsy, so the singleton
                // is left disconnected for later tests; the exit wait is capped at 5 seconds.
                await WebSocketService.Instance.DisconnectAsync();
                gipsy.Kill();
                gipsy.WaitForExit(5000);
            }
        }

        private static StringContent Json(string body) => new StringContent(body, Encoding.UTF8, "application/json");

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port, which is read back and released before
            // returning.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // As GipsyServer starts gipsy.exe: the port and token in the environment, then the ready line.
        private static Process StartGipsy(int port, string token)
        {
            // Runs gipsy.dll from the test output folder through the dotnet host. stdout is
            // redirected so the ready line can be read.
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "gipsy.dll") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.Environment["HTTP_SERVER_HOST"] = "127.0.0.1";
            info.Environment["HTTP_SERVER_PORT"] = port.ToString();
            info.Environment["GIPSY_LAUNCH_TOKEN"] = token;
            info.Environment["GIPSY_PARENT_PID"] = Environment.ProcessId.ToString();
            Process process = Process.Start(info);

            // Only the first line is read. It must arrive within 30 seconds and start with
            // GIPSY_READY, or the process is killed and a TimeoutException is thrown. Null means
            // stdout closed before any line came.
            Task<string> ready = process.StandardOutput.ReadLineAsync();
            if (!ready.Wait(TimeSpan.FromSeconds(30)) || ready.Result == null || !ready.Result.StartsWith("GIPSY_READY"))
            {
                process.Kill();
                throw new TimeoutException("gipsy did not print its ready line.");
            }
            return process;
        }
    }
}
