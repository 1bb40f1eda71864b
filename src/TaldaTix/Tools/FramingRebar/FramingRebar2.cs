/*
 * Places framing rebar on selected beams. PreExecute selects the beams and, in the common command,
 * runs a licence check that may narrow the selection or unlock the advanced beams. Execute wraps
 * ExecuteCore so the log always gets a closing line and is disposed. ExecuteCore reads one canvas
 * section per beam size, shows the window with a preview that runs Post on the first three beams,
 * and on confirmation runs Post on every beam, each in its own SubTransaction under one
 * transaction. Post builds a BeamFrame and places each bar group span by span.
 */
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.View;
using TaldaTix.Tools.FramingRebar.ViewModel;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.Licensing.ViewModel;
using TaldaTix.Tools.RebarPreview;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTixUi = TaldaTix.Controls;

namespace TaldaTix.Tools.FramingRebar
{
    /// <summary>
    /// Framing rebar: per beam and span, the stirrup zones, the top and bottom main layers, the added bars,
    /// the side bars with their links and the flange bars with their ties, as the window sets them.
    /// The common command leaves arc and flanged beams to <see cref="AdvancedFramingRebar"/> unless unlocked.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class FramingRebar2 : TaldaTix.Models.RevitCommand.RevitBaseCommand
    {
        /// <summary>
        /// Set by PreExecute; CheckLicense may replace it with the covered beams only.
        /// </summary>
        private List<Element> selectedElements;
        /// <summary>
        /// Set only by the Unlock choice; it lets IsLicensed pass the beams that need the advanced
        /// command.
        /// </summary>
        private bool licenseUnlocked;
        /// <summary>
        /// Started in PreExecute and disposed on its cancel and error returns and in CheckLicense's
        /// cancel. Otherwise Execute's finally block disposes it.
        /// </summary>
        private RebarLog rebarLog;

        /// <summary>
        /// Only this many beams are built in the 3D preview.
        /// </summary>
        private const int PreviewElementCap = 3;
        /// <summary>
        /// Caps how many beams GetRebarData reads for canvas sections; Post still runs on every
        /// selected beam.
        /// </summary>
        private const int BatchElementCap = 100;
        /// <summary>
        /// Fraction of the span at each end. For a 6 m span the end zones run 0–1.5 m and 4.5–6 m,
        /// and the middle half 1.5–4.5 m.
        /// </summary>
        private const double EndZone = 0.25;

        /// <summary>
        /// A derived command returns true to take the arc and flanged beams and skip the licence
        /// check.
        /// </summary>
        protected virtual bool Advanced => false;
        protected virtual string SelectionKey => Resources.FramingRebar;
        /// <summary>
        /// The argument is whether the beam needs the advanced command. A plain beam passes only in
        /// the common command; an arc or flanged beam passes in the advanced command or after an
        /// unlock. For example, an arc beam in the common command without an unlock gives false and
        /// is skipped.
        /// </summary>
        private bool IsLicensed(bool all) { if (!all) { return !Advanced; } return Advanced || licenseUnlocked; }

        public override IRevitBaseCommandResult PreExecute()
        {
            // The log starts before selection so the cancel and empty cases are recorded too.
            rebarLog = RebarLog.Start(GetType().Name, doc);
            var selection = ElementSelectionHelper.Select(uiDoc, BuiltInCategory.OST_StructuralFraming,
                LanguageModel.Instance.ToolForm.ElementSelectionForm.Beams, SelectionKey);
            if (selection.Cancelled)
            {
                rebarLog.Write("Framing rebar: selection cancelled.");
                // Disposed here because Execute will not run after a cancel.
                rebarLog.Dispose();
                return this.CancelResult();
            }
            selectedElements = selection.Elements;
            rebarLog.Write($"Framing rebar: {selectedElements.Count} beams selected ({string.Join(", ", selectedElements.Select(e => e.Id))}), {selection.SkippedCount} skipped.");
            // An empty selection is an error rather than a cancel.
            if (!selectedElements.Any())
            {
                rebarLog.Dispose();
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }

            // Only the common command checks; a non-null result is the cancel to return.
            if (!Advanced) { var abort = CheckLicense(); if (abort != null) { return abort; } }
            return this.OkResult();
        }

        /// <summary>
        /// Returns null to go on, or a cancel result after disposing the log.
        /// </summary>
        private IRevitBaseCommandResult CheckLicense()
        {
            var covered = new List<Element>();
            var reasons = new List<string>();
            rebarLog.Phase = "Licence check (framing rebar)";
            try
            {
                foreach (var element in selectedElements)
                {
                    FramingGeometry geometry = null;
                    // A beam whose geometry cannot be read, or that is not a family instance, is
                    // counted as covered and left to Post.
                    try { if (element is FamilyInstance instance) { geometry = FramingGeometry.Read(instance, rebarLog); } }
                    catch (Exception) { }
                    if (geometry != null && NeedsAdvanced(geometry)) { reasons.Add(DescribeUnsupported(geometry)); }
                    else { covered.Add(element); }
                }
            }
            finally { rebarLog.Phase = null; }
            // When no beam needs the advanced command, nothing is asked.
            if (!reasons.Any()) { return null; }
            var strings = LicensingText.Strings;
            var choice = MixedSelection.Ask(MixedSelection.ForElements(MixedSelection.CommandName(LanguageModel.Instance.RibbonPanel.StructuralPanel.FramingRebarName), Models.Licensing.ProductKeys.AdvancedFramingRebar, strings.Beams, selectedElements.Count, reasons));
            rebarLog.Write($"{reasons.Count} of {selectedElements.Count} beams need the advanced framing rebar. Choice: {choice}.");
            switch (choice)
            {
                // Keeps only the plain beams; the others drop out of preview, sections and
                // placement.
                case MixedChoice.Rest: selectedElements = covered; return null;
                // Keeps every beam; licenseUnlocked makes IsLicensed pass the advanced ones.
                case MixedChoice.Unlock: licenseUnlocked = true; return null;
                // Any other choice cancels the command.
                default: rebarLog.Dispose(); return this.CancelResult();
            }
        }

        /// <summary>Arc and flanged beams belong to the advanced command.</summary>
        private static bool NeedsAdvanced(FramingGeometry geometry) => geometry.IsArc || geometry.IsFlanged;

        /// <summary>
        /// Rounds to the nearest 10 mm: 299.9 mm gives 29.99, rounded to 30, giving 300. Math.Round
        /// sends midpoints to the even value, so 285 mm gives 280.
        /// </summary>
        private static long Quantify(double feet) => (long)Math.Round(UnitBaseUtils.FtToMm(feet) / 10.0) * 10L;

        /// <summary>
        /// Yields e.g. "300×600", "300×600 T/L" or "300×600 R". GetRebarData uses it as a key, so
        /// beams of equal rounded size and shape share one section.
        /// </summary>
        private static string DescribeSection(FramingGeometry geometry) => $"{Quantify(geometry.B)}×{Quantify(geometry.H)}{(geometry.IsFlanged ? " T/L" : string.Empty)}{(geometry.IsArc ? " R" : string.Empty)}";

        /// <summary>
        /// An arc beam uses the arc text even when it is also flanged.
        /// </summary>
        private static string DescribeUnsupported(FramingGeometry geometry)
        {
            var strings = LicensingText.Strings;
            return string.Format(geometry.IsArc ? strings.ArcBeam : strings.FlangedBeam, $"{Quantify(geometry.B)}×{Quantify(geometry.H)}");
        }

        /// <summary>
        /// The exception is logged and rethrown; the closing line and disposal happen in every
        /// case.
        /// </summary>
        public override IRevitBaseCommandResult Execute()
        {
            try
            {
                return ExecuteCore();
            }
            catch (Exception exception)
            {
                rebarLog?.Error("Unhandled exception while placing framing rebar.", exception);
                throw;
            }
            finally
            {
                rebarLog?.Write("Framing rebar: done.");
                rebarLog?.Dispose();
            }
        }

        private IRevitBaseCommandResult ExecuteCore()
        {
            var viewModel = new FramingRebarViewModel();
            // Sections are read before the window is built, so it opens with them.
            GetRebarData(viewModel);
            var frmFramingRebarMain = new frmFramingRebarMain(viewModel);
            // Only the advanced command changes the window title.
            if (Advanced) { frmFramingRebarMain.Title = LanguageModel.Instance.ToolForm.FramingRebarForm.AdvancedTitle; }
            BindPreview(frmFramingRebarMain.PreviewPanel, viewModel);
            frmFramingRebarMain.ShowDialog();
            rebarLog.Write("Framing rebar: window closed, " + (frmFramingRebarMain.DialogResult == true ? "Create pressed." : "not confirmed."));
            if (frmFramingRebarMain.DialogResult == true)
            {
                // Only confirmation places bars; otherwise the command still returns OK.
                Execute(LanguageModel.Instance.ToolForm.ProgressForm.RebarFraming, element => Post(element, viewModel));
            }
            return this.OkResult();
        }

        private void BindPreview(RebarPreviewPanel panel, FramingRebarViewModel viewModel)
        {
            // The preview is built from the same first three beams as the caption count.
            var previewElements = selectedElements.Take(PreviewElementCap).ToList();
            var hostScene = RebarPreviewBuilder.GetHostScene(previewElements);
            var preview = LanguageModel.Instance.ToolForm.RebarPreview;
            panel.SetTexts(preview.Title, string.Format(preview.Caption, previewElements.Count, selectedElements.Count));
            panel.SetLegend(new[] { (PreviewBarKind.MainBar, preview.MainBars), (PreviewBarKind.Stirrup, preview.Stirrups) });
            // Runs whenever the panel asks for a preview. Post runs inside RebarPreviewCapture,
            // and a beam that throws is logged and skipped so the others still show.
            panel.BuildPreview = () =>
            {
                List<PreviewBar> items;
                try
                {
                    // The phase is cleared in finally even when capture throws.
                    rebarLog.Phase = "3-D preview";
                    items = RebarPreviewCapture.Capture(doc, () =>
                    {
                        foreach (var element in previewElements)
                        {
                            try { Post(element, viewModel); }
                            catch (Exception exception) { rebarLog.Write($"Preview skipped beam {element.Id}: {exception.Message}"); }
                        }
                    });
                }
                finally { rebarLog.Phase = null; }
                return RebarPreviewBuilder.Build(hostScene, items);
            };
        }

        /// <summary>One canvas section per beam size met in the selection.</summary>
        private void GetRebarData(FramingRebarViewModel viewModel)
        {
            // Beams this command will not cover are skipped, and read errors are logged per beam
            // so one bad beam does not empty the list.
            rebarLog.Phase = "Reading the beam sections";
            try
            {
                var sections = new Dictionary<string, BeamCanvasSection>();
                foreach (var element in selectedElements.OfType<FamilyInstance>().Take(BatchElementCap))
                {
                    rebarLog.Element(element);
                    try
                    {
                        var geometry = FramingGeometry.Read(element, rebarLog);
                        // Skips beams the command will not reinforce, so the window shows only
                        // sections that get bars.
                        if (!IsLicensed(NeedsAdvanced(geometry))) { continue; }
                        var key = DescribeSection(geometry);
                        // Three 300×600 beams give one section with Count 3.
                        if (sections.TryGetValue(key, out var existing)) { existing.Count++; continue; }
                        sections[key] = BuildCanvasSection(element, geometry, key);
                    }
                    catch (Exception exception) { rebarLog.Write("Beam skipped while reading its section: " + exception.Message); }
                }
                viewModel.Sections = sections.Values.ToList();
            }
            finally { rebarLog.Phase = null; }
        }

        /// <summary>
        /// Moves the section so its leftmost outline point sits at 0 and flips V as top minus V, so
        /// the canvas y grows downward. An outline spanning U from -0.5 to 0.5 ft gives left -0.5
        /// and a width of 1 ft in mm, and the top point gets y 0.
        /// </summary>
        private static BeamCanvasSection BuildCanvasSection(Element element, FramingGeometry geometry, string key)
        {
            double left = geometry.Outline.Min(p => p.U), top = geometry.Top;
            return new BeamCanvasSection
            {
                Key = key,
                Label = key,
                Count = 1,
                WidthMm = UnitBaseUtils.FtToMm(geometry.Outline.Max(p => p.U) - left),
                HeightMm = UnitBaseUtils.FtToMm(geometry.H),
                CoverTopMm = UnitBaseUtils.FtToMm(RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_TOP)),
                CoverBottomMm = UnitBaseUtils.FtToMm(RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_BOTTOM)),
                CoverSideMm = UnitBaseUtils.FtToMm(RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_OTHER)),
                WebLeftMm = UnitBaseUtils.FtToMm(geometry.WebLeft - left),
                WebRightMm = UnitBaseUtils.FtToMm(geometry.WebRight - left),
                IsFlanged = geometry.IsFlanged,
                Outline = geometry.Outline.Select(p => new System.Windows.Point(UnitBaseUtils.FtToMm(p.U - left), UnitBaseUtils.FtToMm(top - p.V))).ToList()
            };
        }

        /// <summary>
        /// One transaction holds every beam. The progress step is percentage divided by the beam
        /// count, so with 100 and 4 beams each success adds 25; a failed beam adds nothing.
        /// </summary>
        private void Execute(string progressText, Action<Element> action)
        {
            t.Start(progressText);
            double step = progressForm.viewModel.percentage / selectedElements.Count;
            progressForm.Show();
            var failures = new List<string>();
            foreach (var element in selectedElements)
            {
                // A beam that throws rolls back only its own bars, and its id and message are
                // collected.
                using (SubTransaction st = new SubTransaction(doc))
                {
                    st.Start();
                    try
                    {
                        progressForm.viewModel.step = step;
                        action(element);
                        progressForm.viewModel.IncresmentByStep();
                        st.Commit();
                    }
                    catch (Exception exception)
                    {
                        st.RollBack();
                        failures.Add($"{element.Id}: {exception.Message}");
                        rebarLog.Error($"Beam {element.Id} failed.", exception);
                    }
                }
            }
            // All successful beams are committed together after the loop.
            t.Commit();
            progressForm.Close();
            rebarLog.Write($"Framing rebar: {selectedElements.Count - failures.Count}/{selectedElements.Count} beams done.");
            // Lists at most 20 failures, followed by the log file path.
            if (failures.Any()) { TaldaTixUi.BsDialog.Warn(string.Join(Environment.NewLine, failures.Take(20)) + Environment.NewLine + Environment.NewLine + rebarLog.FilePath); }
        }

        /// <summary>
        /// Places the bars of one beam, span by span, as the window set them. A beam the command does not
        /// cover is left alone.
        /// </summary>
        internal void Post(Element element, FramingRebarViewModel viewModel)
        {
            // A non-instance throws; Execute records it as a failure and the preview logs it.
            if (!(element is FamilyInstance beam)) { throw new InvalidOperationException(LanguageModel.Instance.ToolForm.FramingRebarForm.NotRebarHost); }
            var geometry = FramingGeometry.Read(beam, rebarLog);
            // An uncovered beam returns without bars and is not a failure.
            if (!IsLicensed(NeedsAdvanced(geometry)))
            {
                rebarLog?.Write($"Beam {element.Id} ({DescribeSection(geometry)}) is not covered by this command; skipped.");
                return;
            }
            // One frame serves every span of the beam; only Span changes in the loop.
            var frame = new BeamFrame
            {
                Host = element,
                Geometry = geometry,
                CoverTop = RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_TOP),
                CoverBottom = RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_BOTTOM),
                CoverSide = RebarHostUtils.GetCover(element, BuiltInParameter.CLEAR_COVER_OTHER),
                Stirrup = UnitBaseUtils.MmToFt(viewModel.StirrupDiameterMm()),
                ViewModel = viewModel
            };
            foreach (var span in geometry.Spans)
            {
                // The Place methods read the span from the frame, so it must be set first.
                frame.Span = span;
                PlaceStirrups(frame);
                PlaceMainBars(frame);
                PlaceAddedBars(frame);
                PlaceSideBars(frame);
                PlaceFlangeBars(frame);
            }
            rebarLog?.Write($"Beam {element.Id} ({DescribeSection(geometry)}): {geometry.Spans.Count} spans reinforced.");
        }

        /// <summary>Type L: one zone over the span; type L4: the end quarters at spacing 1, the middle half at spacing 2.</summary>
        private void PlaceStirrups(BeamFrame frame)
        {
            // Zone fractions, diameter, spacing, and whether bars sit at the zone's start and end.
            var stirrup = frame.ViewModel.StirrupRebarViewModel;
            int diameter1 = frame.ViewModel.DiameterMm(stirrup.DiameterType1SelectedIndex);
            int diameter2 = frame.ViewModel.DiameterMm(stirrup.DiameterType2SelectedIndex);
            // Index 0 gives one zone over the whole span. Otherwise three zones, where the middle
            // one leaves out its end bars because the end zones already place bars at 0.25 and
            // 0.75.
            var zones = stirrup.StirrupTypeSelectedIndex == 0
                ? new List<(double Start, double End, int Diameter, double Spacing, bool First, bool Last)> { (0, 1, diameter1, stirrup.Type1Spacing, true, true) }
                : new List<(double Start, double End, int Diameter, double Spacing, bool First, bool Last)>
                {
                    (0, EndZone, diameter1, stirrup.Type1Spacing, true, true),
                    (EndZone, 1 - EndZone, diameter2, stirrup.Type2Spacing, false, false),
                    (1 - EndZone, 1, diameter1, stirrup.Type1Spacing, true, true)
                };
            // Stirrup centreline rectangle: with B 300 mm, side cover 25 mm and a 10 mm stirrup,
            // halfWidth is 150 − 25 − 5 = 120 mm.
            double halfWidth = frame.Geometry.B / 2 - frame.CoverSide - frame.Stirrup / 2;
            double top = frame.Geometry.H / 2 - frame.CoverTop - frame.Stirrup / 2;
            double bottom = -frame.Geometry.H / 2 + frame.CoverBottom + frame.Stirrup / 2;
            foreach (var zone in zones)
            {
                // The bar type is looked up or created per zone diameter.
                var type = RebarTypeUtils.GetOrCreateBarType(doc, zone.Diameter);
                IList<Curve> Loop(double t) => Polygon(frame, t, new[] { (-halfWidth, bottom), (halfWidth, bottom), (halfWidth, top), (-halfWidth, top) });
                // Spacing is at least 20 mm, so 0 becomes 20; a zero spacing would make LayOut's
                // arc count infinite.
                LayOut(frame, type, true, Loop, zone.Start, zone.End, UnitBaseUtils.MmToFt(Math.Max(20d, zone.Spacing)), zone.First, zone.Last);
            }
        }

        /// <summary>The top and bottom main layers: each layer a row of bars spread inside the stirrup, over the span.</summary>
        private void PlaceMainBars(BeamFrame frame)
        {
            var main = frame.ViewModel.MainRebarViewModel;
            // Layers index 1 gives two layers, any other index one; each side lists the count and
            // diameter index of layer 1 and layer 2.
            var rows = new[]
            {
                (Top: true, Layers: main.NumberOfLayersTopRebarSelectedIndex == 1 ? 2 : 1,
                    Rows: new[] { (main.TopRebarNumbersLayer1SelectedIndex, main.DiameterTopRebarLayer1SelectedIndex), (main.TopRebarNumbersLayer2SelectedIndex, main.DiameterTopRebarLayer2SelectedIndex) }),
                (Top: false, Layers: main.NumberOfLayersBottomRebarSelectedIndex == 1 ? 2 : 1,
                    Rows: new[] { (main.BottomRebarNumbersLayer1SelectedIndex, main.DiameterBottomRebarLayer1SelectedIndex), (main.BottomRebarNumbersLayer2SelectedIndex, main.DiameterBottomRebarLayer2SelectedIndex) })
            };
            foreach (var side in rows)
            {
                for (int layer = 0; layer < side.Layers; layer++)
                {
                    // The count index is clamped into RebarNumbers: index 7 with 5 entries uses
                    // entry 4, and -1 uses entry 0.
                    int count = main.RebarNumbers[Math.Max(0, Math.Min(main.RebarNumbers.Count - 1, side.Rows[layer].Item1))].Value();
                    int diameter = frame.ViewModel.DiameterMm(side.Rows[layer].Item2);
                    // Main rows run the whole span with no inset.
                    PlaceRow(frame, count, diameter, RowHeight(frame, side.Top, diameter, layer), 0, 0, 1);
                }
            }
        }

        /// <summary>Added top bars over both end quarters, added bottom bars over the middle half.</summary>
        private void PlaceAddedBars(BeamFrame frame)
        {
            // Added top bars form two rows, one per end zone, in layer 1 or, for index 1, layer 2.
            var add = frame.ViewModel.AddRebarViewModel;
            if (add.IsAddTopRebar)
            {
                int count = add.RebarNumbers[Math.Max(0, Math.Min(add.RebarNumbers.Count - 1, add.TopRebarNumbersSelectedIndex))].Value();
                int diameter = frame.ViewModel.DiameterMm(add.DiameterTopRebarSelectedIndex);
                double y = RowHeight(frame, true, diameter, add.AddTopRebarLayerSelectedIndex == 1 ? 1 : 0);
                // The inset narrows the row from each side by the distance from the side face.
                double inset = UnitBaseUtils.MmToFt(add.DistanceFromTopSide);
                PlaceRow(frame, count, diameter, y, inset, 0, EndZone);
                PlaceRow(frame, count, diameter, y, inset, 1 - EndZone, 1);
            }
            if (add.IsAddBottomRebar)
            {
                int count = add.RebarNumbers[Math.Max(0, Math.Min(add.RebarNumbers.Count - 1, add.BottomRebarNumbersSelectedIndex))].Value();
                int diameter = frame.ViewModel.DiameterMm(add.DiameterBottomRebarSelectedIndex);
                // Added bottom bars use the first bottom layer over the middle half only.
                PlaceRow(frame, count, diameter, RowHeight(frame, false, diameter, 0), UnitBaseUtils.MmToFt(add.DistanceFromBottomSide), EndZone, 1 - EndZone);
            }
        }

        /// <summary>Side bars on both web faces between the top and bottom rows; with links across each pair.</summary>
        private void PlaceSideBars(BeamFrame frame)
        {
            var support = frame.ViewModel.SupportRebarViewModel;
            // Disabled side bars, or fewer than one per face, place nothing.
            if (!support.IsSupportRebar || support.SideBarsPerFace < 1) { return; }
            int diameter = frame.ViewModel.DiameterMm(support.DiameterSideRebarSelectedIndex);
            // Bar centre just inside the stirrup: B/2 less cover, stirrup and half the bar.
            double x = frame.Geometry.B / 2 - frame.CoverSide - frame.Stirrup - UnitBaseUtils.MmToFt(diameter) / 2;
            double top = RowHeight(frame, true, diameter, 0), bottom = RowHeight(frame, false, diameter, 0);
            var barType = RebarTypeUtils.GetOrCreateBarType(doc, diameter);
            int linkDiameter = frame.ViewModel.DiameterMm(support.DiameterStirrupSelectedIndex);
            var linkType = RebarTypeUtils.GetOrCreateBarType(doc, linkDiameter);
            for (int k = 1; k <= support.SideBarsPerFace; k++)
            {
                // Spreads bars evenly between the top and bottom rows. With 2 per face, top 250
                // and bottom −250, y is about 83.3 and −83.3.
                double y = top + (bottom - top) * k / (support.SideBarsPerFace + 1);
                foreach (double side in new[] { -x, x })
                {
                    // Each level gets a bar on both faces, over the whole span.
                    Track(frame, RebarTypeUtils.CreateStandardBarFromCurves(doc, barType, frame.Host, Normal(frame), new List<Curve> { Along(frame, side, y, 0, 1) }));
                }
                if (support.IsStirrupRebar)
                {
                    // The link reaches half of bar plus link diameter past the bar centre, e.g. 10
                    // mm for a 12 mm bar and 8 mm link, so it wraps the bar's outer face.
                    double reach = x + UnitBaseUtils.MmToFt(diameter + linkDiameter) / 2;
                    // One set of links per level, laid over the whole span at no less than 20 mm
                    // spacing.
                    LayOut(frame, linkType, false, t => new List<Curve> { Line.CreateBound(At(frame, t, -reach, y), At(frame, t, reach, y)) },
                        0, 1, UnitBaseUtils.MmToFt(Math.Max(20d, support.StirrupSpacing)), true, true);
                }
            }
        }

        /// <summary>Bars along each flange outstand near its top, and ties round each outstand.</summary>
        private void PlaceFlangeBars(BeamFrame frame)
        {
            var flange = frame.ViewModel.FlangeRebarViewModel;
            // Only flanged beams with bars or ties enabled get anything.
            if (!frame.Geometry.IsFlanged || (!flange.IsFlangeBars && !flange.IsFlangeTies)) { return; }
            int barDiameter = frame.ViewModel.DiameterMm(flange.DiameterBarSelectedIndex);
            int tieDiameter = frame.ViewModel.DiameterMm(flange.DiameterTieSelectedIndex);
            double bar = UnitBaseUtils.MmToFt(barDiameter), tie = UnitBaseUtils.MmToFt(tieDiameter);
            foreach (var (outer, inner, flangeTop, flangeBottom) in Outstands(frame.Geometry))
            {
                // +1 for an outstand right of the web centre, −1 for one on the left.
                double direction = Math.Sign(outer - inner);
                // Bars run from just inside the outer edge's cover and tie to half a bar beyond
                // the web face.
                double from = outer - direction * (frame.CoverSide + tie + bar / 2), to = inner + direction * (bar / 2);
                // The row sits below the flange top by cover, tie and half a bar.
                double y = flangeTop - frame.CoverTop - tie - bar / 2;
                if (flange.IsFlangeBars && flange.BarsPerOutstand > 0)
                {
                    var barType = RebarTypeUtils.GetOrCreateBarType(doc, barDiameter);
                    for (int i = 0; i < flange.BarsPerOutstand; i++)
                    {
                        // Spread evenly from one end to the other; a single bar sits midway.
                        double x = flange.BarsPerOutstand > 1 ? from + (to - from) * i / (flange.BarsPerOutstand - 1) : (from + to) / 2;
                        Track(frame, RebarTypeUtils.CreateStandardBarFromCurves(doc, barType, frame.Host, Normal(frame), new List<Curve> { Along(frame, x, y, 0, 1) }));
                    }
                }
                if (flange.IsFlangeTies)
                {
                    // The tie spans from the outer edge less cover to the web face.
                    double o = outer - direction * (frame.CoverSide + tie / 2), n = inner;
                    double up = flangeTop - frame.CoverTop - tie / 2, down = flangeBottom + frame.CoverBottom + tie / 2;
                    // A flange too thin to hold a tie higher than its own diameter is skipped.
                    if (up - down <= tie) { continue; }
                    // Min and Max keep the corners in the same order on either side.
                    LayOut(frame, RebarTypeUtils.GetOrCreateBarType(doc, tieDiameter), true, t => Polygon(frame, t, new[] { (Math.Min(o, n), down), (Math.Max(o, n), down), (Math.Max(o, n), up), (Math.Min(o, n), up) }),
                        0, 1, UnitBaseUtils.MmToFt(Math.Max(20d, flange.TieSpacing)), true, true);
                }
            }
        }

        /// <summary>The outstands of a flanged section relative to the web centre and mid height: outer edge, web face, flange top and bottom.</summary>
        private static IEnumerable<(double Outer, double Inner, double Top, double Bottom)> Outstands(FramingGeometry geometry)
        {
            // Centre of the web and mid height; the results are measured from these.
            double cx = (geometry.WebLeft + geometry.WebRight) / 2, cy = (geometry.Bottom + geometry.Top) / 2;
            // Outline points beyond a web face by more than 1e-6 belong to that side's outstand; a
            // side with none is skipped.
            foreach (var (outside, face) in new[] { (geometry.Outline.Where(p => p.U < geometry.WebLeft - 1e-6).ToList(), geometry.WebLeft), (geometry.Outline.Where(p => p.U > geometry.WebRight + 1e-6).ToList(), geometry.WebRight) })
            {
                if (!outside.Any()) { continue; }
                // The outer edge is the outstand point furthest from the web.
                double outer = face < cx ? outside.Min(p => p.U) : outside.Max(p => p.U);
                yield return (outer - cx, face - cx, outside.Max(p => p.V) - cy, outside.Min(p => p.V) - cy);
            }
        }

        /// <summary>The height (from mid height) of a top or bottom row of the layer, inside the stirrup.</summary>
        private static double RowHeight(BeamFrame frame, bool top, int diameterMm, int layer)
        {
            // Layer 0 puts the bar centre half a diameter inside the stirrup, and each further
            // layer adds one RowPitchMm.
            double inset = UnitBaseUtils.MmToFt(diameterMm / 2d + layer * BeamSectionLayout.RowPitchMm(diameterMm)) + frame.Stirrup;
            // Top rows are measured down from H/2 below the cover; bottom rows up from −H/2.
            return top ? frame.Geometry.H / 2 - frame.CoverTop - inset : -frame.Geometry.H / 2 + frame.CoverBottom + inset;
        }

        /// <summary>A row of bars spread across the web (less the inset on each side) between two fractions of the span.</summary>
        private void PlaceRow(BeamFrame frame, int count, int diameterMm, double y, double inset, double from, double to)
        {
            // A count below 1 places nothing.
            if (count < 1) { return; }
            // Half the width left for bar centres after cover, stirrup, half a bar and the inset.
            double half = frame.Geometry.B / 2 - frame.CoverSide - frame.Stirrup - UnitBaseUtils.MmToFt(diameterMm) / 2 - inset;
            var barType = RebarTypeUtils.GetOrCreateBarType(doc, diameterMm);
            // A straight span takes one set of fixed number over 2 × half, starting at −half. Four
            // bars with half 100 mm sit at −100, −33.3, 33.3 and 100, the same places the loop
            // below gives.
            if (frame.Span is Line && count > 1)
            {
                var rebar = RebarTypeUtils.CreateStandardBarFromCurves(doc, barType, frame.Host, frame.Geometry.Side, new List<Curve> { Along(frame, -half, y, from, to) });
                rebar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(count, 2 * half, true, true, true);
                Track(frame, rebar);
                return;
            }
            // On an arc each bar is separate; a single bar sits on the centreline.
            for (int i = 0; i < count; i++)
            {
                double x = count > 1 ? -half + 2 * half * i / (count - 1) : 0;
                Track(frame, RebarTypeUtils.CreateStandardBarFromCurves(doc, barType, frame.Host, Normal(frame), new List<Curve> { Along(frame, x, y, from, to) }));
            }
        }

        /// <summary>
        /// A stirrup or link repeated along the span between two fractions of it at no more than the spacing:
        /// one set laid out along a straight span, one bar per position round an arc.
        /// </summary>
        private void LayOut(BeamFrame frame, RebarBarType type, bool stirrup, Func<double, IList<Curve>> shape, double from, double to, double spacing, bool first, bool last)
        {
            // Zone length: a 6 m span from 0 to 0.25 gives 1.5 m.
            double length = frame.Span.Length * (to - from);
            // A zero-length zone places nothing.
            if (length <= 0) { return; }
            if (frame.Span is Line)
            {
                var rebar = stirrup
                    ? RebarTypeUtils.CreateStirrupFromCurves(doc, type, frame.Host, frame.Geometry.Axis, shape(from))
                    : RebarTypeUtils.CreateStandardBarFromCurves(doc, type, frame.Host, frame.Geometry.Axis, shape(from));
                rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(spacing, length, true, first, last);
                Track(frame, rebar);
                return;
            }
            // The interval count rounds up, so there are never fewer than one. The 1e-9 keeps 1.5
            // m / 0.15 m from becoming 11 through rounding error, leaving 10 intervals and 11
            // positions.
            int count = Math.Max(1, (int)Math.Ceiling(length / spacing - 1e-9));
            // The end positions are dropped unless first or last asks for them.
            var loops = Enumerable.Range(0, count + 1)
                .Where(i => (i > 0 || first) && (i < count || last))
                .Select(i => CurveLoop.Create(shape(from + (to - from) * i / count)))
                .ToList();
            // A zone with every position dropped creates nothing.
            if (loops.Any()) { Track(frame, RebarTypeUtils.CreateFreeFormBars(doc, type, frame.Host, loops, stirrup)); }
        }

        /// <summary>
        /// The modulo joins the last corner back to the first, so four corners give four lines.
        /// </summary>
        private static IList<Curve> Polygon(BeamFrame frame, double t, IList<(double X, double Y)> corners)
        {
            var points = corners.Select(c => At(frame, t, c.X, c.Y)).ToList();
            return Enumerable.Range(0, points.Count).Select(i => (Curve)Line.CreateBound(points[i], points[(i + 1) % points.Count])).ToList();
        }

        /// <summary>The point of the section at the fraction t of the span, x across (Side) and y up from the span's axis.</summary>
        private static XYZ At(BeamFrame frame, double t, double x, double y)
        {
            // The tangent at the normalised parameter t.
            XYZ tangent = frame.Span.ComputeDerivatives(t, true).BasisX.Normalize();
            // Across the beam is the tangent crossed with Up, so it turns with the span on an arc.
            XYZ side = tangent.CrossProduct(frame.Geometry.Up).Normalize();
            // The span point plus x across and y up.
            return frame.Span.Evaluate(t, true) + side * x + frame.Geometry.Up * y;
        }

        /// <summary>A bar running along the span at x, y between two fractions of it (a line, or an arc round an arc span).</summary>
        private static Curve Along(BeamFrame frame, double x, double y, double from, double to)
        {
            // A straight span gives a line; an arc span gives an arc through the middle fraction
            // as well as both ends.
            return frame.Span is Line
                ? Line.CreateBound(At(frame, from, x, y), At(frame, to, x, y))
                : Arc.Create(At(frame, from, x, y), At(frame, to, x, y), At(frame, (from + to) / 2, x, y));
        }

        /// <summary>The normal of a single bar along the span: across for a straight span, up for an arc.</summary>
        private static XYZ Normal(BeamFrame frame) => frame.Span is Line ? frame.Geometry.Side : frame.Geometry.Up;

        /// <summary>
        /// Applies the window's unobscured and solid choices to the bar in the active view.
        /// </summary>
        private void Track(BeamFrame frame, Rebar rebar)
        {
            var visibility = frame.ViewModel.VisibilityViewSettingsModel;
            RebarTypeUtils.ApplyVisibility(rebar, doc.ActiveView, visibility.SetUnobscuredInView, visibility.SetSolidInView);
        }

        /// <summary>
        /// Per-beam data shared by the Place methods; Span changes for each span.
        /// </summary>
        private class BeamFrame
        {
            public Element Host;
            public FramingGeometry Geometry;
            public Curve Span;
            public double CoverTop;
            public double CoverBottom;
            public double CoverSide;
            /// <summary>
            /// Stirrup diameter in internal units, converted from the window's millimetres.
            /// </summary>
            public double Stirrup;
            public FramingRebarViewModel ViewModel;
        }
    }
}
