/*
 * Bridges an AI client's WebSocket messages to Revit's API thread. One shared instance subscribes
 * to the WebSocket service, and each message is parsed into a request, logged and queued before
 * the external event is raised. When Revit runs the event, Execute drains the queue and runs each
 * request through Dispatch and Run to its command object. It then logs the outcome and sends the
 * serialized response back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;
using TaldaTix.Tools.MCPConnector.Commands.Model;
using TaldaTix.Tools.MCPConnector.Commands.Query;
using TaldaTix.Tools.MCPConnector.Commands.Visualization;
using TaldaTix.Tools.MCPConnector.Models;

namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// Runs the AI client's commands in Revit. Requests arrive on the WebSocket's thread, wait in a
    /// queue and run on Revit's API thread when the external event is raised; each answer goes back
    /// over the same WebSocket with the request's id.
    /// </summary>
    public class MCPCommandHandler : IExternalEventHandler
    {
        /// <summary>
        /// Lazy creates the single instance on first use, so the subscription in the constructor
        /// happens once.
        /// </summary>
        static readonly Lazy<MCPCommandHandler> _instance = new Lazy<MCPCommandHandler>(() => new MCPCommandHandler());
        public static MCPCommandHandler Instance => _instance.Value;

        public event EventHandler<CommandLogEventArgs> CommandLogged;

        /// <summary>
        /// Lookup ignores case, so a command name matches in any capitalisation.
        /// </summary>
        private readonly Dictionary<string, IRevitMCPCommand> _commands;
        private readonly ConcurrentQueue<MCPRequest> _requests = new ConcurrentQueue<MCPRequest>();
        private readonly object _sendGate = new object();
        /// <summary>
        /// The tail of the chain of sends; each new send is attached after it.
        /// </summary>
        private Task _sending = Task.CompletedTask;
        private ExternalEvent _externalEvent;

        private MCPCommandHandler()
        {
            // The command names are the class names in snake case, as the AI client calls them.
            _commands = new Dictionary<string, IRevitMCPCommand>(StringComparer.OrdinalIgnoreCase)
            {
                { "get_categories", new GetCategoriesCommand() },
                { "get_element_count", new GetElementCountCommand() },
                { "get_element_properties", new GetElementPropertiesCommand() },
                { "get_project_info", new GetProjectInfoCommand() },
                { "get_elements_by_category", new GetElementsByCategoryCommand() },
                { "search_elements", new SearchElementsCommand() },
                { "get_selection", new GetSelectionCommand() },
                { "select_elements", new SelectElementsCommand() },
                { k.zv.mot(), new SetElementColorCommand() },
                { k.zv.mox(), new SetElementColorBatchCommand() },
                { k.zv.mos(), new SetElementVisibilityCommand() },
                { "capture_view", new CaptureViewCommand() },
                { k.zv.moo(), new SetParameterValueCommand() },
                { "apply_changes", new ApplyChangesCommand(Run) },
                { k.zv.moy(), new RunFormworkCommand() },
            };

            WebSocketService.Instance.MessageReceived += OnMessageReceived;
        }

        /// <summary>
        /// Creates the external event; Revit only allows it in an API context such as OnStartup.
        /// </summary>
        public void EnsureExternalEvent()
        {
            // Created only once. Until then, requests are only queued, and they run on the first
            // raise after the event exists.
            if (_externalEvent == null)
                _externalEvent = ExternalEvent.Create(this);
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            Enqueue(e.Message);
        }

        internal void Enqueue(string message)
        {
            MCPRequest request;
            try
            {
                // Messages that are not valid JSON, or that lack a command name, are dropped
                // without a response or a log entry.
                request = JsonSerializer.Deserialize<MCPRequest>(message);
            }
            catch (JsonException)
            {
                return;   // not a command request
            }
            if (request == null || string.IsNullOrEmpty(request.Command))
                return;

            Log("in", request.Command, request.RequestId, true, null);
            _requests.Enqueue(request);
            // One run may serve several raises, since Execute empties the whole queue each time.
            _externalEvent?.Raise();
        }

        // Revit's API thread.
        public void Execute(UIApplication app)
        {
            while (_requests.TryDequeue(out var request))
            {
                // Dispatch catches command exceptions, so a failing request still gets a response
                // and the loop goes on to the next one.
                var response = Dispatch(app, request);
                Log("out", request.Command, request.RequestId, response.Success, response.Error);
                Send(JsonSerializer.Serialize(response));
            }
        }

        public string GetName()
        {
            return "TaldaTix MCP command handler";
        }

        internal MCPResponse Dispatch(UIApplication app, MCPRequest request)
        {
            // A request without data gets an empty JSON object, so the command receives an object
            // rather than nothing.
            var data = request.Data ?? JsonDocument.Parse("{}").RootElement;
            Dictionary<string, object> result;
            try
            {
                result = Run(app, request.Command, data);
            }
            catch (Exception ex)
            {
                // A thrown exception becomes a failed result carrying its message under the same
                // two keys that Run uses for an unknown command.
                result = new Dictionary<string, object> { { k.zv.moh(), false }, { k.zv.moi(), ex.Message } };
            }

            // A result fails only when it holds false under the key that Run and the catch write
            // false to; a missing key or a non-bool value counts as success. On failure Data is
            // left out, and Error takes the message entry when there is one.
            bool success = !(result.TryGetValue(k.zv.moh(), out var ok) && ok is bool b && !b);
            return new MCPResponse
            {
                RequestId = request.RequestId,
                Success = success,
                Data = success ? result : null,
                Error = success ? null : result.TryGetValue(k.zv.moi(), out var error) ? error?.ToString() : k.zv.lug()
            };
        }

        /// <summary>
        /// Runs one command by name; ApplyChangesCommand runs its steps through here.
        /// </summary>
        internal Dictionary<string, object> Run(UIApplication app, string command, JsonElement data)
        {
            // An unknown or null name gives a failed result rather than an exception.
            if (command == null || !_commands.TryGetValue(command, out var handler))
                return new Dictionary<string, object> { { k.zv.moh(), false }, { k.zv.moi(), "Unknown command '" + command + "'." } };

            return handler.Execute(app, data);
        }

        // One send at a time: a WebSocket does not take overlapping sends.
        private void Send(string json)
        {
            // Each send is chained after the previous one, whether that one finished or failed.
            // Unwrap makes the tail the send itself rather than the task that started it. The lock
            // keeps two threads from chaining onto the same tail.
            lock (_sendGate)
                _sending = _sending.ContinueWith(_ => WebSocketService.Instance.SendAsync(json)).Unwrap();
        }

        private void Log(string direction, string command, string requestId, bool success, string detail)
        {
            // Raised on whichever thread logs: the one delivering messages for "in", and Revit's
            // API thread for "out".
            CommandLogged?.Invoke(this, new CommandLogEventArgs
            {
                Direction = direction,
                Command = command,
                RequestId = requestId,
                Success = success,
                Detail = detail
            });
        }
    }
}
