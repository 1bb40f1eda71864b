/*
 * Runs wall-sheet preview and creation requests inside Revit's API context, as a Revit external
 * event handler. Attach must supply the document and view model first. RequestPreview and
 * RequestCreate only store settings. Execute takes each pending request once, running creation
 * before preview. Preview computes candidate segments plus existing room triangles and hands them
 * to the view model. Create builds the walls in one transaction with warnings swallowed, reports
 * progress, can join the new walls, and queues a summary message.
 */
using System.Windows;
using System.Windows.Threading;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using TaldaTix.Tools.PlasterPreview;
using TaldaTix.Models.WarningSwallower;

namespace TaldaTix.Tools.WallPlaster;

public class WallPlasterHandler : IExternalEventHandler
{
    /// <summary>
    /// Kept for the handler's lifetime and passed into RoomWallTriangles on every preview; this
    /// class never writes to it directly.
    /// </summary>
    private readonly Dictionary<ElementId, List<XYZ>> _freshTriangles = new();

    private Document _doc;
    private WallPlasterViewModelNew _viewModel;
    /// <summary>
    /// A newer request overwrites an older one, so only the latest settings of each kind reach
    /// Execute.
    /// </summary>
    private WallPlasterSettings _pendingPreview, _pendingCreate;
    private HashSet<string> _pendingLeftOut;

    public void Attach(Document doc, WallPlasterViewModelNew viewModel)
    { _doc = doc; _viewModel = viewModel; }

    public void RequestPreview(WallPlasterSettings settings) => _pendingPreview = settings;

    public void RequestCreate(WallPlasterSettings settings, IEnumerable<string> leftOut)
    { _pendingCreate = settings; _pendingLeftOut = new HashSet<string>(leftOut); }

    public void Execute(UIApplication app)
    {
        // Without Attach, the pending requests are not cleared, so they stay queued for a later
        // Execute.
        if (_doc == null || _viewModel == null) return;

        // The request is cleared before it runs, so one raised while it runs is kept for the next
        // Execute. Create runs first, so a preview in the same call reads the document after the
        // walls exist.
        var create = _pendingCreate; _pendingCreate = null;
        if (create != null) Create(create, _pendingLeftOut);

        var preview = _pendingPreview; _pendingPreview = null;
        if (preview != null) Preview(preview);
    }

    private void Preview(WallPlasterSettings settings)
    {
        try
        {
            var problems = new List<string>();
            var wallType = WallPlasterGeometry.GetWallType(_doc, settings.WallType);
            // A missing wall type, a height of zero or less, or no rooms gives an empty candidate
            // list, but existing triangles are still gathered.
            var candidates = wallType == null || settings.WallHeight <= 0 || settings.Rooms.Count == 0
                ? new List<WallPlasterCandidate>()
                : WallPlasterGeometry.Compute(_doc, settings, wallType, problems);
            var existing = PlasterContext.RoomWallTriangles(
                _doc, settings.Rooms.Select(r => r.RoomId), _freshTriangles);
            _viewModel.OnPreviewReady(candidates, existing, problems);
        }
        catch (Exception ex)
        {
            _viewModel.OnPreviewFailed(ex.Message);
        }
    }

