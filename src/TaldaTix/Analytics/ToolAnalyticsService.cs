using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.HTTP_Services.Static_File;

namespace TaldaTix.HTTPServices.Analytics
{
    /// <summary>
    /// Tool Analytics Service - Tracks XamlTool and ModelessTool usage
    /// </summary>
    public static class ToolAnalyticsService
    {
        private static readonly ConcurrentQueue<ToolAnalyticsEvent> _eventBuffer = new ConcurrentQueue<ToolAnalyticsEvent>();
        private static Timer _flushTimer;
        private static readonly object _initLock = new object();
        private static bool _isInitialized = false;
        private static string _sessionId;
        private static string _revitVersion;
        private static string _pluginVersion;
        private const int BatchSize = 20;
        private const int FlushIntervalMs = 300000; // 5 minutes

        /// <summary>
        /// Initialize the analytics service
        /// </summary>
        public static void Initialize(string revitVersion)
        {
            if (_isInitialized)
                return;

            lock (_initLock)
            {
                if (_isInitialized)
                    return;

                // The "N" format gives 32 hex digits with no hyphens, and the session id keeps the
                // first 8 of them.
                _sessionId = Guid.NewGuid().ToString("N").Substring(0, 8);
                _revitVersion = revitVersion ?? "Unknown";
                
                // Get plugin version from assembly
                try
                {
                    _pluginVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "1.0.0";
                }
                catch
                {
                    _pluginVersion = "1.0.0";
                }

                // Start flush timer
                _flushTimer = new Timer(FlushTimerCallback, null, FlushIntervalMs, FlushIntervalMs);
                // The flag is set while the lock is still held, so a second caller waiting on the
                // lock returns at the recheck and does not create another session id or timer.
                _isInitialized = true;

                // Log session start
                TrackEvent("ToolAnalyticsService", ToolEventType.SessionStart);
            }
        }

        /// <summary>
        /// Track a tool event
        /// </summary>
        public static void TrackEvent(
            string toolName,
            ToolEventType eventType,
            Dictionary<string, object> eventData = null,
            long? durationMs = null,
            string errorMessage = null)
        {
            // Events tracked before Initialize or after Shutdown are dropped without error.
            if (!_isInitialized)
                return;

            try
            {
                var analyticsEvent = new ToolAnalyticsEvent
                {
                    ToolName = toolName,
                    EventType = (int)eventType,
                    EventData = eventData,
                    DurationMs = durationMs,
                    RevitVersion = _revitVersion,
                    PluginVersion = _pluginVersion,
                    Language = TaldaTix.Properties.Settings.Default.language ?? "en-US",
                    ErrorMessage = errorMessage,
                    SessionId = _sessionId
                };

                _eventBuffer.Enqueue(analyticsEvent);

                // Flush immediately if buffer is full
                if (_eventBuffer.Count >= BatchSize)
                {
                    // The send runs on the thread pool so the calling tool is not blocked by
                    // network I/O.
                    Task.Run(async () => await FlushEvents());
                }
            }
            catch (Exception)
            {
                // Silently fail - analytics should not disrupt user experience
            }
        }

        /// <summary>
        /// Track tool opened
        /// </summary>
        public static void TrackToolOpened(string toolName, Dictionary<string, object> eventData = null)
        {
            TrackEvent(toolName, ToolEventType.ToolOpened, eventData);
        }

        /// <summary>
        /// Track tool completed
        /// </summary>
        public static void TrackToolCompleted(string toolName, long durationMs, Dictionary<string, object> eventData = null)
        {
            TrackEvent(toolName, ToolEventType.ToolCompleted, eventData, durationMs);
        }

        /// <summary>
        /// Track tool cancelled
        /// </summary>
        public static void TrackToolCancelled(string toolName, long durationMs, Dictionary<string, object> eventData = null)
        {
            TrackEvent(toolName, ToolEventType.ToolCancelled, eventData, durationMs);
        }

        /// <summary>
        /// Track tool error
        /// </summary>
        public static void TrackToolError(string toolName, string errorMessage, Dictionary<string, object> eventData = null)
        {
            TrackEvent(toolName, ToolEventType.ToolError, eventData: eventData, errorMessage: errorMessage);
        }

        /// <summary>
        /// Track feature usage
        /// </summary>
        public static void TrackFeatureUsed(string toolName, string featureName, Dictionary<string, object> eventData = null)
        {
            // When the caller passes a dictionary, "Feature" is written into that same dictionary
            // and replaces any existing value under that key.
            var data = eventData ?? new Dictionary<string, object>();
            data["Feature"] = featureName;
            TrackEvent(toolName, ToolEventType.FeatureUsed, data);
        }

        /// <summary>
        /// Timer callback to flush events
        /// </summary>
        private static void FlushTimerCallback(object state)
        {
            Task.Run(async () => await FlushEvents());
        }

