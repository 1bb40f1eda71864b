/*
 * Carries one usage record for a tool: its name, an integer event type, optional free-form data,
 * duration and error text, plus Revit, plugin, language and session context.
 */
using System.Collections.Generic;

namespace TaldaTix.HTTPServices.Analytics
{
    public class ToolAnalyticsEvent
    {
        public string ToolName { get; set; }
        public int EventType { get; set; }
        public Dictionary<string, object> EventData { get; set; }
        /// <summary>
        /// Nullable, so events with no measured duration leave it unset.
        /// </summary>
        public long? DurationMs { get; set; }
        public string RevitVersion { get; set; }
        public string PluginVersion { get; set; }
        public string Language { get; set; }
        public string ErrorMessage { get; set; }
        public string SessionId { get; set; }
    }
}
