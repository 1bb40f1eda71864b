/*
 * Places reinforcement in structural columns that the user picks in the Revit document. PreExecute
 * caches the document's bar, hook and cover types, runs the selection and, for the basic command,
 * lets the user drop or unlock columns whose section is polygonal or slanted. Execute reads each
 * column's section into a view model, merges equal sections by a text key, shows the dialog with a
 * deferred preview of up to three columns, and on confirmation passes every selected column to
 * Post inside its own subtransaction. The render helpers place bars and ties from the column's
 * base point, axis and local X/Y directions, and they get their bar and hook types through
 * GetRebar and GetRebarHookType, which reuse and extend the cached lists. Those lists are re-read
 * after each rollback or preview capture, and the shared log is closed on PreExecute's early exits
 * and at the end of Execute.
 */
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.ColumnRebar.Model;
using TaldaTix.Tools.ColumnRebar.View;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.Licensing.ViewModel;
using TaldaTix.Tools.RebarCanvas;
using TaldaTix.Tools.RebarPreview;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTixUi = TaldaTix.Controls;
using System.Windows;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace TaldaTix.Tools.ColumnRebar
{
    [TransactionAttribute(TransactionMode.Manual)]
    public partial class ColumnRebar : TaldaTix.Models.RevitCommand.RevitBaseCommand
    {
        /// <summary>
        /// Bar types of the document, loaded in PreExecute and extended by GetRebar whenever it
        /// creates a type; GetAllRebarData replaces the list after rollbacks.
        /// </summary>
        private List<RebarBarType> rebarBarTypes;
        /// <summary>
        /// Hook types, cached the same way; GetRebarHookType appends the types it creates.
        /// </summary>
        private List<RebarHookType> rebarHookTypes;
        /// <summary>
        /// Cover types read once in PreExecute; GetAllRebarData does not reload this list.
        /// </summary>
        private List<RebarCoverType> rebarCoverTypes;
        /// <summary>
        /// Columns to process, set from the selection and narrowed by CheckLicense when the user
        /// picks the Rest choice.
        /// </summary>
        private List<Element> selectedElements;
        /// <summary>
        /// Set by the Unlock choice in CheckLicense; IsLicensed then admits polygonal and slanted
        /// sections.
        /// </summary>
        private bool licenseUnlocked;
        /// <summary>
        /// Log shared by every phase, opened in PreExecute and disposed in Execute's finally block
        /// or on PreExecute's early exits.
        /// </summary>
        private RebarLog rebarLog;

        /// <summary>
        /// Only this many of the selected columns, taken from the front of the list, are built for
        /// the preview.
        /// </summary>
        private const int PreviewElementCap = 3;
        /// <summary>
        /// GetRebarData reads sections from at most this many family instances; placement in
        /// Execute still covers every selected element.
        /// </summary>
        private const int BatchElementCap = 100;

        /// <summary>
        /// A derived command that returns true skips CheckLicense, shows the advanced dialog title
        /// and inverts which sections IsLicensed accepts.
        /// </summary>
        protected virtual bool Advanced => false;
        /// <summary>
        /// Key handed to ElementSelectionHelper.Select; a derived command can supply its own.
        /// </summary>
        protected virtual string SelectionKey => "column_rebar_custom";
        /// <summary>
        /// For an ordinary section (all false) only the basic command accepts it; for a polygonal
        /// or slanted section (all true) the advanced command accepts it, and the basic one only
        /// after Unlock. So the basic command offers ordinary sections, plus the others once
        /// unlocked, and the advanced command offers only polygonal or slanted ones.
        /// </summary>
        private bool IsLicensed(bool all) { if (!all) { return !Advanced; } return Advanced || licenseUnlocked; }

        /// <summary>
        /// Prepares the run before any dialog: fills the type caches, starts the log and asks the
        /// user for structural columns; elements the selection helper rejects are only counted in
        /// the log.
        /// </summary>
        public override IRevitBaseCommandResult PreExecute()
        {
            // These caches are what GetRebar and GetRebarHookType search before they create a new
            // type.
            rebarBarTypes = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).ToList().Select(a => (RebarBarType)a).ToList();
            rebarHookTypes = new FilteredElementCollector(doc).OfClass(typeof(RebarHookType)).ToList()
                .Select(a => (RebarHookType)a).ToList();
            rebarCoverTypes = new FilteredElementCollector(doc).OfClass(typeof(RebarCoverType)).ToList()
                .Select(a => (RebarCoverType)a).ToList();

            rebarLog = RebarLog.Start(GetType().Name, doc);
            var selection = ElementSelectionHelper.Select(uiDoc, BuiltInCategory.OST_StructuralColumns,
                TaldaTix.Language.LanguageModel.Instance.ToolForm.ElementSelectionForm.StructuralColumns, SelectionKey);
            // A cancelled pick closes the log here and ends the command with the cancel result.
            if (selection.Cancelled)
            {
                rebarLog.Write($"用户已取消选取（柱钢筋）。");
                rebarLog.Dispose();
                return this.CancelResult();
            }
            selectedElements = selection.Elements;
            rebarLog.Write($"柱钢筋：已选取 {selectedElements.Count} 根柱（{string.Join(", ", selectedElements.Select(e => e.Id))}），弃用 {selection.SkippedCount} 根不支持的构件。");
            // A selection that yields no columns ends with an error code before the dialog opens.
            if (!selectedElements.Any())
            {
                rebarLog.Dispose();
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_STRUCTURAL_COLUMN_BEFORE_RUN);
            }

            // Only the basic command checks licensing; a non-null result from CheckLicense means
            // the user cancelled and is returned unchanged.
            if (!Advanced) { var abort = CheckLicense(); if (abort != null) { return abort; } }
            return this.OkResult();
        }

        /// <summary>
        /// Sorts the selection by geometry: a column that reads as polygonal or slanted adds one
        /// description to reasons, and every other column, including one whose geometry can't be
        /// read or that is not a family instance, goes to the list kept for Rest. With no reasons
        /// it returns null so PreExecute goes on; otherwise the user's answer narrows
        /// selectedElements, unlocks the advanced sections, or cancels.
        /// </summary>
        private IRevitBaseCommandResult CheckLicense()
        {
            var unsupported = new List<Element>();
            var reasons = new List<string>();
            // Phase labels the log entries of this check; the finally block clears it even when a
            // step throws.
            rebarLog.Phase = "准入校核（柱钢筋）";
            try
            {
                foreach (var element in selectedElements)
                {
                    ColumnGeometry geometry = null;
                    // A read failure is swallowed, which leaves geometry null and sends the column
                    // to the kept list.
                    try { if (element is FamilyInstance instance) { geometry = ColumnGeometry.Read(instance, rebarLog); } }
                    catch (Exception) { }
                    if (geometry != null && IsRebarFriendly(geometry)) { reasons.Add(DescribeUnsupported(geometry)); }
                    else { unsupported.Add(element); }
                }
            }
            finally { rebarLog.Phase = null; }
            if (!reasons.Any()) { return null; }
            var strings = LicensingText.Strings;
            // The prompt gets the command name, the product key, the column wording, the total
            // column count and one reason per advanced column.
            var choice = MixedSelection.Ask(MixedSelection.ForElements(MixedSelection.CommandName(TaldaTix.Language.LanguageModel.Instance.RibbonPanel.StructuralPanel.ColumnRebarName), Models.Licensing.ProductKeys.AdvancedColumnRebar, strings.Columns, selectedElements.Count, reasons));
            rebarLog.Write($"超出 1.0 柱钢筋范围（不含 {reasons.Count} 根，共 {selectedElements.Count} 根）。用户选择：{choice}。");
            switch (choice)
            {
                // Rest keeps only the columns that produced no reason; if every column produced
                // one, the list becomes empty.
                case MixedChoice.Rest: selectedElements = unsupported; return null;
                // Unlock keeps every column and makes IsLicensed accept polygonal and slanted
                // sections in GetRebarData.
                case MixedChoice.Unlock: licenseUnlocked = true; return null;
                // Any other answer closes the log and cancels the command.
                default: rebarLog.Dispose(); return this.CancelResult();
            }
        }

        /// <summary>
        /// Builds the line shown for one advanced column, with sizes rounded to 10 mm: circles as D
        /// plus the diameter, all else as B×H, e.g. B 0.5 ft and H 0.25 ft give 150×80. An axis
        /// whose Z part is below 0.999999, about 0.08 degrees off vertical, selects the slanted
        /// text; otherwise more than one loop selects the hollow text, and one loop or none the
        /// polygon text.
        /// </summary>
        private static string DescribeUnsupported(ColumnGeometry geometry)
        {
            var strings = LicensingText.Strings;
            string size = geometry.Shape == ColumnShape.Circle ? $"D{Quantify(2 * geometry.Radius)}" : $"{Quantify(geometry.B)}×{Quantify(geometry.H)}";
            if (Math.Abs(geometry.Axis.Z) < 0.999999) { return string.Format(strings.SlantedSection, size); }
            return string.Format(geometry.Loops != null && geometry.Loops.Count > 1 ? strings.HollowSection : strings.PolygonSection, size);
        }

        /// <summary>
        /// Wraps the dialog and placement so that an uncaught exception is logged before it is
        /// rethrown, and so the closing entry is written and the log disposed whether placement
        /// succeeds or not.
        /// </summary>
        public override IRevitBaseCommandResult Execute()
        {
            try
            {
                return ExecuteCore();
            }
            catch (Exception exception)
            {
                rebarLog?.Error("柱钢筋布置过程中发生未捕获的异常。", exception);
                throw;
            }
            finally
            {
                rebarLog?.Write("柱钢筋：本次布置结束");
                rebarLog?.Dispose();
            }
        }

        /// <summary>
        /// Fills a new view model with the detected sections, opens the modal dialog with its
        /// preview, and runs placement for all selected columns only when the dialog returns true.
        /// </summary>
        private IRevitBaseCommandResult ExecuteCore()
        {
            var viewModel = new ColumnRebarViewModel();
            GetRebarData(viewModel);
            var frmColumnRebarMain =
                new frmColumnRebarMain(viewModel);
            if (Advanced) { frmColumnRebarMain.Title = TaldaTix.Language.LanguageModel.Instance.ToolForm.ColumnRebarForm.AdvancedTitle; }
            BindPreview(frmColumnRebarMain.PreviewPanel, viewModel);
            frmColumnRebarMain.ShowDialog();
            rebarLog.Write("柱钢筋：弹窗已关闭，" + (frmColumnRebarMain.DialogResult == true ? "用户点击了“使用(&U)”" : "用户未确认使用"));
            if (frmColumnRebarMain.DialogResult == true)
            {
                // Each column gets one progress sub-step: progressInit(1) keeps the whole
                // per-column share and addValue advances it once before Post places the bars.
                Execute(viewModel,
                    TaldaTix.Language.LanguageModel.Instance.ToolForm.ProgressForm.RebarColumn,
                    (element, progressInit, addValue) =>
                    {
                        progressInit(1);
                        addValue();
                        Post(element, viewModel);
                    });
            }
            return this.OkResult();
        }

        /// <summary>
        /// Attaches a deferred builder to the panel; nothing is generated until the panel calls
        /// BuildPreview. The caption reports how many of the selected columns are shown, e.g. 3 of
        /// 12.
        /// </summary>
        private void BindPreview(RebarPreviewPanel panel, ColumnRebarViewModel viewModel)
        {
            // The preview list is fixed here and captured by the lambda below, so every rebuild
            // uses the same columns.
            var previewElements = selectedElements.Take(PreviewElementCap).ToList();
            var hostScene = RebarPreviewBuilder.GetHostScene(previewElements);
            var preview = TaldaTix.Language.LanguageModel.Instance.ToolForm.RebarPreview;
            panel.SetTexts(preview.Title, string.Format(preview.Caption, previewElements.Count, selectedElements.Count));
            panel.SetLegend(new[] { (PreviewBarKind.MainBar, preview.MainBars), (PreviewBarKind.Stirrup, preview.Stirrups) });
            panel.BuildPreview = () =>
            {
                List<PreviewBar> items;
                try
                {
                    rebarLog.Phase = "正在采集三维效果图";
                    // Capture runs Post for each preview column through the callback and returns
                    // the collected preview bars; a column that throws is logged and skipped so
                    // the others still appear.
                    items = RebarPreviewCapture.Capture(doc, () =>
                    {
                        foreach (var element in previewElements)
                        {
                            try { Post(element, viewModel); }
                            catch (Exception exception) { rebarLog.Write($"生成预览时跳过柱 {element.Id}：{exception.Message}"); }
                        }
                    });
                    rebarLog.Write($"三维效果图采集完成，共 {items.Count} 根。");
                }
                catch (Exception exception)
                {
                    rebarLog.Error("三维效果图生成失败。", exception);
                    throw;
                }
                finally
                {
                    rebarLog.Phase = null;
                    // Post may have added bar or hook types to the caches during the capture, so
                    // both lists are re-read from the document, even when the capture threw.
                    GetAllRebarData();
                }
                // Combines the host scene of the preview columns with the captured bars into the
                // panel's model.
                return RebarPreviewBuilder.Build(hostScene, items);
            };
        }

        /// <summary>
        /// Turns the selected columns into section choices for the dialog. Columns with the same
        /// DescribeSection key are merged and only counted, so the first column of each key
        /// supplies the cover and the drawing callback. A column that throws is logged and skipped,
        /// and a section that IsLicensed refuses never reaches the view model.
        /// </summary>
        private void GetRebarData(ColumnRebarViewModel viewModel)
        {
            rebarLog.Phase = "识别柱的截面";
            try
            {
                var sections = new Dictionary<string, ColumnSectionChoice>();
                // OfType drops elements that are not family instances before the cap of 100 is
                // applied.
                foreach (var element in selectedElements.OfType<FamilyInstance>().Take(BatchElementCap))
                {
                    // Tags the following log entries with this column.
                    rebarLog.Element(element);
                    try
                    {
                        var geometry = ColumnGeometry.Read(element, rebarLog);
                        // IsLicensed receives whether the section is polygonal or slanted; see the
                        // rule on that method.
                        if (!IsLicensed(IsRebarFriendly(geometry))) { continue; }
                        var key = DescribeSection(geometry);
                        // A repeated key only raises the count of the existing choice and skips
                        // the cover and drawing work.
                        if (sections.TryGetValue(key, out var existing)) { existing.Count++; continue; }
                        var cover = RebarHostUtils.GetCover(element);
                        // H, the extent along geometry.Y in ConvertArcLoopsToCurveLoops, becomes
                        // SizeXMm and B becomes SizeYMm, the same swap BuildCanvasSection makes
                        // when it maps geometry.Y to canvas x.
                        var section = new ColumnSectionChoice
                        {
                            Key = key,
                            Shape = geometry.Shape,
                            SizeXMm = UnitBaseUtils.FtToMm(geometry.H),
                            SizeYMm = UnitBaseUtils.FtToMm(geometry.B),
                            CoverMm = UnitBaseUtils.FtToMm(cover),
                            Count = 1
                        };
                        // The drawing callback is attached only when the shape is not the enum's
                        // default value; it captures geometry and cover, so the canvas is computed
                        // from the view model's settings at the moment it is called.
                        if (geometry.Shape != default(ColumnShape)) { section.Describe = () => BuildCanvasSection(viewModel, geometry, cover); }
                        sections[key] = section;
                        rebarLog.Write($"柱 {key}（ID={element.Id}）：保护层={section.CoverMm.ToString("0.#")}mm");
                    }
                    catch (Exception exception) { rebarLog.Write("读取柱截面时遇到异常（柱被跳过）：" + exception.Message); }
                }
                // Hands the merged choices to the view model; the log line then lists each key
                // with its count, such as a key followed by ×3.
                viewModel.SetSections(sections.Values.ToList());
                rebarLog.Write(sections.Any() ? "刻画结果：" + string.Join(", ", sections.Values.Select(s => $"{s.Key}×{s.Count}")) : "刻画结果：无可识别柱截面");
            }
            finally { rebarLog.Phase = null; }
        }

        /// <summary>
        /// True for a polygonal section or a slanted axis; this is the set CheckLicense reports and
        /// IsLicensed treats as advanced. 0.999999 is the cosine of about 0.08 degrees.
        /// </summary>
        private static bool IsRebarFriendly(ColumnGeometry geometry) => geometry.Shape == ColumnShape.Polygon || Math.Abs(geometry.Axis.Z) < 0.999999;
        /// <summary>
        /// Converts feet to millimetres and rounds to the nearest 10 mm: 0.5 ft is 152.4 mm, 15.24
        /// rounds to 15, giving 150. Section and bar keys use it so near-equal sizes share one key.
        /// </summary>
        private static long Quantify(double feet) => (long)Math.Round(UnitBaseUtils.FtToMm(feet) / 10.0) * 10L;

        /// <summary>
        /// Builds the section key that merges columns in GetRebarData and matches cross ties in
        /// RenderSectionSupportStirrups, so both places get identical text for the same geometry.
        /// Circles key on the rounded diameter, polygons on rounded B×H plus the loop count and
        /// total edge count, and any other shape on rounded B×H.
        /// </summary>
        private static string DescribeSection(ColumnGeometry geometry)
        {
            switch (geometry.Shape)
            {
                case ColumnShape.Circle:
                    return $"圆形 D{Quantify(2 * geometry.Radius)}";
                case ColumnShape.Polygon:
                    return $"多材质柱 {Quantify(geometry.B)}×{Quantify(geometry.H)}（{geometry.Loops.Count} 段{geometry.Loops.Sum(loop => loop.Count())} 边）";
                default:
                    return $"矩形 {Quantify(geometry.B)}×{Quantify(geometry.H)}";
            }
        }

        /// <summary>
        /// Re-reads bar and hook types from the document, replacing caches that may hold types
        /// created inside a rolled-back subtransaction; the cover-type list stays as loaded.
        /// </summary>
        private void GetAllRebarData()
        {
            rebarBarTypes = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().ToList();
            rebarHookTypes = new FilteredElementCollector(doc).OfClass(typeof(RebarHookType)).Cast<RebarHookType>().ToList();
        }

        /// <summary>
        /// Processes every selected column inside one outer step, each in its own subtransaction,
        /// so a failing column loses only its own bars while the others are kept. Failures are
        /// collected, logged with their exceptions, and shown afterwards in one warning with at
        /// most 20 entries plus the log file path.
        /// </summary>
        private void Execute(ColumnRebarViewModel viewModel, string progressText, Action<Element, Action<int>, Action> action)
        {
            t.Start(progressText);
            // Per-column share of the progress bar: the full percentage divided by the column
            // count, e.g. 100 over 4 columns gives 25.
            double step = progressForm.viewModel.percentage / selectedElements.Count;
            progressForm.Show();
            var failures = new List<string>();
            foreach (var element in selectedElements)
            {
                using (SubTransaction st = new SubTransaction(doc))
                {
                    st.Start();
                    try
                    {
                        // The first callback splits the column's share into value sub-steps,
                        // treating anything below 1 as 1; the second advances the bar by one
                        // sub-step.
                        action(element, value => { progressForm.viewModel.step = step / Math.Max(1, value); }, () => { progressForm.viewModel.IncresmentByStep(); });
                        st.Commit();
                    }
                    catch (Exception exception)
                    {
                        // Rolling back discards any types GetRebar or GetRebarHookType created for
                        // this column, so the caches are reloaded before the next column could
                        // reuse them.
                        st.RollBack();
                        GetAllRebarData();
                        failures.Add($"{element.Id}：{exception.Message}");
                        rebarLog.Error($"柱 {element.Id} 钢筋布置失败。", exception);
                    }
                }
            }
            t.Commit();
            progressForm.Close();
            // Successes are counted as the total minus the failures.
            rebarLog.Write($"柱钢筋：布置完成，成功 {selectedElements.Count - failures.Count}/{selectedElements.Count} 根。");
            if (failures.Any()) { TaldaTixUi.BsDialog.Warn(string.Join(Environment.NewLine, failures.Take(20)) + Environment.NewLine + Environment.NewLine + "详细排查记录见 " + rebarLog.FilePath); }
        }

        /// <summary>
        /// Builds a closed rectangular stirrup loop in the plane offset along the axis from the
        /// base: corners at ±x along geometry.X and ±y along geometry.Y, where x = B/2 − cover −
        /// half the larger stirrup diameter and y is the same with H. The line order p1, p3, p2, p4
        /// runs through (+,+), (−,+), (−,−), (+,−), so consecutive lines share ends and close the
        /// loop. Example: B 600 mm, cover 25 mm and 10 mm stirrups give x = 300 − 25 − 5 = 270 mm.
        /// </summary>
        private IList<Curve> ConvertArcLoopsToCurveLoops(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover, double offset)
        {
            double halfRebarDiameter = GetDiameteMaxStirrupOfSupportStirrup(viewModel);
            var pDown = geometry.Base + geometry.Axis * offset;
            double x = geometry.B / 2 - cover - halfRebarDiameter;
            double y = geometry.H / 2 - cover - halfRebarDiameter;

            XYZ p1 = pDown.MoveTo(geometry.X, x).MoveTo(geometry.Y, y);
            XYZ p2 = pDown.MoveTo(geometry.X, -x).MoveTo(geometry.Y, -y);

            XYZ p3 = pDown.MoveTo(geometry.X, -x).MoveTo(geometry.Y, y);
            XYZ p4 = pDown.MoveTo(geometry.X, x).MoveTo(geometry.Y, -y);

            return new List<Curve>() { Line.CreateBound(p1, p3), Line.CreateBound(p3, p2), Line.CreateBound(p2, p4), Line.CreateBound(p4, p1) };
        }

        /// <summary>
        /// Builds a circular stirrup at the given axial offset as two half arcs, 0 to π and π to
        /// 2π, in the geometry's X/Y plane; the radius is the column radius less cover and half the
        /// larger stirrup diameter, e.g. 400 − 30 − 5 = 365 mm.
        /// </summary>
        private IList<Curve> ConvertCircleToCurveLoops(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover, double offset)
        {
            var centerPointDowning = geometry.Base + geometry.Axis * offset;
            double radiusCircle = geometry.Radius - cover - GetDiameteMaxStirrupOfSupportStirrup(viewModel);
            var arc1 = Arc.Create(centerPointDowning, radiusCircle, 0, Math.PI, geometry.X, geometry.Y);
            var arc2 = Arc.Create(centerPointDowning, radiusCircle, Math.PI, Math.PI * 2, geometry.X, geometry.Y);

            return new List<Curve>() { arc1, arc2 };
        }

        /// <summary>
        /// First tries standard stirrup sets without hooks in a nested subtransaction; if Revit
        /// rejects them with an application exception, that subtransaction is left uncommitted, the
        /// caches are reloaded and free-form stirrups are built zone by zone instead. Exceptions of
        /// other types pass to the caller.
        /// </summary>
        private void RenderCircleStirrups(ColumnRebarViewModel viewModel, Element element, ColumnGeometry geometry, double cover)
        {
            try
            {
                using (SubTransaction st = new SubTransaction(doc))
                {
                    st.Start();
                    renderStirrupBarType1(viewModel, doc, element, geometry.Length, geometry.Axis, offset => ConvertCircleToCurveLoops(viewModel, geometry, cover, offset), geometry.Shape, false);
                    st.Commit();
                }
                // Success returns here, so the free-form path below runs only after the standard
                // attempt failed.
                return;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException exception)
            {
                rebarLog.Write($"圆柱箍筋按标准形状创建失败（{exception.GetType().Name}：{exception.Message}），改用自由形式箍筋。");
                // Types created during the failed attempt belonged to the discarded
                // subtransaction, so the caches are refreshed before the free-form bars look them
                // up.
                GetAllRebarData();
            }

            var stirrup = viewModel.StirrupRebarViewModel;
            int diameter1 = viewModel.DiameterMm(stirrup.DiameterType1SelectedIndex);
            int diameter2 = viewModel.DiameterMm(stirrup.DiameterType2SelectedIndex);
            double length = geometry.Length;
            List<(double Start, double End, int Diameter, double Spacing)> zones;
            // A non-zero stirrup type splits the length into a quarter, a half and a quarter, the
            // end zones using the first diameter and spacing and the middle the second; type 0
            // gives one zone over the full length.
            if (stirrup.StirrupTypeSelectedIndex != 0)
            {
                zones = new List<(double Start, double End, int Diameter, double Spacing)>
                {
                    (0d, length / 4, diameter1, stirrup.Type1Spacing),
                    (length / 4, 3 * length / 4, diameter2, stirrup.Type2Spacing),
                    (3 * length / 4, length, diameter1, stirrup.Type1Spacing)
                };
            }
            else
            {
                zones = new List<(double Start, double End, int Diameter, double Spacing)> { (0d, length, diameter1, stirrup.Type1Spacing) };
            }

            for (int i = 0; i < zones.Count; i++)
            {
                var (start, end, diameter, spacing) = zones[i];
                // Intervals in the zone: zone length over the spacing, with the spacing held at 20
                // mm or more, rounded up and at least 1; the 1e-09 keeps an exact multiple from
                // rounding up to one more. Example: a 3000 mm zone at 200 mm spacing gives 15.
                int count = Math.Max(1, (int)Math.Ceiling((end - start) / UnitBaseUtils.MmToFt(Math.Max(20d, spacing)) - 1e-09));
                // Zone 0 takes indices 0 to count, so it has count + 1 loops including both ends;
                // later zones skip index 0 because the zone before already placed a loop at their
                // start. In the example: 16 loops at 0, 200, …, 3000 mm.
                var loops = Enumerable.Range(i != 0 ? 1 : 0, i == 0 ? count + 1 : count)
                    .Select(index => CurveLoop.Create(ConvertCircleToCurveLoops(viewModel, geometry, cover, start + (end - start) * index / count)))
                    .ToList();
                // The bend diameter is the largest main bar diameter for this shape, as in
                // renderStirrupBarType1.
                var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(diameter), UnitBaseUtils.MmToFt(viewModel.MaxMainDiameterMm(geometry.Shape)));
                // All loops of the zone become free-form bars in one call and then get the view
                // visibility settings.
                RebarTypeUtils.ApplyVisibility(RebarTypeUtils.CreateFreeFormBars(doc, rebarType, element, loops, true), doc.ActiveView, viewModel.VisibilityViewSettingsModel.SetUnobscuredInView, viewModel.VisibilityViewSettingsModel.SetSolidInView);
            }
        }

        /// <summary>
        /// Places the main bars of a circular column as straight bars of one type, one per ring
        /// point from GetCenterPointRebarOfPolygonColumnOrCircleColumn; each starts at its point
        /// shifted by pDowning − Base and runs height along the axis.
        /// </summary>
        private void renderMainBarOfType1(ColumnRebarViewModel viewModel, Element element, ColumnGeometry geometry, double cover, XYZ pDowning, double height)
        {
            var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(viewModel.DiameterMm(viewModel.MainRebarViewModel.RoundDiameterSelectedIndex)), null);

            foreach (var centerPoint in GetCenterPointRebarOfPolygonColumnOrCircleColumn(viewModel, geometry, cover))
            {
                // The radial direction crossed with the axis gives the tangent at the bar, which
                // is passed as the bar's plane normal.
                var normalVector = (centerPoint - geometry.Base).Normalize();
                var pDown = centerPoint + (pDowning - geometry.Base);
                IList<Curve> curves = new List<Curve>() { Line.CreateBound(pDown, pDown + geometry.Axis * height) };
                RebarTypeUtils.ApplyVisibility(RebarTypeUtils.CreateStandardBarFromCurves(doc, rebarType, element, normalVector.CrossProduct(geometry.Axis), curves), doc.ActiveView, viewModel.VisibilityViewSettingsModel.SetUnobscuredInView, viewModel.VisibilityViewSettingsModel.SetSolidInView);
            }
        }

        /// <summary>
        /// Places the main bars of a polygonal column, each with the type matching its own diameter
        /// so corner and side bars can differ; every bar starts offset along the axis from its
        /// section point and runs height.
        /// </summary>
        private void RenderMainBarOfType2(ColumnRebarViewModel viewModel, Element element, ColumnGeometry geometry, double cover, double offset, double height)
        {
            var top = GetCenterPointAndRadiusToRenderType2(viewModel, geometry, cover);
            foreach (var item in top)
            {
                var location = item.Point;
                int diameter = item.Diameter;
                var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(diameter), null);
                var height1 = location + geometry.Axis * offset;
                IList<Curve> curves1 = new List<Curve>() { Line.CreateBound(height1, height1 + geometry.Axis * height) };
                RebarTypeUtils.ApplyVisibility(RebarTypeUtils.CreateStandardBarFromCurves(doc, rebarType, element, geometry.X, curves1), doc.ActiveView, viewModel.VisibilityViewSettingsModel.SetUnobscuredInView, viewModel.VisibilityViewSettingsModel.SetSolidInView);
            }
        }

        /// <summary>
        /// Lays out and names the main bars of a polygonal section. Each loop's edges are offset
        /// into the concrete by cover plus GetCoverOfStirrup, and the flag tells OffsetIntoConcrete
        /// whether the loop is not the first one. Each offset edge gets a corner bar at its start
        /// with the corner diameter, then side bars with the side diameter spaced evenly so no gap
        /// exceeds the maximum spacing; the point at the edge's end is left to the next edge.
        /// </summary>
        private List<(string Key, XYZ Point, int Diameter)> GetCenterPointAndRadiusToRenderType2(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover)
        {
            var mainRebar = viewModel.MainRebarViewModel;
            int cornerDiameter = viewModel.DiameterMm(mainRebar.PolygonCornerDiameterSelectedIndex);
            int sideDiameter = viewModel.DiameterMm(mainRebar.PolygonSideDiameterSelectedIndex);
            double maxSpacing = UnitBaseUtils.MmToFt(viewModel.PolygonMaxSpacingMm());
            double inset = cover + GetCoverOfStirrup(viewModel, ColumnShape.Polygon);
            var bars = new List<(string Key, XYZ Point, int Diameter)>();
            var usedKeys = new HashSet<string>();
            for (int i = 0; i < geometry.Loops.Count; i++)
            {
                var corners = geometry.Loops[i].Select(curve => curve.GetEndPoint(0)).ToList();
                foreach (Curve edge in geometry.OffsetIntoConcrete(geometry.Loops[i], inset, i > 0))
                {
                    var start = edge.GetEndPoint(0);
                    var end = edge.GetEndPoint(1);
                    // The original corner nearest the edge start names the edge; its position from
                    // the base is projected on X and Y and rounded, e.g. 0.5 ft and −0.25 ft give
                    // the key 150,-80.
                    var corner = corners.OrderBy(point => point.DistanceTo(start)).First() - geometry.Base;
                    string key = $"{Quantify(corner.DotProduct(geometry.X))},{Quantify(corner.DotProduct(geometry.Y))}";
                    // Corners that round to the same key get an apostrophe appended until the key
                    // is unused, e.g. 150,-80 then 150,-80'.
                    while (!usedKeys.Add(key)) { key += "'"; }
                    // Segments on the edge: 700 mm at 300 mm maximum spacing gives 2.33, rounded
                    // up to 3, so bars sit at 0, 233 and 467 mm; the 1e-06 keeps an exact multiple
                    // from adding one.
                    int count = Math.Max(1, (int)Math.Ceiling(edge.Length / maxSpacing - 1e-06));
                    for (int j = 0; j < count; j++)
                    {
                        // Side bars carry the corner key plus -j, e.g. 150,-80-1.
                        bars.Add((j == 0 ? key : $"{key}-{j}", start + (end - start) * ((double)j / count), j == 0 ? cornerDiameter : sideDiameter));
                    }
                }
            }
            return bars;
        }

        /// <summary>
        /// Builds tie loops for a polygonal section by offsetting every loop into the concrete by
        /// cover plus half the larger stirrup diameter, with index &gt; 0 passed as for the bars.
        /// </summary>
        private List<CurveLoop> GetPolygonTieLoops(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover)
        {
            return geometry.Loops.Select((loop, index) => geometry.OffsetIntoConcrete(loop, cover + GetDiameteMaxStirrupOfSupportStirrup(viewModel), index > 0)).ToList();
        }

        /// <summary>
        /// Spaces a circular column's main bars evenly on a ring starting at the X direction: at
        /// least 3 bars, at radius = column radius − cover − (stirrup diameter + half the largest
        /// main diameter). Example: 8 bars lie 45 degrees apart.
        /// </summary>
        private List<XYZ> GetCenterPointRebarOfPolygonColumnOrCircleColumn(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover)
        {
            int count = Math.Max(3, viewModel.MainRebarViewModel.RoundBarCount);
            double radius = geometry.Radius - cover - GetCoverOfStirrup(viewModel, ColumnShape.Circle);
            return Enumerable.Range(0, count)
                .Select(i => geometry.Base + (geometry.X * Math.Cos(2 * Math.PI * i / count) + geometry.Y * Math.Sin(2 * Math.PI * i / count)) * radius)
                .ToList();
        }

        /// <summary>
        /// Places the cross ties whose section key matches this column's DescribeSection key, using
        /// the named bar positions in bars. An entry is skipped with a log line unless it names 2
        /// to 4 distinct keys that all exist in bars, and skipped silently when
        /// CrossTieGeometry.Around returns null. The log records how many of the matching entries
        /// were placed.
        /// </summary>
        private void RenderSectionSupportStirrups(ColumnRebarViewModel viewModel, Element element, ColumnGeometry geometry, Dictionary<string, (XYZ Point, int Diameter)> bars)
        {
            string sectionKey = DescribeSection(geometry);
            var supportStirrups = viewModel.StirrupRebarViewModel.ListSupportStirrup.Where(a => a.SectionKey == sectionKey).ToList();
            if (!supportStirrups.Any()) { return; }

            int created = 0;
            foreach (var item in supportStirrups)
            {
                var keys = item.Bars;
                if (keys == null || keys.Count < 2 || keys.Count > 4 || keys.Distinct().Count() != keys.Count || !keys.All(bars.ContainsKey))
                {
                    rebarLog.Write("拉筋所选钢筋无效（" + string.Join("、", keys ?? new List<string>()) + "），已跳过。");
                    continue;
                }
                int diameter = viewModel.DiameterMm(item.DiameterSelectedIndex);
                // The tie path is pushed out by half the thickest chosen bar plus half the tie,
                // e.g. 25 and 20 mm bars with an 8 mm tie give 12.5 + 4 = 16.5 mm.
                double offset = UnitBaseUtils.MmToFt(keys.Max(key => bars[key].Diameter) / 2d + diameter / 2d);
                var curves = CrossTieGeometry.Around(keys.Select(key => bars[key].Point).ToList(), offset, geometry.Axis);
                if (curves == null) { continue; }
                var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(diameter), UnitBaseUtils.MmToFt(viewModel.MaxMainDiameterMm(geometry.Shape)));
                var rebar = Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, rebarType, null, null, element, geometry.Axis, curves, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                // Ties repeat over the full column length at the entry's spacing, held at 20 mm or
                // more.
                rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(UnitBaseUtils.MmToFt(Math.Max(20d, item.Spacing)), geometry.Length, true, true, true);
                RebarTypeUtils.ApplyVisibility(rebar, doc.ActiveView, viewModel.VisibilityViewSettingsModel.SetUnobscuredInView, viewModel.VisibilityViewSettingsModel.SetSolidInView);
                created++;
            }
            rebarLog.Write($"截面 {sectionKey} 拉筋：{created}/{supportStirrups.Count} 道已布置。");
        }

        /// <summary>
        /// Produces the 2D drawing data of one section in millimetres: outline, tie loops and main
        /// bars with keys and diameters, computed by the same helpers that place the bars, so the
        /// drawing follows the current view model choices.
        /// </summary>
        private ColumnCanvasSection BuildCanvasSection(ColumnRebarViewModel viewModel, ColumnGeometry geometry, double cover)
        {
            var outline = geometry.Shape == ColumnShape.Circle
                ? SampleCircle(geometry.Base, geometry.Radius, geometry)
                : geometry.Loops[0].Select(curve => curve.GetEndPoint(0)).ToList();
            // maxX and maxY put the canvas origin at the outline's extreme along X and along Y.
            double maxX = outline.Max(point => point.DotProduct(geometry.X));
            double maxY = outline.Max(point => point.DotProduct(geometry.Y));

            // Canvas x is the distance below maxY along geometry.Y and canvas y the distance below
            // maxX along geometry.X, both in mm, so outline points come out non-negative; a point
            // 100 mm short of maxY lands at x = 100.
            System.Windows.Point ToCanvas(XYZ point) => new System.Windows.Point(UnitBaseUtils.FtToMm(maxY - point.DotProduct(geometry.Y)), UnitBaseUtils.FtToMm(maxX - point.DotProduct(geometry.X)));
            List<System.Windows.Point> ToCanvasLoop(List<XYZ> points) => points.Select(ToCanvas).ToList();
            List<List<System.Windows.Point>> ToCanvasLoops(IEnumerable<List<XYZ>> loops) => loops.Select(ToCanvasLoop).ToList();

            if (geometry.Shape == ColumnShape.Circle)
            {
                // Circle bars all use the round diameter and are keyed R0, R1 and so on in ring
                // order.
                int diameter = viewModel.DiameterMm(viewModel.MainRebarViewModel.RoundDiameterSelectedIndex);
                return new ColumnCanvasSection
                {
                    Outline = ToCanvasLoops(new[] { outline }),
                    Ties = ToCanvasLoops(new[] { SampleCircle(geometry.Base, geometry.Radius - cover - GetDiameteMaxStirrupOfSupportStirrup(viewModel), geometry) }),
                    Bars = GetCenterPointRebarOfPolygonColumnOrCircleColumn(viewModel, geometry, cover)
                        .Select((point, index) => CreateSectionBar(ToCanvas(point), "R" + index.ToString(), diameter))
                        .ToList()
                };
            }
            // Polygon drawings show every loop, with bars keyed as
            // GetCenterPointAndRadiusToRenderType2 names them.
            return new ColumnCanvasSection
            {
                Outline = ToCanvasLoops(geometry.Loops.Select(loop => loop.Select(curve => curve.GetEndPoint(0)).ToList())),
                Ties = ToCanvasLoops(GetPolygonTieLoops(viewModel, geometry, cover).Select(loop => loop.Select(curve => curve.GetEndPoint(0)).ToList())),
                Bars = GetCenterPointAndRadiusToRenderType2(viewModel, geometry, cover)
                    .Select(bar => CreateSectionBar(ToCanvas(bar.Point), bar.Key, bar.Diameter))
                    .ToList()
            };
        }

        /// <summary>
        /// Approximates a circle with 64 points at π/32 (5.625 degree) steps in the X/Y plane; the
        /// last point stops one step short of the first.
        /// </summary>
        private static List<XYZ> SampleCircle(XYZ center, double radius, ColumnGeometry geometry)
        {
            return Enumerable.Range(0, 64)
                .Select(i => center + (geometry.X * Math.Cos(Math.PI * i / 32d) + geometry.Y * Math.Sin(Math.PI * i / 32d)) * radius)
                .ToList();
        }

        private static SectionBar CreateSectionBar(System.Windows.Point point, string key, double diameterMm)
        {
            return new SectionBar { Key = key, X = point.X, Y = point.Y, DiameterMm = diameterMm };
        }

        /// <summary>
        /// Places the four corner bars of a rectangular section as separate straight bars of the
        /// main diameter, each running offset along typeY × typeZ. Each corner lies ±(widthBox/2 −
        /// cover − halfRebarDiameter) along typeY and ±(heightBox/2 − cover − halfRebarDiameter)
        /// along typeZ from pDowning, where halfRebarDiameter is the stirrup diameter plus half the
        /// largest main bar; the sign pairs are (+,+), (−,−), (−,+) and (+,−).
        /// </summary>
        private void renderMainBarOfType1(ColumnRebarViewModel viewModel, Document doc, Element element, double widthBox, double heightBox, double cover, double offset,
            XYZ pDowning, XYZ typeY, XYZ typeZ)
        {
            XYZ typeProduct = typeY.CrossProduct(typeZ);
            double halfRebarDiameter = GetCoverOfStirrup(viewModel, ColumnShape.Rectangle);
            var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(viewModel.MainRebarViewModel.Diameters[viewModel.MainRebarViewModel.MainDiameterSelectedIndex].Diameter), null);

            var list = new List<Curve>();
            var leftBottom = pDowning.MoveTo(typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2);
            list.Add(Line.CreateBound(leftBottom, leftBottom.MoveTo(typeProduct, offset)));

            var rightBottom = pDowning.MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, cover + halfRebarDiameter - heightBox / 2);
            list.Add(Line.CreateBound(rightBottom, rightBottom.MoveTo(typeProduct, offset)));

            var leftTop = pDowning.MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2);
            list.Add(Line.CreateBound(leftTop, leftTop.MoveTo(typeProduct, offset)));

            var rightTop = pDowning.MoveTo(-typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, cover + halfRebarDiameter - widthBox / 2);
            list.Add(Line.CreateBound(rightTop, rightTop.MoveTo(typeProduct, offset)));

            foreach (var ll in list)
            {
                IList<Curve> curves = new List<Curve>() { ll };
                var rebar =
                    Rebar.CreateFromCurves(doc, RebarStyle.Standard, rebarType, null, null, element,
                    typeY, curves, RebarHookOrientation.Right, RebarHookOrientation.Right, true, true);

                //https://forums.autodesk.com/t5/revit-api-forum/model-curve-not-display-in-3d-view/td-p/11129527
                if (doc.ActiveView.ViewType is ViewType.ThreeD && viewModel.VisibilityViewSettingsModel.SetUnobscuredInView)
                {
                    // The cast holds because the view type was checked to be 3D just before; no
                    // other visibility setting is applied here.
                    rebar.SetUnobscuredInView((View3D)doc.ActiveView, true);
                }
            }
        }

        /// <summary>
        /// Places the intermediate bars along typeY on the +typeZ and −typeZ faces;
        /// UxNumberOfRebarSelectedIndex is used directly as the bar count per face, and 0 places
        /// none.
        /// </summary>
        private void renderMainBarOfType2(ColumnRebarViewModel viewModel, Document doc, Element element, double widthBox, double heightBox, double cover,
            double offset, XYZ pDowning, XYZ typeY, XYZ typeZ)

        {
            if (viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex is 0) { return; }
            XYZ typeProduct = typeY.CrossProduct(typeZ);
            double halfRebarDiameter = GetCoverOfStirrup(viewModel, ColumnShape.Rectangle);

            var leftBottom = pDowning.MoveTo(typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2);

            var rightBottom = pDowning.MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, cover + halfRebarDiameter - heightBox / 2);

            var leftTop = pDowning.MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2);

            // The pitch is the distance between the (+Y,+Z) and (−Y,+Z) corners divided by count +
            // 1: 500 mm with 3 bars gives 125 mm, so bars sit 125, 250 and 375 mm from the corner.
            double previewValuePlus = leftBottom.DistanceTo(leftTop) / ((double)viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex + 1);

            IList<Curve> curvesUx = new List<Curve>();

            var ptDowningRebarUx = leftBottom.MoveTo(-typeY, previewValuePlus);

            // The first bar starts one pitch from the corner, and the set is laid out along its
            // normal, −typeY.
            curvesUx.Add(Line.CreateBound(ptDowningRebarUx, ptDowningRebarUx.MoveTo(typeProduct, offset)));
            var typeDiamminuteNumberOfRebarUx = GetRebar(doc, UnitBaseUtils.MmToFt(viewModel.MainRebarViewModel.Diameters[viewModel.MainRebarViewModel.UxDiameterSelectedIndex].Diameter), null);
            var rebarUx = Rebar.CreateFromCurves(doc, RebarStyle.Standard, typeDiamminuteNumberOfRebarUx,
                null, null, element, -typeY, curvesUx, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
            // With 2 or more bars the set becomes a fixed number over pitch × (count − 1), 250 mm
            // in the example; a single bar keeps the default layout.
            if (viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex >= 2)
            {
                rebarUx.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex, previewValuePlus * (viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex - 1), true, true, true);
            }

            IList<Curve> curves1 = new List<Curve>();
            // The opposite face starts at the (−Y,−Z) corner and steps toward +typeY.
            var ptDowningRebarUx1 = rightBottom.MoveTo(typeY, previewValuePlus);

            curves1.Add(Line.CreateBound(ptDowningRebarUx1, ptDowningRebarUx1.MoveTo(typeProduct, offset)));

            var rebarUx1 = Rebar.CreateFromCurves(doc, RebarStyle.Standard,
                typeDiamminuteNumberOfRebarUx, null, null, element, typeY, curves1, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);

            if (viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex >= 2)
            {
                rebarUx1.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex, previewValuePlus * (viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex - 1), true, true, true);
            }
            if (viewModel.VisibilityViewSettingsModel.SetUnobscuredInView)
            {
                //https://forums.autodesk.com/t5/revit-api-forum/model-curve-not-display-in-3d-view/td-p/11129527
                if (doc.ActiveView.ViewType is ViewType.ThreeD)
                {
                    rebarUx.SetUnobscuredInView((View3D)doc.ActiveView, true);
                    rebarUx1.SetUnobscuredInView((View3D)doc.ActiveView, true);
                }
            }
        }

        /// <summary>
        /// Same scheme as renderMainBarOfType2 along typeZ with UyNumberOfRebarSelectedIndex: the
        /// pitch divides the distance between the (+Y,+Z) and (+Y,−Z) corners, and both sets, from
        /// the (+Y,+Z) and (−Y,+Z) corners, step toward −typeZ.
        /// </summary>
        private void renderMainBarOfType3(ColumnRebarViewModel viewModel, Document doc, Element element, double widthBox, double heightBox, double cover, double offset, XYZ pDowning, XYZ typeY, XYZ typeZ)
        {
            if (viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex == 0) { return; }
            XYZ typeProduct = typeY.CrossProduct(typeZ);
            double halfRebarDiameter = GetCoverOfStirrup(viewModel, ColumnShape.Rectangle);

            var leftBottom = pDowning.MoveTo(typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2);

            var leftTop = pDowning.MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2);
            var rightTop = pDowning.MoveTo(-typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, cover + halfRebarDiameter - widthBox / 2);

            double previewValuePlus = leftBottom.DistanceTo(rightTop) / ((double)viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex + 1);

            IList<Curve> curvesUx = new List<Curve>();
            var ptDowningRebarUx = leftBottom.MoveTo(-typeZ, previewValuePlus);

            curvesUx.Add(Line.CreateBound(ptDowningRebarUx, ptDowningRebarUx.MoveTo(typeProduct, offset)));
            var typeDiamminuteNumberOfRebarUx = GetRebar(doc, UnitBaseUtils.MmToFt(viewModel.MainRebarViewModel.Diameters[viewModel.MainRebarViewModel.UyDiameterSelectedIndex].Diameter), null);
            var rebarUx = Rebar.CreateFromCurves(doc, RebarStyle.Standard, typeDiamminuteNumberOfRebarUx,
                null, null, element, -typeZ, curvesUx, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
            if (viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex >= 2)
            {
                rebarUx.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex, previewValuePlus * (viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex - 1), true, true, true);
            }
            IList<Curve> curvesUx1 = new List<Curve>();

            var ptDowningRebarUx1 = leftTop.MoveTo(-typeZ, previewValuePlus);

            curvesUx1.Add(Line.CreateBound(ptDowningRebarUx1, ptDowningRebarUx1.MoveTo(typeProduct, offset)));

            var rebarUx1 = Rebar.CreateFromCurves(doc, RebarStyle.Standard,
                typeDiamminuteNumberOfRebarUx, null, null, element, -typeZ, curvesUx1, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
            if (viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex >= 2)
            {
                rebarUx1.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex, previewValuePlus * (viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex - 1), true, true, true);
            }
            if (viewModel.VisibilityViewSettingsModel.SetUnobscuredInView)
            {
                //https://forums.autodesk.com/t5/revit-api-forum/model-curve-not-display-in-3d-view/td-p/11129527
                if (doc.ActiveView.ViewType is ViewType.ThreeD)
                {
                    rebarUx.SetUnobscuredInView((View3D)doc.ActiveView, true);
                    rebarUx1.SetUnobscuredInView((View3D)doc.ActiveView, true);
                }
            }
        }

        /// <summary>
        /// Creates standard stirrup sets from a loop builder createCurves(offset), passing pDowning
        /// on as the bar plane normal. Stirrup type 0 gives one set from the base over the full
        /// height with the first diameter and spacing; otherwise the bottom and top quarters use
        /// the first diameter and spacing and the middle half the second. Example: a height of 4000
        /// mm gives sets starting at 0, 1000 and 3000 mm, 1000, 2000 and 1000 mm long.
        /// </summary>
        private void renderStirrupBarType1(ColumnRebarViewModel viewModel, Document doc, Element element, double height, XYZ pDowning, Func<double, IList<Curve>> createCurves, ColumnShape shape, bool withFiveTwo = true)
        {
            var parameter = new ParameterRebar { Document = doc, Element = element, Normal = pDowning, ViewModel = viewModel };
            var curvesBottom = createCurves(0);
            var curvesMiddle = createCurves(height / 4);
            var curvesTop = createCurves(3 * height / 4);
            var spacing = viewModel.StirrupRebarViewModel.Type1Spacing;
            var spacing2 = viewModel.StirrupRebarViewModel.Type2Spacing;
            var diameter1 = UnitBaseUtils.MmToFt(viewModel.DiameterMm(viewModel.StirrupRebarViewModel.DiameterType1SelectedIndex));
            var diameter2 = UnitBaseUtils.MmToFt(viewModel.DiameterMm(viewModel.StirrupRebarViewModel.DiameterType2SelectedIndex));
            var maximumMain = UnitBaseUtils.MmToFt(viewModel.MaxMainDiameterMm(shape));

            // Both types use the largest main bar diameter as their bend diameter.
            var typeDiamminute1 = GetRebar(doc, diameter1, maximumMain);
            var typeDiamminute2 = GetRebar(doc, diameter2, maximumMain);
            // withFiveTwo selects a 135 degree stirrup hook at both ends; false leaves the bars
            // without hooks, as RenderCircleStirrups asks.
            parameter.HookType = withFiveTwo ? GetRebarHookType(doc, 135) : null;

            if (viewModel.StirrupRebarViewModel.StirrupTypeSelectedIndex == 0)
            {
                renderStirrupTypeOne(typeDiamminute1, curvesBottom, spacing, height, true, ref parameter);
                return;
            }
            renderStirrupTypeOne(typeDiamminute1, curvesBottom, spacing, height / 4, false, ref parameter);
            renderStirrupTypeOne(typeDiamminute2, curvesMiddle, spacing2, height / 2, false, ref parameter);
            renderStirrupTypeOne(typeDiamminute1, curvesTop, spacing, height / 4, false, ref parameter);
        }

        /// <summary>
        /// Places the cross ties of rectangular sections, which are the entries without a section
        /// key. Bar names are grid positions parsed by ColumnSectionLayout and measured from the
        /// (+Y,+Z) corner: x steps toward −typeZ by the Uy pitch and y toward −typeY by the Ux
        /// pitch. Entries rejected by the layout's IsValid are skipped; each remaining tie is
        /// shaped by GetClosestPoints, gets 135 degree hooks and repeats along offset at the
        /// entry's spacing.
        /// </summary>
        private void RenderSupportStirrup(ColumnRebarViewModel viewModel, Document doc, Element element, double widthBox, double heightBox, double cover, double offset, XYZ pDowning, XYZ typeY, XYZ typeZ)
        {
            if (!viewModel.StirrupRebarViewModel.ListSupportStirrup.Any(a => a.SectionKey is null)) { return; }

            XYZ typeProduct = typeY.CrossProduct(typeZ);
            double halfRebarDiameter = GetCoverOfStirrup(viewModel, ColumnShape.Rectangle);

            var leftBottom = pDowning.MoveTo(typeY, -cover - halfRebarDiameter + widthBox / 2).MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2);
            var leftTop = pDowning.MoveTo(typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, -cover - halfRebarDiameter + widthBox / 2);
            var rightTop = pDowning.MoveTo(-typeZ, -cover - halfRebarDiameter + heightBox / 2).MoveTo(-typeY, cover + halfRebarDiameter - widthBox / 2);

            double previewValuePlusUx = leftBottom.DistanceTo(rightTop) / ((double)viewModel.MainRebarViewModel.UyNumberOfRebarSelectedIndex + 1);
            double previewValuePlusUy = leftBottom.DistanceTo(leftTop) / ((double)viewModel.MainRebarViewModel.UxNumberOfRebarSelectedIndex + 1);

            double offsetStirrup = GetDiameteMaxMainOfSupportStirrup2(viewModel) * 2; //this is max diameter of bar

            var sectionLayout = viewModel.SectionLayout();

            foreach (var item in viewModel.StirrupRebarViewModel.ListSupportStirrup.Where(a => a.SectionKey == null))
            {
                if (!sectionLayout.IsValid(item.Bars)) { continue; }
                var bars = new List<XYZ>();
                foreach (var bar in item.Bars)
                {
                    ColumnSectionLayout.TryParse(bar, out var x, out var y);
                    bars.Add(leftBottom.MoveTo(-typeZ, previewValuePlusUx * x).MoveTo(-typeY, previewValuePlusUy * y));
                }
                if (!bars.Any()) { continue; }
                var curves = GetClosestPoints(viewModel, bars, typeProduct);
                var diameterSelectedValue = viewModel.Diameters[item.DiameterSelectedIndex].Value();
                var spacing = item.Spacing;

                var rebarType = GetRebar(doc, UnitBaseUtils.MmToFt(diameterSelectedValue), offsetStirrup);
                var rebarHook = GetRebarHookType(doc, 135);
                // A tie made of several segments uses the Left hook orientation, a single segment
                // the Right one.
                var rebar = curves.Count > 1
                    ? Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, rebarType, rebarHook, rebarHook, element, typeProduct, curves, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true)
                    : Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, rebarType, rebarHook, rebarHook, element, typeProduct, curves, RebarHookOrientation.Right, RebarHookOrientation.Right, true, true);
                // Here offset is the length over which the ties are spread.
                rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(UnitBaseUtils.MmToFt(spacing), offset, true, true, true);

                if (viewModel.VisibilityViewSettingsModel.SetUnobscuredInView)
                {
                    //https://forums.autodesk.com/t5/revit-api-forum/model-curve-not-display-in-3d-view/td-p/11129527
                    if (doc.ActiveView.ViewType is ViewType.ThreeD)
                    {
                        rebar.SetUnobscuredInView((View3D)doc.ActiveView, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a bar type with exactly this model diameter and, when given, this stirrup bend
        /// diameter, searching the cache first. Otherwise it creates a type with a fixed base name,
        /// appending 1, 2 and so on until the name is unused among cached types, and adds it to the
        /// cache so later calls reuse it. Matching uses exact double equality, so equal sizes must
        /// be converted to feet the same way.
        /// </summary>
        private RebarBarType GetRebar(Document doc, double diameter, double? stirrupTieBendDiameter)
        {
            RebarBarType rebarType = null;
            if (stirrupTieBendDiameter.IsNotNull())
            {
                rebarType = rebarBarTypes.FirstOrDefault(a => a.BarModelDiameter == diameter && a.StirrupTieBendDiameter == stirrupTieBendDiameter);
            }
            else
            {
                rebarType = rebarBarTypes.FirstOrDefault(a => a.BarModelDiameter == diameter);
            }

            if (!rebarType.IsNotNull())
            {
                //https://forums.autodesk.com/t5/revit-api-forum/revit-2013-how-to-create-new-rebarbartype/td-p/3504681

                rebarType = RebarBarType.Create(doc);
                string typeName = "TaldaTixLaithongMung";
                for (int i = 1; rebarBarTypes.Any(a => a.Name == typeName); i++) { typeName = "TaldaTixLaithongMung" + i; }
                rebarType.Name = typeName;
                rebarType.BarModelDiameter = diameter;

                if (stirrupTieBendDiameter.IsNotNull())
                {
                    // The bend diameter is never set below the bar diameter: an 8 mm bar with 25
                    // mm requested gets 25, with 6 mm requested gets 8.
                    if (stirrupTieBendDiameter < diameter)
                    {
                        rebarType.StirrupTieBendDiameter = diameter;
                    }
                    else
                    {
                        rebarType.StirrupTieBendDiameter = stirrupTieBendDiameter.Value;
                    }
                }
                rebarBarTypes.Add(rebarType);
            }
            return rebarType;
        }

        /// <summary>
        /// Finds a stirrup-tie hook type with exactly this angle in radians, or creates one with an
        /// extension multiplier of 2 and the stirrup-tie style and caches it for later calls.
        /// </summary>
        private RebarHookType GetRebarHookType(Document doc, double angle)
        {
            RebarHookType rebarHookType = null;
            rebarHookType = rebarHookTypes.FirstOrDefault(a => a.Style == RebarStyle.StirrupTie && a.HookAngle == ConvertToRadians(angle));

            if (!rebarHookType.IsNotNull())
            {
                rebarHookType = RebarHookType.Create(doc, ConvertToRadians(angle), 2);
                rebarHookType.Style = RebarStyle.StirrupTie;
                rebarHookTypes.Add(rebarHookType);
            }
            return rebarHookType;
        }

        /// <summary>
        /// Accepts structural framing and structural columns; direct shapes and elements without a
        /// category are rejected before the category test.
        /// </summary>
        public bool CorrectElement(Element ele)
        {
            bool result = false;
            Category category = ele.Category;
            if (ele is DirectShape) { return result; }
            if (category is null) { return result; }
            if (category.Id.IntValue() == (int)BuiltInCategory.OST_StructuralFraming) { result = true; }
            if (category.Id.IntValue() == (int)BuiltInCategory.OST_StructuralColumns) { result = true; }
            return result;
        }

        /// <summary>
        /// Degrees to radians, e.g. 135 gives 3π/4 ≈ 2.356.
        /// </summary>
        public double ConvertToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }

        /// <summary>
        /// Distance from the cover face to a main bar centre: the whole stirrup diameter plus half
        /// the largest main diameter, e.g. 10 + 25/2 = 22.5 mm, returned in feet.
        /// </summary>
        private double GetCoverOfStirrup(ColumnRebarViewModel viewModel, ColumnShape shape)
        {
            return UnitBaseUtils.MmToFt(viewModel.StirrupDiameterMm() + viewModel.MaxMainDiameterMm(shape) / 2d);
        }

        /// <summary>
        /// Half the larger stirrup diameter plus half the largest of the three main diameters,
        /// returned in feet.
        /// </summary>
        private double GetDiameteMaxMainOfSupportStirrup(ColumnRebarViewModel viewModel)
        {
            var mainType1SelectedValue = viewModel.Diameters[viewModel.MainRebarViewModel.MainDiameterSelectedIndex].Value();
            var mainType2SelectedValue = viewModel.Diameters[viewModel.MainRebarViewModel.UxDiameterSelectedIndex].Value();
            var mainType3SelectedValue = viewModel.Diameters[viewModel.MainRebarViewModel.UyDiameterSelectedIndex].Value();
            var maximum = new List<int>() { mainType1SelectedValue, mainType2SelectedValue, mainType3SelectedValue }.Max();
            var stirrupDiameter1 = viewModel.Diameters[viewModel.StirrupRebarViewModel.DiameterType1SelectedIndex].Value();
            var stirrupDiameter2 = viewModel.Diameters[viewModel.StirrupRebarViewModel.DiameterType2SelectedIndex].Value();

            return UnitBaseUtils.MmToFt(Math.Max(stirrupDiameter1, stirrupDiameter2) / 2) + UnitBaseUtils.MmToFt(maximum / 2);
        }

        /// <summary>
        /// Half the larger of the two stirrup diameters in feet, the inset from the cover face to a
        /// stirrup's centreline.
        /// </summary>
        private double GetDiameteMaxStirrupOfSupportStirrup(ColumnRebarViewModel viewModel)
        {
            var stirrupDiameter1 = viewModel.Diameters[viewModel.StirrupRebarViewModel.DiameterType1SelectedIndex].Value();
            var stirrupDiameter2 = viewModel.Diameters[viewModel.StirrupRebarViewModel.DiameterType2SelectedIndex].Value();

            return UnitBaseUtils.MmToFt(Math.Max(stirrupDiameter1, stirrupDiameter2) / 2);
        }

        /// <summary>
        /// Half the larger of the two side bar diameters, in feet.
        /// </summary>
        private double GetDiameteMaxMainOfSupportStirrup2(ColumnRebarViewModel viewModel)
        {

            var mainType2SelectedValue = viewModel.Diameters[viewModel.MainRebarViewModel.UxDiameterSelectedIndex].Value();
            var mainType3SelectedValue = viewModel.Diameters[viewModel.MainRebarViewModel.UyDiameterSelectedIndex].Value();
            var maximum = new List<int>() { mainType2SelectedValue, mainType3SelectedValue }.Max();


            return UnitBaseUtils.MmToFt(maximum / 2);
        }

        /// <summary>
        /// Turns an ordered list of bar centres into a tie path around them, writing the extended
        /// end points back into points. The first and last points are pushed outward along their
        /// end segments, each segment's ends move away from the points' centre by half of offset,
        /// and a shared corner also moves by the next segment's outward vector so it clears both
        /// bars. The result has one line fewer than the points, plus a closing line when there are
        /// exactly four.
        /// </summary>
        private List<Curve> GetClosestPoints(ColumnRebarViewModel viewModel, List<XYZ> points, XYZ value)
        {
            var curves = new List<Curve>();
            var curves1 = new List<Curve>();

            double diameterMax = GetDiameteMaxMainOfSupportStirrup2(viewModel);
            double diameterResult = GetDiameteMaxStirrupOfSupportStirrup(viewModel);

            // offset is half the larger side bar plus half the larger stirrup, e.g. 10 + 5 = 15 mm
            // for 20 and 10 mm bars.
            double offset = diameterMax + diameterResult;

            XYZ hValue = GeometryBaseUtils.GetVectorFrom2Points(points[0], points[1]);
            points[0] = points[0].MoveTo(-hValue, offset);

            XYZ hValue1 = GeometryBaseUtils.GetVectorFrom2Points(points[points.Count - 2], points[points.Count - 1]);
            points[points.Count - 1] = points[points.Count - 1].MoveTo(hValue1, offset);

            for (int i = 0; i < points.Count; i++) { if (i == points.Count - 1) { break; } curves.Add(Line.CreateBound(points[i], points[i + 1])); }

            var centerPoint = GeometryBaseUtils.CenterPoint(points);
            var listPoints = new List<XYZ>();

            for (int i = 0; i < curves.Count; i++)
            {
                var l = curves[i];
                var vectorToCenterPoint = GeometryBaseUtils.GetVectorFrom2Points(l.Project(centerPoint).XYZPoint, centerPoint);
                // When the centre lies on the segment, as with two bars, the outward vector falls
                // back to the segment direction crossed with value.
                if (vectorToCenterPoint.X == 0 && vectorToCenterPoint.Y == 0 && vectorToCenterPoint.Z == 0) { vectorToCenterPoint = GeometryBaseUtils.GetVectorFrom2Points(l.GetEndPoint(0), l.GetEndPoint(1)).CrossProduct(value); }
                var startPoint = l.GetEndPoint(0).MoveTo(-vectorToCenterPoint, offset / 2);
                var endPoint = l.GetEndPoint(1).MoveTo(-vectorToCenterPoint, offset / 2);

                if (i < curves.Count - 1 && curves.Count != 1)
                {
                    var l2 = curves[i + 1];
                    var vectorToCenterPoint2 = GeometryBaseUtils.GetVectorFrom2Points(l2.Project(centerPoint).XYZPoint, centerPoint);
                    if (vectorToCenterPoint2.X == 0 && vectorToCenterPoint2.Y == 0 && vectorToCenterPoint2.Z == 0) { vectorToCenterPoint2 = GeometryBaseUtils.GetVectorFrom2Points(l2.GetEndPoint(0), l2.GetEndPoint(1)).CrossProduct(value); }

                    endPoint = endPoint.MoveTo(-vectorToCenterPoint2, offset / 2);

                }

                // listPoints takes the first segment's start once and then each segment's end, so
                // it holds one point more than there are segments.
                if (i == 0) { listPoints.Add(startPoint); }
                listPoints.Add(endPoint);

            }

            for (int i = 0; i < listPoints.Count; i++)
            {
                if (i == listPoints.Count - 1)
                {
                    if (points.Count == 4) { curves1.Add(Line.CreateBound(listPoints[i], listPoints[0])); }
                    break;
                }
                curves1.Add(Line.CreateBound(listPoints[i], listPoints[i + 1]));
            }

            return curves1;
        }

        /// <summary>
        /// Creates one stirrup-tie set from the loop curves using the document, host, normal and
        /// hook type carried in parameter, spreads it by maximum spacing over length, and applies
        /// the view settings.
        /// </summary>
        private static Rebar renderStirrupTypeOne(RebarBarType rebarType, IList<Curve> curves, double spacing, double length, bool fullLength, ref ParameterRebar parameter)
        {
            var rebar = Rebar.CreateFromCurves(parameter.Document, RebarStyle.StirrupTie, rebarType, parameter.HookType, parameter.HookType, parameter.Element, parameter.Normal, curves, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
            rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(UnitBaseUtils.MmToFt(spacing), length, true, true, true);
            RebarTypeUtils.ApplyVisibility(rebar, parameter.Document.ActiveView, parameter.ViewModel.VisibilityViewSettingsModel.SetUnobscuredInView, parameter.ViewModel.VisibilityViewSettingsModel.SetSolidInView);
            return rebar;
        }

        /// <summary>
        /// Bundles the values that every stirrup set of renderStirrupBarType1 shares, so they are
        /// built once and passed by reference.
        /// </summary>
        private struct ParameterRebar
        {
            public Document Document;
            public RebarHookType HookType;
            public Element Element;
            public XYZ Normal;
            public ColumnRebarViewModel ViewModel;
        }
    }
}