        /// <summary>
        /// Flush buffered events to server
        /// </summary>
        public static async Task FlushEvents()
        {
            if (_eventBuffer.IsEmpty)
                return;

            var eventsToSend = new List<ToolAnalyticsEvent>();
            
            // Dequeue up to BatchSize events
            while (eventsToSend.Count < BatchSize && _eventBuffer.TryDequeue(out var evt))
            {
                eventsToSend.Add(evt);
            }

            // The queue can still be empty here if another flush drained it after the IsEmpty
            // check.
            if (eventsToSend.Count == 0)
                return;

            // Send to server
            try
            {
                // Check if we have authentication token
                if (string.IsNullOrEmpty(TaldaTix.Properties.Settings.Default.token))
                {
                    // Not logged in - put events back in queue
                    foreach (var evt in eventsToSend)
                    {
                        // These events go back at the tail behind newer ones, and this path has no
                        // size cap. Events keep building up until a token exists.
                        _eventBuffer.Enqueue(evt);
                    }
                    return;
                }

                var url = $"{UrlPathVariable.mainUrl}/revitplugin/log_tool_analytics";
                var request = new RestRequest(url, Method.Post);
                request.AddHeader("accept", "*/*");
                request.AddJsonBody(new { analytics_events = eventsToSend });

                // An exception here drops the whole batch, because the catch block does not
                // re-queue it.
                var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

                // If failed to send, put events back in queue (limit retries)
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // The count is checked before the batch is re-added. If the buffer already
                    // holds 100 or more events, the failed batch is discarded.
                    if (_eventBuffer.Count < 100) // Limit buffer size
                    {
                        foreach (var evt in eventsToSend)
                        {
                            _eventBuffer.Enqueue(evt);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Silently fail - analytics should not disrupt user experience
                // Don't retry on exceptions to avoid infinite loops
            }
        }

        /// <summary>
        /// Shutdown analytics service
        /// </summary>
        public static void Shutdown()
        {
            if (!_isInitialized)
                return;

            try
            {
                // SessionEnd is queued while _isInitialized is still true. After the flag is
                // cleared it would be ignored.
                TrackEvent("ToolAnalyticsService", ToolEventType.SessionEnd);
                // The timer is stopped before the final flush. The wait of up to 5 seconds covers
                // only one batch of at most BatchSize events.
                _flushTimer?.Dispose();
                _flushTimer = null;

                // Flush remaining events
                Task.Run(async () => await FlushEvents()).Wait(5000);
            }
            catch (Exception)
            {
                // Silently fail
            }
            finally
            {
                // The flag is cleared in finally, so a later Initialize starts a new session with
                // a new id and a new timer.
                _isInitialized = false;
            }
        }
    }

    /// <summary>
    /// Helper class to track tool usage with automatic timing
    /// </summary>
    public class ToolExecutionTracker : IDisposable
    {
        private readonly string _toolName;
        private readonly System.Diagnostics.Stopwatch _stopwatch;
        private readonly Dictionary<string, object> _eventData;
        private bool _completed = false;
        private bool _disposed = false;

        public ToolExecutionTracker(string toolName, Dictionary<string, object> eventData = null)
        {
            _toolName = toolName;
            // The caller's dictionary is kept by reference, and AddEventData writes into it.
            _eventData = eventData ?? new Dictionary<string, object>();
            _stopwatch = System.Diagnostics.Stopwatch.StartNew();
            
            // A copy is passed so that data added later does not change the opened event that is
            // already queued.
            ToolAnalyticsService.TrackToolOpened(toolName, new Dictionary<string, object>(_eventData));
        }

        /// <summary>
        /// Add additional event data
        /// </summary>
        public void AddEventData(string key, object value)
        {
            _eventData[key] = value;
        }

        /// <summary>
        /// Mark tool as completed successfully
        /// </summary>
        public void Complete()
        {
            // Complete, Cancel and Error share this flag, so only the first outcome is reported.
            if (_completed)
                return;

            _completed = true;
            _stopwatch.Stop();
            // The tracker's own dictionary is passed here, not a copy.
            ToolAnalyticsService.TrackToolCompleted(_toolName, _stopwatch.ElapsedMilliseconds, _eventData);
        }

        /// <summary>
        /// Mark tool as cancelled
        /// </summary>
        public void Cancel()
        {
            if (_completed)
                return;

            _completed = true;
            _stopwatch.Stop();
            ToolAnalyticsService.TrackToolCancelled(_toolName, _stopwatch.ElapsedMilliseconds, _eventData);
        }

        /// <summary>
        /// Mark tool as errored
        /// </summary>
        public void Error(string errorMessage)
        {
            if (_completed)
                return;

            _completed = true;
            _stopwatch.Stop();
            ToolAnalyticsService.TrackToolError(_toolName, errorMessage, _eventData);
        }

        /// <summary>
        /// Dispose - will mark as cancelled if not explicitly completed/errored
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            // After Complete, Cancel or Error has run, Dispose sends nothing.
            if (!_completed)
            {
                Cancel();
            }
        }
    }
}
