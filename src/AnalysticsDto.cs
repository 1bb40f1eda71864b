/*
 * Declares seven event kinds, numbered 0 (ToolOpened) to 6 (SessionEnd).
 */
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTPServices.Analytics;

public enum ToolEventType
{
    ToolOpened,
    ToolCompleted,
    ToolCancelled,
    ToolError,
    FeatureUsed,
    SessionStart,
    SessionEnd
}
