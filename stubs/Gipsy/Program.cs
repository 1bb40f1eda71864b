// Stand-in for gipsy.exe, TaldaTix's companion program (not in this repository). It does what the
// add-in needs of it: listens on 127.0.0.1 at HTTP_SERVER_PORT, prints GIPSY_READY{"port":N}, hands the
// pane its session cookie at /launch?token=T, takes Revit's WebSocket at /revit/ws?token=T, and serves
// MCP (Streamable HTTP, JSON responses) at /mcp: initialize, tools/list, and tools/call forwarded to
// Revit as {"requestId","command","data"} and answered from Revit's {"requestId","success","data","error"}.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Gipsy;

public static class Program
{
    private const string Host = "127.0.0.1";
    private const string CookieName = "gipsy_session";
    private static readonly TimeSpan CallTimeout = TimeSpan.FromSeconds(120);

    // The add-in's MCP commands, as its command handler names them.
    private static readonly (string Name, string Description)[] Tools =
    {
        ("get_categories", "Counts the model's elements per category."),
        ("get_element_count", "Counts the model's elements and gives the document title."),
        ("get_element_properties", "Category, type, family, level and parameters of one element ('elementId')."),
        ("get_project_info", "Name, path, kind and Revit version of the open model."),
        ("get_elements_by_category", "Elements of a category ('category')."),
        ("search_elements", "Elements by 'category', 'parameterName' and 'parameterValue' (contains)."),
        ("get_selection", "The elements selected in Revit and the active view."),
        ("select_elements", "Selects and shows elements ('elementIds')."),
        ("set_element_color", "Colours elements in the active view ('color', 'elementIds', 'category', 'filter', 'filters'; 'mode' override or reset)."),
        ("set_element_color_batch", "Colours several sets of elements in the active view ('requests'; 'mode' batch or reset)."),
        ("set_element_visibility", "Isolates, hides, unhides or resets elements in the active view ('mode')."),
        ("capture_view", "An image of the active view, a sheet or a 3D view around elements ('mode' view, sheet or target)."),
        ("set_parameter_value", "Sets a parameter ('parameterName', 'value') on elements ('element')."),
        ("apply_changes", "Runs several model changes ('actions') as one undoable step."),
        ("run_formwork", "Creates formwork for elements ('elementIds')."),
    };

    private static readonly object Gate = new object();
    private static string _token;
    private static string _session;
    private static bool _launched;
    private static WebSocket _revit;
    private static readonly SemaphoreSlim RevitSend = new SemaphoreSlim(1, 1);
    private static readonly ConcurrentDictionary<string, TaskCompletionSource<JsonNode>> Pending = new();
    private static readonly ConcurrentDictionary<string, bool> McpSessions = new();