    private void Create(WallPlasterSettings settings, HashSet<string> leftOut)
    {
        try
        {
            var wallType = WallPlasterGeometry.GetWallType(_doc, settings.WallType);
            if (wallType == null)
            {
                _viewModel.MessageQueue?.Enqueue("Wall type not found in this project.");
                return;
            }

            _viewModel.IsProcessing = true;
            _viewModel.CurrentProgress = 0;
            _viewModel.ProgressText = "Building wall sheets...";

            var problems = new List<string>();
            var candidates = WallPlasterGeometry.Compute(_doc, settings, wallType, problems);
            // Left-out candidates are counted for the summary, then dropped. Grouping by room
            // makes one progress step per room.
            var excluded = candidates.Count(c => leftOut.Contains(c.Key));
            var rooms = candidates.Where(c => !leftOut.Contains(c.Key))
                                  .GroupBy(c => c.RoomId).ToList();
            // Kept at least 1 so the progress range is never zero when every segment is left out.
            _viewModel.MaxProgress = Math.Max(1, rooms.Count);
            var created = new List<Wall>();
            // Problems recorded during geometry computation count toward the
            // failed total and lead the user's failure breakdown list.
            int failedSegs = problems.Count;
            // Settings hold millimetres and Revit expects feet, e.g. a height of 2700 / 304.8 ≈
            // 8.86 ft.
            const double FtToMm = 304.8;

            using (var t = new Transaction(_doc, "WallPlaster — build walls"))
            {
                var fho = t.GetFailureHandlingOptions();
                fho.SetFailuresPreprocessor(new WarningSwallower());
                t.SetFailureHandlingOptions(fho);
                t.Start();
                try
                {
                    int step = 0;
                    foreach (var roomGroup in rooms)
                    {
                        _viewModel.ProgressText = "Creating walls: " + roomGroup.First().Label + "...";
                        _viewModel.CurrentProgress = step++;
                        // Pumps the dispatcher at Background priority so the UI can show the
                        // updated progress text before the loop continues.
                        System.Windows.Application.Current?.Dispatcher.Invoke(() => { }, DispatcherPriority.Background);
                        foreach (var c in roomGroup)
                            try
                            {
                                // Each segment has its own try, so one failing wall adds a
                                // labelled problem and the rest are still created.
                                created.Add(Wall.Create(_doc, c.Curve, wallType.Id, c.LevelId,
                                    settings.WallHeight / FtToMm, settings.OffsetFromBase / FtToMm,
                                    false, false));
                            }
                            catch (Exception ex)
                            {
                                problems.Add(c.Label + " — " + ex.Message);
                                failedSegs++;
                            }
                    }
                    // Regenerates before joining so the new walls have current geometry and
                    // bounding boxes.
                    _doc.Regenerate();

                    if (settings.JoinWalls && created.Count > 1)
                    {
                        _viewModel.ProgressText = "Joining walls...";
                        JoinFreestanding(created);
                    }

                    t.Commit();
                }
                catch (Exception ex)
                {
                    // Any error in the loop, regeneration, joining or commit discards every wall
                    // from this run. The return skips the summary, but finally still resets
                    // progress.
                    t.RollBack();
                    _viewModel.MessageQueue?.Enqueue("Failed to create walls: " + ex.Message);
                    return;
                }
            }

            string msg = $"Created {created.Count} gypsum wall sheet(s) in {rooms.Count} room(s).";
            if (excluded > 0) msg += $" ({excluded} segment(s) left out via preview.)";
            // Only the first three problems are quoted; the count covers all of them.
            if (failedSegs > 0) msg += $" ({failedSegs} segment(s) failed: " + string.Join("; ", problems.Take(3));
            _viewModel.MessageQueue?.Enqueue(msg);
            _viewModel.OnCreated();
        }
        catch (Exception ex)
        {
            _viewModel.MessageQueue?.Enqueue("Failed: " + ex.Message);
        }
        finally
        {
            // Also runs after the early return for a missing wall type, so the busy state is
            // always cleared.
            _viewModel.IsProcessing = false;
            _viewModel.ProgressText = "";
            _viewModel.CurrentProgress = 0;
        }
    }

    // Free-standing walls never join each other by default, so allow joins at
    // both ends first, then join any pair whose bounding boxes actually touch.
    private void JoinFreestanding(List<Wall> walls)
    {
        foreach (var w in walls)
            for (int e = 0; e < 2; e++)
                try
                {
                    // Ends 0 and 1 are a wall's two ends; a failure on one end is ignored and the
                    // next is tried.
                    if (!WallUtils.IsWallJoinAllowedAtEnd(w, e)) WallUtils.AllowWallJoinAtEnd(w, e);
                }
                catch { }

        var boxes = walls.Select(w => w.get_BoundingBox(null)).ToList();
        // Each unordered pair is checked once, so the number of checks grows with the square of
        // the wall count.
        for (int i = 0; i < walls.Count; i++)
            for (int j = i + 1; j < walls.Count; j++)
            {
                if (!BoxesOverlap(boxes[i], boxes[j])) continue;
                try
                {
                    if (!JoinGeometryUtils.AreElementsJoined(_doc, walls[i], walls[j]))
                        JoinGeometryUtils.JoinGeometry(_doc, walls[i], walls[j]);
                }
                catch { }
            }
    }

    private static bool BoxesOverlap(BoundingBoxXYZ a, BoundingBoxXYZ b)
    {
        // A missing box counts as overlapping, so the join is still attempted and any error is
        // swallowed by the caller.
        if (a == null || b == null) return true;
        // The tolerance is in Revit internal feet, about 3 mm. For example, a.Max.X = 10 and
        // b.Min.X = 10.005 still count as touching.
        const double tol = 0.01;
        return a.Min.X <= b.Max.X + tol && b.Min.X <= a.Max.X + tol
            && a.Min.Y <= b.Max.Y + tol && b.Min.Y <= a.Max.Y + tol
            && a.Min.Z <= b.Max.Z + tol && b.Min.Z <= a.Max.Z + tol;
    }

    public string GetName() => "TaldaTix WallPlaster";
}
