using System;
using System.Collections.Concurrent;
using Autodesk.Revit.UI;

namespace TaldaTix.Tools.Gipsy
{
    // Runs the Gipsy pane's requests on Revit's API thread: the work reads the model, the callback
    // gets its result (or the exception) and hands it back to the pane's own dispatcher.
    internal sealed class GipsyRequestHandler : IExternalEventHandler
    {
        private static readonly Lazy<GipsyRequestHandler> _instance = new Lazy<GipsyRequestHandler>(() => new GipsyRequestHandler());
        public static GipsyRequestHandler Instance => _instance.Value;

        private readonly ConcurrentQueue<(Func<UIApplication, object> Work, Action<object, Exception> Done)> _requests =
            new ConcurrentQueue<(Func<UIApplication, object>, Action<object, Exception>)>();
        private ExternalEvent _externalEvent;

        private GipsyRequestHandler()
        {
        }

        // Revit only creates external events in an API context: OnStartup calls this.
        public void EnsureExternalEvent()
        {
            if (_externalEvent == null)
                _externalEvent = ExternalEvent.Create(this);
        }

        public void Run(Func<UIApplication, object> work, Action<object, Exception> done)
        {
            _requests.Enqueue((work, done));
            _externalEvent?.Raise();
        }

        public void Execute(UIApplication app)
        {
            while (_requests.TryDequeue(out var request))
            {
                object result = null;
                Exception error = null;
                try { result = request.Work(app); }
                catch (Exception ex) { error = ex; }
                request.Done?.Invoke(result, error);
            }
        }

        public string GetName() => "TaldaTix Gipsy requests";
    }
}