    public static async Task<int> Main()
    {
        string host = Environment.GetEnvironmentVariable("HTTP_SERVER_HOST") ?? Host;
        if (host != Host)
        {
            Console.Error.WriteLine("gipsy only listens on " + Host + ".");
            return 2;
        }
        _token = Environment.GetEnvironmentVariable("GIPSY_LAUNCH_TOKEN");
        if (string.IsNullOrEmpty(_token))
        {
            Console.Error.WriteLine("GIPSY_LAUNCH_TOKEN is not set.");
            return 2;
        }
        int.TryParse(Environment.GetEnvironmentVariable("HTTP_SERVER_PORT"), out int port);
        WatchParent(Environment.GetEnvironmentVariable("GIPSY_PARENT_PID"));

        var listener = new HttpListener();
        listener.Prefixes.Add($"http://{Host}:{port}/");
        try { listener.Start(); }
        catch (HttpListenerException ex)
        {
            Console.Error.WriteLine("Port " + port + " is not free: " + ex.Message);
            return 1;
        }

        Console.WriteLine("GIPSY_READY" + JsonSerializer.Serialize(new { port }));
        Console.Out.Flush();

        while (listener.IsListening)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            _ = Task.Run(() => HandleAsync(context));
        }
        return 0;
    }

    // Gipsy goes when Revit goes: a process left behind would keep a token nobody holds.
    private static void WatchParent(string pid)
    {
        if (!int.TryParse(pid, out int id)) return;
        try
        {
            Process parent = Process.GetProcessById(id);
            _ = parent.WaitForExitAsync().ContinueWith(_ => Environment.Exit(0));
        }
        catch (ArgumentException)
        {
            Environment.Exit(0);
        }
    }

    private static async Task HandleAsync(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        try
        {
            switch (request.Url.AbsolutePath)
            {
                case "/launch":
                    Launch(request, response);
                    break;
                case "/":
                    Page(request, response);
                    break;
                case "/revit/ws":
                    await RevitAsync(context);
                    return;
                case "/mcp":
                    await McpAsync(request, response);
                    break;
                default:
                    response.StatusCode = 404;
                    break;
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            try { response.StatusCode = 500; } catch (InvalidOperationException) { }
        }
        try { response.Close(); } catch (Exception) { }
    }

    // One-time exchange: the token in the pane's first URL becomes a session cookie.
    private static void Launch(HttpListenerRequest request, HttpListenerResponse response)
    {
        lock (Gate)
        {
            if (_launched || request.QueryString["token"] != _token)
            {
                response.StatusCode = 403;
                return;
            }
            _launched = true;
            _session = Guid.NewGuid().ToString("N");
        }
        response.AppendHeader("Set-Cookie", CookieName + "=" + _session + "; Path=/; HttpOnly; SameSite=Strict");
        response.Redirect("/");
    }

    private static void Page(HttpListenerRequest request, HttpListenerResponse response)
    {
        if (_session == null || request.Cookies[CookieName]?.Value != _session)
        {
            response.StatusCode = 401;
            return;
        }
        Write(response, "text/html", "<!doctype html><html><head><title>Gipsy</title></head><body><p>Gipsy is running.</p></body></html>");
    }

    private static async Task RevitAsync(HttpListenerContext context)
    {
        if (!context.Request.IsWebSocketRequest || context.Request.QueryString["token"] != _token)
        {
            context.Response.StatusCode = context.Request.IsWebSocketRequest ? 403 : 400;
            context.Response.Close();
            return;
        }

        WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        _revit = socket;
        var buffer = new byte[8192];
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                using var message = new MemoryStream();
                WebSocketReceiveResult result;
                do
                {
                    result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                } while (!result.EndOfMessage);

                JsonNode reply = JsonNode.Parse(Encoding.UTF8.GetString(message.ToArray()));
                string requestId = reply?["requestId"]?.GetValue<string>();
                if (requestId != null && Pending.TryRemove(requestId, out var waiting))
                    waiting.TrySetResult(reply);
            }
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            if (_revit == socket) _revit = null;
            socket.Dispose();
        }
    }

    private static async Task McpAsync(HttpListenerRequest request, HttpListenerResponse response)
    {
        if (request.HttpMethod != "POST")
        {
            response.StatusCode = 405;
            return;
        }

        JsonNode message;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            try { message = JsonNode.Parse(await reader.ReadToEndAsync()); }
            catch (JsonException) { message = null; }
        }
        if (message == null)
        {
            WriteJson(response, RpcError(null, -32700, "Parse error"));
            return;
        }

        JsonNode id = message["id"]?.DeepClone();
        string method = message["method"]?.GetValue<string>();
        if (method == "initialize")
        {
            string session = Guid.NewGuid().ToString("N");
            McpSessions[session] = true;
            response.AppendHeader("Mcp-Session-Id", session);
            WriteJson(response, RpcResult(id, new JsonObject
            {
                ["protocolVersion"] = message["params"]?["protocolVersion"]?.GetValue<string>() ?? "2025-03-26",
                ["capabilities"] = new JsonObject { ["tools"] = new JsonObject() },
                ["serverInfo"] = new JsonObject { ["name"] = "gipsy", ["version"] = "1.0.0" }
            }));
            return;
        }

        string sessionId = request.Headers["Mcp-Session-Id"];
        if (sessionId == null || !McpSessions.ContainsKey(sessionId))
        {
            response.StatusCode = sessionId == null ? 400 : 404;
            return;
        }
        if (id == null)
        {
            response.StatusCode = 202;   // a notification: nothing to answer
            return;
        }

        switch (method)
        {
            case "ping":
                WriteJson(response, RpcResult(id, new JsonObject()));
                break;
            case "tools/list":
                var tools = new JsonArray();
                foreach (var (name, description) in Tools)
                    tools.Add(new JsonObject
                    {
                        ["name"] = name,
                        ["description"] = description,
                        ["inputSchema"] = new JsonObject { ["type"] = "object", ["additionalProperties"] = true }
                    });
                WriteJson(response, RpcResult(id, new JsonObject { ["tools"] = tools }));
                break;
            case "tools/call":
                WriteJson(response, RpcResult(id, await CallAsync(message["params"])));
                break;
            default:
                WriteJson(response, RpcError(id, -32601, "Method not found: " + method));
                break;
        }
    }

    // A tool call goes to Revit and waits for the answer with the same request id.
    private static async Task<JsonNode> CallAsync(JsonNode parameters)
    {
        string name = parameters?["name"]?.GetValue<string>();
        WebSocket revit = _revit;
        if (revit == null || revit.State != WebSocketState.Open)
            return ToolResult("Revit is not connected to Gipsy. Open the MCP Connector in Revit and start it.", true);

        string requestId = Guid.NewGuid().ToString("N");
        var waiting = new TaskCompletionSource<JsonNode>(TaskCreationOptions.RunContinuationsAsynchronously);
        Pending[requestId] = waiting;
        var command = new JsonObject
        {
            ["requestId"] = requestId,
            ["command"] = name,
            ["data"] = parameters?["arguments"]?.DeepClone() ?? new JsonObject()
        };

        await RevitSend.WaitAsync();
        try { await revit.SendAsync(Encoding.UTF8.GetBytes(command.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None); }
        finally { RevitSend.Release(); }

        if (await Task.WhenAny(waiting.Task, Task.Delay(CallTimeout)) != waiting.Task)
        {
            Pending.TryRemove(requestId, out _);
            return ToolResult("Revit did not answer within " + CallTimeout.TotalSeconds + " seconds.", true);
        }

        JsonNode reply = waiting.Task.Result;
        bool success = reply["success"]?.GetValue<bool>() == true;
        return success
            ? ToolResult(reply["data"]?.ToJsonString() ?? "{}", false)
            : ToolResult(reply["error"]?.GetValue<string>() ?? "The command failed.", true);
    }

    private static JsonNode ToolResult(string text, bool isError) => new JsonObject
    {
        ["content"] = new JsonArray(new JsonObject { ["type"] = "text", ["text"] = text }),
        ["isError"] = isError
    };

    private static JsonNode RpcResult(JsonNode id, JsonNode result) => new JsonObject { ["jsonrpc"] = "2.0", ["id"] = id, ["result"] = result };

    private static JsonNode RpcError(JsonNode id, int code, string text) => new JsonObject
    {
        ["jsonrpc"] = "2.0", ["id"] = id, ["error"] = new JsonObject { ["code"] = code, ["message"] = text }
    };

    private static void WriteJson(HttpListenerResponse response, JsonNode body) => Write(response, "application/json", body.ToJsonString());

    private static void Write(HttpListenerResponse response, string contentType, string body)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.ContentType = contentType + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
