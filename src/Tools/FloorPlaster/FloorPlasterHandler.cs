/*
 * Runs floor-plaster preview and floor creation inside Revit's external-event context, acting on
 * requests the view model leaves in fields. Attach must supply the document and view model first,
 * otherwise Execute does nothing. Each Execute takes and clears the pending create request, then
 * the pending preview request, so each request runs once and creation always comes before a queued
 * preview. Both paths compute candidates through FloorPlasterGeometry and report results, progress
 * and errors back to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Models.WarningSwallower;
using TaldaTix.Tools.PlasterPreview;

namespace TaldaTix.Tools.FloorPlaster
{
    public class FloorPlasterHandler : IExternalEventHandler
    {
        private Document _doc;
        private FloorPlasterViewModelNew _vm;

        // room_id → треугольники стен для предпросмотра
        private readonly Dictionary<ElementId, List<XYZ>> _pendingWallTriangles =
            new Dictionary<ElementId, List<XYZ>>();

        /// <summary>
        /// Must be called before any request is served, because Execute returns early while either
        /// field is null.
        /// </summary>
        public void Attach(Document doc, FloorPlasterViewModelNew viewModel)
        {
            _doc = doc;
            _vm = viewModel;
        }

        private FloorPlasterSettings _previewSettings;
        private FloorPlasterSettings _createSettings;
        /// <summary>
        /// Not cleared after Create runs, so it keeps the set from the last RequestCreate call.
        /// </summary>
        private HashSet<string> _createLeftOut;   // ключи помещений к пропуску

        /// <summary>Запрос предпросмотра — выполняется в контексте Revit.</summary>
        public void RequestPreview(FloorPlasterSettings settings)
        {
            _previewSettings = settings;
        }

        /// <summary>Запрос создания — выполняется в контексте Revit.
        /// leftOut — помещения, «оставленные со штукатуркой» (OptionsStep), им перекрытие не делается.</summary>
        public void RequestCreate(FloorPlasterSettings settings, IEnumerable<string> leftOut)
        {
            _createSettings = settings;
            _createLeftOut = new HashSet<string>(leftOut);
        }

        /// <summary>
        /// Each request is read into a local and its field is nulled before the work starts, so a
        /// request set again during the work is kept for the next Execute.
        /// </summary>
        public void Execute(UIApplication app)
        {
            if (_doc == null || _vm == null) return;

            var createReq = _createSettings;
            _createSettings = null;
            if (createReq != null) Create(createReq, _createLeftOut);

            var previewReq = _previewSettings;
            _previewSettings = null;
            if (previewReq != null) Preview(previewReq);
        }

        private void Preview(FloorPlasterSettings s)
        {
            try
            {
                var warnings = new List<string>();
                var floorType = FloorPlasterGeometry.GetFloorType(_doc, s.FloorType);
                // A missing floor type or an empty room list gives an empty candidate list without
                // calling Compute, but wall triangles are still gathered below.
                var items = floorType == null || s.Rooms.Count == 0
                    ? new List<FloorPlasterCandidate>()
                    : FloorPlasterGeometry.Compute(_doc, s, floorType, warnings);

                // The shared triangle dictionary is handed in along with the room ids, so it lives
                // across preview calls.
                var plasterTris = PlasterContext.RoomWallTriangles(
                    _doc, s.Rooms.Select(r => r.RoomId), _pendingWallTriangles);

                _vm.OnPreviewReady(items, plasterTris, warnings);
            }
            catch (Exception ex)
            {
                _vm.OnPreviewFailed(ex.Message);
            }
        }

        private void Create(FloorPlasterSettings s, HashSet<string> leftOut)
        {
            try
            {
                var floorType = FloorPlasterGeometry.GetFloorType(_doc, s.FloorType);
                // Stops before any progress state is set when the floor type cannot be resolved.
                if (floorType == null)
                {
                    _vm.MessageQueue?.Enqueue(Resources.Tools.Tools.FloorPlaster_Revit_typ_stenovogo_materiala_ne_z);
                    return;
                }

                _vm.IsProcessing = true;
                _vm.CurrentProgress = 0;
                _vm.ProgressText = Resources.Tools.Tools.FloorPlaster_Vyrahuntiu_;

                var warnings = new List<string>();
                var items = FloorPlasterGeometry.Compute(_doc, s, floorType, warnings);
                // Candidates whose Key is in leftOut are dropped, so with 10 items and 2 keys left
                // out, skipped is 2 and MaxProgress is 8.
                var candidates = items.Where(i => !leftOut.Contains(i.Key)).ToList();   // OptionsStep: пропуск оставленных
                int skipped = items.Count - candidates.Count;
                // Clamped to 1 so the progress maximum is never zero when every item is skipped.
                _vm.MaxProgress = Math.Max(1, candidates.Count);

                // Converts the millimetre offset to Revit's internal feet; for example, 30 mm
                // becomes 30 / 304.8 ≈ 0.098 ft.
                const double mmPerFt = 304.8;
                int created = 0, openingsFailed = 0;

                using (var tr = new Transaction(_doc, Resources.Tools.Tools.FloorPlaster_Sozdanie_perekrytii))
                {
                    // WarningSwallower is installed as the failures preprocessor for this
                    // transaction before it starts.
                    var failureOptions = tr.GetFailureHandlingOptions();
                    failureOptions.SetFailuresPreprocessor(new WarningSwallower());
                    tr.SetFailureHandlingOptions(failureOptions);
                    tr.Start();

                    try
                    {
                        int progressCounter = 0;
                        foreach (var item in candidates)
                        {
                            _vm.ProgressText = $"{Resources.Tools.Tools.FloorPlaster_Obrabotka}{item.Label}{Resources.Tools.Tools.FloorPlaster_}";
                            _vm.CurrentProgress = progressCounter++;

                            // An empty Invoke at Background priority returns only after queued
                            // higher-priority dispatcher work has run, which lets the progress
                            // text and value update during the loop.
                            System.Windows.Application.Current?.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);

                            try
                            {
                                // внешний контур — создание перекрытия
                                var floor = CreateFloorFromLoop(_doc, item.Loops[0], floorType, item.LevelId);
                                if (floor == null)
                                {
                                    warnings.Add($"{item.Label}{Resources.Tools.Tools.FloorPlaster_creationReturnedNull}");
                                    // A null floor is recorded as a warning and is not counted as
                                    // created.
                                    continue;
                                }

                                // смещение от базовой плоскости
                                var offsetParam = floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                                // The offset is set only when the parameter exists and is
                                // writable, otherwise the floor keeps its default offset.
                                if (offsetParam != null && !offsetParam.IsReadOnly)
                                    offsetParam.Set(s.OffsetFromBase / mmPerFt);

                                // вложенные контуры — проёмы
                                for (int i = 1; i < item.Loops.Count; i++)
                                {
                                    var curveArray = new CurveArray();
                                    foreach (var curve in item.Loops[i]) curveArray.Append(curve);
                                    // Each inner loop becomes an opening cut through the new
                                    // floor, and a failed opening only raises openingsFailed
                                    // without stopping the floor.
                                    try { _doc.Create.NewOpening(floor, curveArray, true); }
                                    catch { openingsFailed++; } // проём вне перекрытия и т.п. — пропускаем
                                }

                                created++;
                            }
                            catch (Exception ex)
                            {
                                // A failure for one item becomes a warning, and the loop continues
                                // with the next item inside the same transaction.
                                warnings.Add($"{item.Label}{Resources.Tools.Tools.FloorPlaster_creationError}{ex.Message}");
                            }
                        }

                        tr.Commit();
                    }
                    catch (Exception ex)
                    {
                        // An error outside the per-item handling rolls back every floor made so
                        // far, and OnCreated is skipped, but finally still resets the progress
                        // state.
                        tr.RollBack();
                        _vm.MessageQueue?.Enqueue(Resources.Tools.Tools.FloorPlaster_Tranzaktsiia_otmenena_oshibka_ + ex.Message);
                        return;
                    }
                }

                var msg = $"{Resources.Tools.Tools.FloorPlaster_Sozdano_perekrytii_}{created}{Resources.Tools.Tools.FloorPlaster_CreatedSuffix}";
                if (skipped > 0) msg += $"{Resources.Tools.Tools.FloorPlaster_Separator}{skipped}{Resources.Tools.Tools.FloorPlaster_Propushcheno_pomescheni_}";
                if (openingsFailed > 0) msg += $"{Resources.Tools.Tools.FloorPlaster_Separator}{openingsFailed}{Resources.Tools.Tools.FloorPlaster_OpeningsFailed}";
                // The warning count covers every warning, but only the first three texts are
                // joined into the message.
                if (warnings.Count > 0) msg += $"{Resources.Tools.Tools.FloorPlaster_Separator}{warnings.Count}{Resources.Tools.Tools.FloorPlaster_Problemy_}{string.Join("; ", warnings.Take(3))}";

                _vm.MessageQueue?.Enqueue(msg);
                _vm.OnCreated();
            }
            catch (Exception ex)
            {
                _vm.MessageQueue?.Enqueue($"{Resources.Tools.Tools.FloorPlaster_Kriticheskaia_oshibka__}{ex.Message}");
            }
            finally
            {
                // Runs on every exit from Create after the try has begun, including the early
                // return for a missing floor type and a rollback.
                _vm.IsProcessing = false;
                _vm.ProgressText = Resources.Tools.Tools.FloorPlaster_Gotovo;
                _vm.CurrentProgress = 0;
            }
        }

        /// <summary>
        /// Builds a single CurveLoop by appending the curves in list order and makes a floor with
        /// no holes; openings are added separately by the caller.
        /// </summary>
        internal static Floor CreateFloorFromLoop(Document _doc, List<Curve> loop, FloorType floorType, ElementId levelId)
        {
            var curveLoop = new CurveLoop();
            foreach (var curve in loop) curveLoop.Append(curve);
            return Floor.Create(_doc, new List<CurveLoop> { curveLoop }, floorType.Id, levelId);
        }

        public string GetName() => Resources.Tools.Tools.FloorPlaster_Floor_Plaster;
    }
}
