using System;
using System.Threading.Tasks;

namespace TaldaTix.Tools.Updates;

/// <summary>Called by the application: Begin at Revit's start, End at its close.</summary>
internal static class UpdateStartup
{
    /// <summary>Shows what the last setup did and the update that is ready, then checks for a
    /// newer one in the background (it is shown at the next start).</summary>
    public static void Begin()
    {
        try
        {
            UpdateNotice.ShowSetupResult(UpdateService.TakeSetupResult());

            UpdateService.State state = UpdateService.Load();
            UpdateService.StagedUpdate staged = state.Staged;
            if (staged != null && (staged.Mandatory || staged.Version != state.DeferredVersion))
                UpdateNotice.ShowReady(staged);

            if (!state.ChecksOff)
                Task.Run(() =>
                {
                    try { UpdateService.CheckNow(); }
                    catch (Exception) { }
                });
        }
        catch (Exception)
        {
            // Updates never stop Revit from starting.
        }
    }

    public static void End()
    {
        try
        {
            UpdateService.RunStaged();
        }
        catch (Exception)
        {
        }
    }
}
