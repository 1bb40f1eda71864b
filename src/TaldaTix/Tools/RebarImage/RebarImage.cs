/*
 * Generates a PNG shape image for each distinct rebar shape-and-size group in the selection and
 * assigns it to the REBAR_SHAPE_IMAGE parameter of the bars in that group. Execute reduces the
 * selection to Rebar elements and groups them twice: first by shape family or shape name, then by
 * rounded dimension values, using the RebarShapeCategory overloads and ParameterDimension. It then
 * reads image size, colours, fonts, units and the output folder from frmRebarImage. For each
 * group, one representative bar is measured, scaled into a box and drawn with GDI+, together with
 * dimension and bend-angle text, then saved under a name built from the shape key and its rounded
 * values. A second pass creates or reloads a Revit ImageType for each file name, sets it on every
 * bar mapped to that name, and can delete the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TaldaTix.Extensions;
using TaldaTix.Tools.ProgressForm;

namespace TaldaTix.Tools.RebarImage
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so the command's own code has
    /// to open and close any transaction it needs.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class RebarImage : Models.RevitCommand.RevitBaseCommand
    {
        /// <summary>
        /// No checks run here; the selection is validated inside Execute.
        /// </summary>
        public override Models.RevitCommand.IRevitBaseCommandResult PreExecute()
        {
            return this.OkResult();
        }

        public override Models.RevitCommand.IRevitBaseCommandResult Execute()
        {
            // This is only an initial value: on the accepted-dialog path it is replaced by the
            // dialog's OutputPath before any file is written.
            var OutputPath = doc.PathName.Replace(doc.Title + ".rvt", "export/image");
            bool SaveImage = false;
            var selection = uiDoc.Selection.GetElementIds();

            // Three separate checks return the same error: nothing is selected, no selected
            // element is in the rebar category, or none of those elements is a Rebar object.
            if (!selection.Any())
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN);

            var select = new Autodesk.Revit.DB.FilteredElementCollector(doc, selection)
                .OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Rebar)
                .ToElements().ToList();

            if (!select.Any())
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN);

            // Elements in the rebar category that are not Rebar instances are dropped here.
            var rebar_list = new List<Autodesk.Revit.DB.Structure.Rebar>();
            foreach (var ele in select)
            {
                if (ele is Autodesk.Revit.DB.Structure.Rebar)
                    rebar_list.Add(ele as Autodesk.Revit.DB.Structure.Rebar);
            }

            if (!rebar_list.Any())
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN);

            // The rounding method and increment come from the first rebar only. They are then
            // applied to every bar, both for grouping and for the text used in file names and on
            // the images.
            var rounding = rebar_list.First().GetReinforcementRoundingManager();
            var phuongthuclamtron = rounding.ApplicableSegmentLengthRoundingMethod;
            var solamtron = rounding.ApplicableSegmentLengthRounding;
            // First-level grouping keyed by shape family name, or by shape name when the shape has
            // no family element.
            var shapeTypeAndRebarDic = RebarShapeCategory(rebar_list, doc);

            var rebarImageView = new frmRebarImage();
            rebarImageView.ShowDialog();

            // Nothing is drawn or assigned unless the dialog returns true; otherwise the command
            // simply reports success.
            if (rebarImageView.DialogResult == true)
            {
                int cHeight = rebarImageView.ViewModel.ImageHeight;
                int cWidth = rebarImageView.ViewModel.ImageWidth;
                int cPadding = rebarImageView.ViewModel.ImagePadding;
                // The canvas is enlarged by cPadding, and every drawn coordinate is shifted by
                // cPadding / 2 (integer division), so the margin is split between the two sides.
                // Example: width 1000 and padding 100 give an 1100-wide canvas with content
                // starting at x = 50.
                int cHeight1 = cHeight + cPadding;
                int cWidth1 = cWidth + cPadding;
                int LineWeight = rebarImageView.ViewModel.LineWeight;
                // Only the R, G and B values from the dialog are used, so the pen and the text
                // brush are fully opaque.
                Pen pen = new Pen(
                    Color.FromArgb(rebarImageView.ViewModel.LineColor.R, rebarImageView.ViewModel.LineColor.G, rebarImageView.ViewModel.LineColor.B),
                    LineWeight
                    );
                Brush brush = new SolidBrush(
                    Color.FromArgb(rebarImageView.ViewModel.TextColor.R, rebarImageView.ViewModel.TextColor.G, rebarImageView.ViewModel.TextColor.B)
                    );
                int fontSizeOfDimensionsText = rebarImageView.ViewModel.DimensionsFontSize;
                bool createAngel = rebarImageView.ViewModel.CreateAngelDimensionOrNot;

                int fontSizeOfAngelText = rebarImageView.ViewModel.AngelFontSize;

                // Millimetres per foot. Revit lengths are stored in feet, and multiplying by this
                // gives millimetre numbers, which are also used directly as pixel coordinates
                // after scaling.
                double ft = 304.8;

                OutputPath = rebarImageView.ViewModel.OutputPath;
                SaveImage = rebarImageView.ViewModel.SaveImage;

                // Maps each final image name (pName) to every rebar that should receive that
                // image. The first pass fills it and the second pass consumes it.
                Dictionary<string, List<Autodesk.Revit.DB.Structure.Rebar>> shapeTypeAndRebarConvert = new Dictionary<string, List<Autodesk.Revit.DB.Structure.Rebar>>();
                t.Start("Reading rebars");
                double x = 0;
                // Progress share per shape group. Inside the loop it is split again among the size
                // groups, so each processed size group advances the bar by ytt.
                double y = 100 / shapeTypeAndRebarDic.Count();
                progressForm.Show();
                progressForm.viewModel.setTitle("Reading rebars");
                foreach (var key_shapeTypeAndRebarDic in shapeTypeAndRebarDic)
                {
                    var rebars = key_shapeTypeAndRebarDic.Value;
                    // Second-level grouping within one shape key: bars whose dimension parameters
                    // round to the same first and last values end up in one list.
                    var rebarsConvert = RebarShapeCategory(rebars, phuongthuclamtron, solamtron);
                    int stepc = rebarsConvert.Count();
                    var ytt = y / stepc;
                    var first = rebars.First();
                    var bartype = doc.GetElement(first.GetTypeId()) as Autodesk.Revit.DB.Structure.RebarBarType;
                    // Hook types are read from the first bar of the shape group and reused for
                    // every size group under it. Hook index 0 is the start hook and index 1 is the
                    // end hook.
                    Autodesk.Revit.DB.Structure.RebarHookType rebarHookStart = doc.GetElement(first.GetHookTypeId(0)) as Autodesk.Revit.DB.Structure.RebarHookType;
                    Autodesk.Revit.DB.Structure.RebarHookType rebarHookEnd = doc.GetElement(first.GetHookTypeId(1)) as Autodesk.Revit.DB.Structure.RebarHookType;
                    double hookLengthStart = 0;
                    double hookLengthEnd = 0;
                    if (rebarHookStart != null) {
                        hookLengthStart = bartype.GetHookLength(rebarHookStart.Id);
                    }
                    if (rebarHookEnd != null)
                    {
                        hookLengthEnd = bartype.GetHookLength(rebarHookEnd.Id);
                    }
                    // Each size group produces at most one image, drawn from its first bar.
                    foreach (var rebarConvert in rebarsConvert)
                    {
                        var representRebar = rebarConvert.First();
                        List<DimensionVoiCurveTuongUng> dimVoiCurveTuongUngs = new List<DimensionVoiCurveTuongUng>();
                        IList<Autodesk.Revit.DB.Curve> curveselements = new List<Autodesk.Revit.DB.Curve>();
                        IList<Autodesk.Revit.DB.Curve> curvesForImage = new List<Autodesk.Revit.DB.Curve>();
                        // Dimension entries for the representative bar. Nonzero hook lengths are
                        // appended as entries with a null parameter, and a null parameter later
                        // marks the segments matched to them.
                        var parameterDimension = ParameterDimension(representRebar);
                        RebarParameterAndValues hookstart = new RebarParameterAndValues() { parameter = null, listValue = new List<double> { hookLengthStart } };
                        RebarParameterAndValues hookend = new RebarParameterAndValues() { parameter = null, listValue = new List<double> { hookLengthEnd } };
                        if (hookLengthStart != 0) {
                            parameterDimension.Add(hookstart);
                        }
                        if (hookLengthEnd != 0)
                        {
                            parameterDimension.Add(hookend);
                        }
                        // The image name is the shape key followed by each entry's rounded value,
                        // or by its first and last values when the value varies across bar
                        // positions, with no separators. Example: key S1 with rounded values 1000
                        // and 250 gives S11000250.
                        string pName = key_shapeTypeAndRebarDic.Key;
                        foreach (var rebarParameterAndValue in parameterDimension)
                        {
                            if (rebarParameterAndValue.listValue.Count == 1)
                            {
                                var LamTronParameter = LamTron(rebarParameterAndValue.listValue.First(), phuongthuclamtron, solamtron);
                                pName += LamTronParameter;
                            }
                            else
                            {
                                var LamTronParameterBegin = LamTron(rebarParameterAndValue.listValue.First(), phuongthuclamtron, solamtron);
                                pName += LamTronParameterBegin;
                                var LamTronParameterEnd = LamTron(rebarParameterAndValue.listValue.Last(), phuongthuclamtron, solamtron);
                                pName += LamTronParameterEnd;
                            }
                        }
                        // Dictionary.Add throws on a duplicate name. The catch then merges this
                        // group's bars into the existing entry and skips drawing, because an image
                        // with that name is already produced.
                        try
                        {
                            shapeTypeAndRebarConvert.Add(pName, rebarConvert);
                        }
                        catch { shapeTypeAndRebarConvert[pName].AddRange(rebarConvert); continue; }

                        // Curves are read before any scaling, so lengths, directions and midpoints
                        // reflect the real bar.
                        var tatCaCurve = representRebar.GetCenterlineCurves(false, false, false, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                        curvesForImage = new List<Autodesk.Revit.DB.Curve>();
                        curveselements = new List<Autodesk.Revit.DB.Curve>();
                        // Odd-indexed curves are treated as connectors between segments (they are
                        // later cast to Arc), and even-indexed curves are the segments that
                        // receive dimensions.
                        curveselements = tatCaCurve.Where((c, i) => i % 2 != 0).ToList();
                        curvesForImage = tatCaCurve.Where((c, i) => i % 2 == 0).ToList();
                        for (int i = 0; i < curvesForImage.Count(); i++)
                        {
                            var dimVoiCurveTuongUng = new DimensionVoiCurveTuongUng();
                            var pointstartline = curvesForImage[i].GetEndPoint(0);
                            var pointEndline = curvesForImage[i].GetEndPoint(1);
                            var direction = pointEndline - pointstartline;
                            var xct = (pointstartline.X + pointEndline.X) / 2;
                            var yct = (pointstartline.Y + pointEndline.Y) / 2;
                            var zct = (pointstartline.Z + pointEndline.Z) / 2;
                            var centerpoint = new Autodesk.Revit.DB.XYZ(xct, yct, zct);
                            double lenth = curvesForImage[i].Length;
                            // The matched length is the segment length plus half the length of
                            // every odd curve touching either of its ends. Example: a 0.9 ft
                            // segment with two 0.2 ft bends counts as 1.1 ft.
                            foreach (var tmp in curveselements)
                            {
                                var tmpstart = tmp.GetEndPoint(0);
                                var tmpend = tmp.GetEndPoint(1);
                                if (pointstartline.IsAlmostEqualTo(tmpstart) || pointEndline.IsAlmostEqualTo(tmpstart) || pointstartline.IsAlmostEqualTo(tmpend) || pointEndline.IsAlmostEqualTo(tmpend))
                                    lenth += tmp.Length / 2;
                            }
                            double lt = 0;
                            RebarParameterAndValues paraVal = null;
                            // Picks the entry whose first value is nearest the matched length, and
                            // on a tie the earlier entry stays. Example: 1.1 ft against entries of
                            // 1.0 ft and 2.0 ft selects the 1.0 entry. Hook entries take part in
                            // this choice.
                            for (int j = 0; j < parameterDimension.Count; j++)
                            {
                                double paraAsDouble = parameterDimension[j].listValue.First();
                                double integer = Math.Abs(lenth - paraAsDouble);
                                if (j == 0)
                                {
                                    lt = integer;
                                    paraVal = parameterDimension[j];
                                }
                                if (integer < lt)
                                {
                                    lt = integer;
                                    paraVal = parameterDimension[j];
                                }

                            }
                            // Unit index 0 gives millimetre text through LamTron, and any other
                            // index gives feet-inches text through LamTronFt. Every value of a
                            // varying entry is formatted, not only the first.
                            var dimension = (rebarImageView.ViewModel.SelectedUnitIndex == 0)
                                ? paraVal.listValue.Select(x => LamTron(x, phuongthuclamtron, solamtron)).ToList()
                                : paraVal.listValue.Select(x => LamTronFt(x, phuongthuclamtron)).ToList();
                            dimVoiCurveTuongUng = new DimensionVoiCurveTuongUng
                            {
                                index = i,
                                para = paraVal.parameter,
                                dimension = dimension,
                                direction = direction,
                                centerPoint = centerpoint
                            };
                            // An earlier segment hides this segment's text when all three hold:
                            // its dimension text is identical, it is parallel or antiparallel
                            // (angle rounded to 0 or 180 degrees), and its midpoint lies within
                            // the dimension font size measured in millimetres. Example: two
                            // parallel 500 legs 8 mm apart with font size 10 show the text only
                            // once.
                            if (dimVoiCurveTuongUngs.Any())
                            {
                                var similarity = dimVoiCurveTuongUngs.Where(a => a.dimension.SequenceEqual(dimension)).ToList();//tìm kiếm hình dạng tương tự
                                if (similarity.Any())
                                {
                                    foreach (var similar_dim in similarity)
                                    {
                                        var floatAngle = Math.Abs(Math.Round(similar_dim.direction.AngleTo(direction) * 180 / Math.PI, 2));//Tìm góc tạo giữa vec tơ tương tự và vect tơ hiện tại
                                        if (floatAngle == 0 || floatAngle == 180)
                                        {
                                            if (centerpoint.DistanceTo(similar_dim.centerPoint) * ft <= fontSizeOfDimensionsText)
                                            {
                                                dimVoiCurveTuongUng.createDimensionsText = false;
                                            }
                                        }
                                    }
                                }
                            }
                            dimVoiCurveTuongUngs.Add(dimVoiCurveTuongUng);
                        }
                        try
                        {
                            // Fits the bar into a box of cWidth by cHeight millimetres, converted
                            // to feet, placed at the origin. After this, each foot coordinate
                            // times ft gives a pixel coordinate.
                            representRebar.GetShapeDrivenAccessor().ScaleToBox(new Autodesk.Revit.DB.XYZ(0, 0, 0), new Autodesk.Revit.DB.XYZ(cWidth / ft, 0, 0), new Autodesk.Revit.DB.XYZ(0, cHeight / ft, 0));
                        }
                        catch
                        {
                            // A bar that cannot be scaled gets no image, but its progress share is
                            // still added.
                            x += ytt;
                            progressForm.viewModel.incresment(x);
                            continue;
                        }
                        // The curves are re-read from the scaled bar and the list roles swap here.
                        // curvesForImage now holds the odd-indexed connectors and curveselements
                        // the even-indexed segments, so index i lines up with
                        // dimVoiCurveTuongUngs.
                        var allcurve = representRebar.GetCenterlineCurves(false, false, false, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                        curvesForImage = allcurve.Where((c, i) => i % 2 != 0).ToList();
                        curveselements = allcurve.Where((c, i) => i % 2 == 0).ToList();
                        // Re-read after scaling only to confirm that a segment's matched parameter
                        // still exists. The text itself comes from values captured before scaling,
                        // so it shows real lengths.
                        var parameterDimension_ = ParameterDimension(representRebar);

                        // The model's Y value is used directly as the pixel row, and GDI+ rows
                        // grow downward, so the drawing appears flipped vertically relative to the
                        // model.
                        Bitmap objBitmap = new Bitmap(cWidth1, cHeight1);
                        using (Graphics g = Graphics.FromImage(objBitmap))
                        {
                            g.Clear(Color.White);
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                            for (int i = 0; i < curvesForImage.Count; i++)
                            {
                                StringFormat drawFormat = new StringFormat();
                                drawFormat.Alignment = StringAlignment.Center;
                                // The bend angle is the angle between the center-to-start and
                                // end-to-center vectors, rounded to whole degrees. Angles of 0, 90
                                // and 180 get no label, and any other label is anchored at the arc
                                // center.
                                if (createAngel)
                                {
                                    var AngelLine1 = (curvesForImage[i] as Autodesk.Revit.DB.Arc).Center - curvesForImage[i].GetEndPoint(0);
                                    var AngelLine2 = curvesForImage[i].GetEndPoint(1) - (curvesForImage[i] as Autodesk.Revit.DB.Arc).Center;
                                    var Alphaffloat = Math.Round(AngelLine1.AngleTo(AngelLine2) * 180 / Math.PI, 0);
                                    if (Alphaffloat.ToString() != "90" && Alphaffloat.ToString() != "0" && Alphaffloat.ToString() != "180")
                                    {
                                        g.DrawString(Alphaffloat.ToString() + " \u00b0", new Font("Times New Roman", fontSizeOfAngelText), brush, new PointF(Convert.ToSingle((curvesForImage[i] as Autodesk.Revit.DB.Arc).Center.X * ft + cPadding / 2), Convert.ToSingle((curvesForImage[i] as Autodesk.Revit.DB.Arc).Center.Y * ft) + cPadding / 2), drawFormat);
                                    }
                                }

                                // Tessellated points are mapped to pixels with the same scale and
                                // half-padding offset as everything else, then joined by a
                                // cardinal spline.
                                IList<Autodesk.Revit.DB.XYZ> tessellatedPointsOfCurve = curvesForImage[i].Tessellate();
                                List<PointF> tessellatedPointsOfCurveFloat = new List<PointF>();
                                for (int i1 = 0; i1 < tessellatedPointsOfCurve.Count(); i1++)
                                {
                                    var point = tessellatedPointsOfCurve[i1];
                                    tessellatedPointsOfCurveFloat.Add(new PointF(Convert.ToSingle(point.X * ft + cPadding / 2), Convert.ToSingle(point.Y * ft + cPadding / 2)));
                                }
                                g.DrawCurve(pen, tessellatedPointsOfCurveFloat.ToArray());
                            }
                            for (int i = 0; i < curveselements.Count(); i++)
                            {
                                StringFormat stringFormat = new StringFormat
                                {
                                    Alignment = StringAlignment.Center
                                };
                                // The text stays "hook" only when a segment matched a real
                                // parameter that is no longer found after scaling. Hook entries
                                // have a null parameter, take the else branch, and show their
                                // length.
                                string dimensionText = "hook";


                                // Finds the record computed before scaling for the same even-curve
                                // index.
                                var dimVoiCurveTuongUng = dimVoiCurveTuongUngs.Where(a => a.index == i).FirstOrDefault();
                                if (dimVoiCurveTuongUng.para is not null)
                                {
                                    var matchParameter =
                                        parameterDimension_.Where(a => a.parameter.Id == dimVoiCurveTuongUng.para.Id).
                                        FirstOrDefault();
                                    if (matchParameter != null)
                                    {
                                        // A single value is shown as plain text, while several
                                        // values are shown as "first ~ last", for example 1000 ~
                                        // 1200.
                                        if (representRebar.Id == rebarConvert.First().Id)
                                        {
                                            if (dimVoiCurveTuongUng.dimension.Count() == 1)
                                            {
                                                dimensionText =
                                                    dimVoiCurveTuongUng.dimension.First();
                                            }
                                            else
                                            {
                                                dimensionText =
                                                    dimVoiCurveTuongUng.dimension.First() +
                                                    " ~ " +
                                                    dimVoiCurveTuongUng.dimension.Last();
                                            }
                                        }
                                        else
                                        {
                                            var matchParameterValueLamTron =
                                            matchParameter.listValue.
                                                Select(a => LamTron(a, phuongthuclamtron, solamtron)).
                                                ToList();
                                            if (matchParameterValueLamTron.Count() == 1)
                                            {
                                                dimensionText =
                                                    dimVoiCurveTuongUng.dimension.First();
                                            }
                                            else
                                            {
                                                dimensionText =
                                                dimVoiCurveTuongUng.dimension.First() +
                                                " ~ " +
                                                dimVoiCurveTuongUng.dimension.Last();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    dimensionText = dimVoiCurveTuongUng.dimension.First();
                                }
                                var point1 = curveselements[i].GetEndPoint(0);
                                var point2 = curveselements[i].GetEndPoint(1);
                                var direction = point2 - point1;
                                // This is the segment's perpendicular in the XY plane; the sign of
                                // its Y component decides which way rotated text faces.
                                var vectorXVuong = direction.CrossProduct(Autodesk.Revit.DB.XYZ.BasisZ);
                                double textX = (point1.X + point2.X) / 2;
                                double textY = (point1.Y + point2.Y) / 2;

                                // The angle from the segment to the X axis about Z, in degrees
                                // rounded to 2 places. Text whose value prints as exactly 0 or 90
                                // is drawn unrotated; every other segment goes through the rotated
                                // branch.
                                var angleBetweenRebarAndX = Math.Round(direction.AngleOnPlaneTo(new Autodesk.Revit.DB.XYZ(1, 0, 0), new Autodesk.Revit.DB.XYZ(0, 0, 1)) * 180 / Math.PI, 2);
                                if (angleBetweenRebarAndX.ToString() == "90" || angleBetweenRebarAndX.ToString() == "0")
                                {
                                    if (curveselements is Autodesk.Revit.DB.Line)
                                    {
                                        g.DrawLine(pen,
                                        Convert.ToSingle(point1.X * ft + cPadding / 2),
                                        Convert.ToSingle(point1.Y * ft + cPadding / 2),
                                        Convert.ToSingle(point2.X * ft + cPadding / 2),
                                        Convert.ToSingle(point2.Y * ft + cPadding / 2));
                                    }
                                    else
                                    {
                                        IList<Autodesk.Revit.DB.XYZ> tessellatedPointsOfCurve = curveselements[i].Tessellate();
                                        List<PointF> tessellatedPointsOfCurveFloat = new List<PointF>();
                                        foreach (var pointcc in tessellatedPointsOfCurve)
                                        {
                                            tessellatedPointsOfCurveFloat.Add(new PointF(Convert.ToSingle(pointcc.X * ft + cPadding / 2), Convert.ToSingle(pointcc.Y * ft + cPadding / 2)));
                                        }
                                        g.DrawCurve(pen, tessellatedPointsOfCurveFloat.ToArray());
                                    }
                                    // The label is centred at the segment midpoint, with no
                                    // rotation.
                                    if (dimVoiCurveTuongUng.createDimensionsText)
                                    {
                                        g.DrawString(dimensionText, new Font("Times New Roman", fontSizeOfDimensionsText), brush, new PointF(Convert.ToSingle(textX * ft + cPadding / 2), Convert.ToSingle(textY * ft + cPadding / 2)), stringFormat);
                                    }
                                }
                                else
                                {
                                    // Saves the graphics state so that this label's rotation is
                                    // undone by Restore before the next segment.
                                    var oriState = g.Save();
                                    g.ResetTransform();
                                    if (curveselements is Autodesk.Revit.DB.Line)
                                    {
                                        g.DrawLine(pen,
                                       Convert.ToSingle(point1.X * ft + cPadding / 2),
                                       Convert.ToSingle(point1.Y * ft + cPadding / 2),
                                       Convert.ToSingle(point2.X * ft + cPadding / 2),
                                       Convert.ToSingle(point2.Y * ft + cPadding / 2));
                                    }
                                    else
                                    {
                                        IList<Autodesk.Revit.DB.XYZ> tessellatedPointsOfCurve = curveselements[i].Tessellate();
                                        List<PointF> tessellatedPointsOfCurveFloat = new List<PointF>();
                                        foreach (var pointcc in tessellatedPointsOfCurve)
                                        {
                                            tessellatedPointsOfCurveFloat.Add(new PointF(Convert.ToSingle(pointcc.X * ft + cPadding / 2), Convert.ToSingle(pointcc.Y * ft + cPadding / 2)));
                                        }

                                        g.DrawCurve(pen, tessellatedPointsOfCurveFloat.ToArray());
                                    }

                                    // The rotation is 180 minus the angle when the perpendicular's
                                    // Y is positive, otherwise 360 minus the angle. Example: an
                                    // angle of 30 rotates by 150 or by 330.
                                    if (vectorXVuong.Y > 0)
                                    {
                                        g.RotateTransform(180 - Convert.ToSingle(angleBetweenRebarAndX));
                                    }
                                    else
                                    {
                                        g.RotateTransform(360 - Convert.ToSingle(angleBetweenRebarAndX));
                                    }
                                    // Appending the translation after the rotation turns the text
                                    // about its own anchor and then moves that anchor to the
                                    // segment midpoint, which is why DrawString below uses the
                                    // point (0, 0).
                                    g.TranslateTransform(Convert.ToSingle(textX * ft + cPadding / 2), Convert.ToSingle(textY * ft + cPadding / 2), System.Drawing.Drawing2D.MatrixOrder.Append);
                                    if (dimVoiCurveTuongUng.createDimensionsText)
                                    {
                                        g.DrawString(dimensionText, new Font("Times New Roman", fontSizeOfDimensionsText), brush, new PointF(0, 0), stringFormat);
                                    }
                                    g.Restore(oriState);
                                }
                            }
                        }
                        // The saved file is one tenth of the padded canvas, in whole pixels: a
                        // 1100 by 600 canvas becomes 110 by 60. The file name is pName plus .png.
                        var smaller = new Bitmap(objBitmap, new Size(cWidth1 / 10, cHeight1 / 10));
                        smaller.Save(Path.Combine(OutputPath, pName + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                        x += ytt;
                        progressForm.viewModel.incresment(x);
                    }
                }
                progressForm.Close();
                t.RollBack();
                t.Start("Set rebar");
                var importForm = new frmProgress();
                double xi = 0;
                double yi = 100;
                int c = rebar_list.Count();
                // Second pass: one progress step per selected Rebar element, equal to 100 divided
                // by their count.
                double step = yi / c;
                importForm.Show();
                importForm.viewModel.setTitle("Set rebar");
                // Handles every bar mapped to each image name. An exception for any single bar is
                // swallowed, so the remaining bars are still processed.
                foreach (var key_value in shapeTypeAndRebarConvert)
                {
                    string imageName = key_value.Key;
                    for (int i = 0; i < key_value.Value.Count(); i++)
                    {
                        Autodesk.Revit.DB.Structure.Rebar rebar = key_value.Value[i];
                        {
                            try
                            {
                                xi += step;
                                importForm.viewModel.incresment(xi);
                                string directionOfImage = Path.Combine(OutputPath, imageName + ".png");
                                // An existing image type is looked up by a name equal to the file
                                // name with its .png extension.
                                var ImageType = new Autodesk.Revit.DB.FilteredElementCollector(doc).
                                    OfClass(typeof(Autodesk.Revit.DB.ImageType)).
                                    ToList().
                                    Where(a => a.Name == imageName + ".png").
                                    FirstOrDefault()
                                    as Autodesk.Revit.DB.ImageType;

                                if (ImageType is null)
                                {
                                    // Imports a new image type from the file just written and
                                    // assigns it to this bar's shape image parameter.
                                    var imgtount = new Autodesk.Revit.DB.ImageTypeOptions(directionOfImage, false, Autodesk.Revit.DB.ImageTypeSource.Import);
                                    imgtount.SetPath(directionOfImage);
                                    var newImageType = Autodesk.Revit.DB.ImageType.Create(doc, imgtount);

                                    rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_SHAPE_IMAGE).Set(newImageType.Id);

                                    // Without SaveImage the file is deleted once it has been used.
                                    // File.Delete does not throw when a later bar with the same
                                    // name finds the file already gone.
                                    if (SaveImage is not true)
                                    {
                                        System.IO.File.Delete(Path.Combine(OutputPath, imageName + ".png"));
                                    }
                                }
                                else
                                {
                                    // Reloads only for the first bar of a name, so an existing
                                    // image type picks up the newly drawn file once.
                                    if (i == 0)
                                    {
                                        ImageType.Reload();
                                    }
                                    rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_SHAPE_IMAGE).Set(
                                    ImageType.Id);
                                    if (SaveImage is not true)
                                    {
                                        System.IO.File.Delete(Path.Combine(OutputPath, imageName + ".png"));
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
                importForm.Close();
                t.Commit();
            }
            return this.OkResult();
        }
        /// <summary>
        /// Dimension record for one segment, built before scaling and read while drawing. The index
        /// is the even-curve position the record belongs to.
        /// </summary>
        public class DimensionVoiCurveTuongUng
        {
            public int index { get; set; }
            public Autodesk.Revit.DB.Parameter para { get; set; }
            public List<string> dimension { get; set; } = new List<string>();
            /// <summary>
            /// Cleared by the overlap check, so nearby parallel duplicate text is drawn only once.
            /// </summary>
            public bool createDimensionsText { get; set; } = true;
            /// <summary>
            /// Direction and midpoint are in model feet, taken before scaling, and are used only
            /// for the overlap test.
            /// </summary>
            public Autodesk.Revit.DB.XYZ direction { get; set; }
            public Autodesk.Revit.DB.XYZ centerPoint { get; set; }
        }
        /// <summary>
        /// One length parameter together with the distinct values it takes across bar positions.
        /// The parameter is null for hook-length entries.
        /// </summary>
        public class RebarParameterAndValues
        {
            public Autodesk.Revit.DB.Parameter parameter { get; set; }
            /// <summary>
            /// The first element is the value at position 0, and the last element serves as the
            /// other end of a varying range.
            /// </summary>
            public ICollection<double> listValue { get; set; }
        }
        /// <summary>
        /// Collects the non-built-in reinforcement-length parameters of a bar, such as shape
        /// dimension parameters, together with their values at each bar position.
        /// </summary>
        public List<RebarParameterAndValues> ParameterDimension(Autodesk.Revit.DB.Structure.Rebar rebar)
        {
            var numberofRebar = rebar.NumberOfBarPositions;
            List<RebarParameterAndValues> rebarParameterAndValues = new List<RebarParameterAndValues>();
            foreach (Autodesk.Revit.DB.Parameter para in rebar.Parameters)
            {
                var paraCheck = Autodesk.Revit.DB.SpecTypeId.ReinforcementLength;
                // A parameter qualifies only when its data type is reinforcement length and its
                // BuiltInParameter is INVALID.
                if (para.Definition.GetDataType() == paraCheck && ((Autodesk.Revit.DB.InternalDefinition)para.Definition).BuiltInParameter == Autodesk.Revit.DB.BuiltInParameter.INVALID)
                {
                    RebarParameterAndValues paraandvalues = null;
                    double lengthdefault = 0;
                    // The value at position 0 decides whether the parameter is kept: zero or a
                    // negative value stops the scan. Later positions add only values that differ
                    // from position 0. Example: values 1000, 1000, 1200, 1400 give the list 1000,
                    // 1200, 1400.
                    for (int i = 0; i < numberofRebar; i++)
                    {
                        var valueofpara = rebar.GetParameterValueAtIndex(para.Id, i);
                        if (valueofpara is Autodesk.Revit.DB.DoubleParameterValue)
                        {
                            double valueofpara1 = (valueofpara as Autodesk.Revit.DB.DoubleParameterValue).Value;
                            if (i == 0)
                            {
                                if (valueofpara1 <= 0)
                                {
                                    break;
                                }
                                else
                                {
                                    lengthdefault = valueofpara1;
                                    paraandvalues = new RebarParameterAndValues();
                                    paraandvalues.parameter = para;
                                    paraandvalues.listValue = new List<double>();
                                    paraandvalues.listValue.Add(valueofpara1);
                                }

                            }
                            else
                            {
                                if (valueofpara1 != lengthdefault)
                                {
                                    paraandvalues.listValue.Add(valueofpara1);
                                }
                            }
                        }
                    }
                    if (paraandvalues.IsNotNull())
                    {
                        rebarParameterAndValues.Add(
                    paraandvalues);
                    }
                }
            }
            return rebarParameterAndValues;
        }

        /// <summary>
        /// Rounds a length given in feet to a multiple of solamtron and returns it as text. With
        /// unitType 0, which is the value every call here uses, the length is first converted to
        /// millimetres.
        /// </summary>
        public string LamTron(
            double SoGoc,
            Autodesk.Revit.DB.RoundingMethod phuongthuclamtron,
            double solamtron,
            int unitType = 0)
        {
            string kitQua = null;
            double ft = 1;
            if (unitType == 0)
            {
                ft = 304.8;
            }
            // An increment of zero is treated as 1, which means rounding to whole units.
            if (solamtron == 0)
            {
                solamtron = 1;
            }
            if (phuongthuclamtron == Autodesk.Revit.DB.RoundingMethod.Nearest)
            {
                // The quotient is rounded to 6 decimals first, so tiny floating-point errors still
                // count as an exact multiple. Example: 1.0 ft is 304.8 mm; with increment 5 the
                // quotient is 60.96, and the remainder 0.96 times 5 equals 4.8, which is at least
                // 2.5, so the result is 305.
                double SoDu = Math.Round((SoGoc) * ft / solamtron, 6);
                if (SoDu == (int)SoDu)
                {
                    kitQua = Convert.ToString(SoDu * solamtron);
                }
                else if ((SoDu - (int)SoDu) * solamtron < solamtron / 2)
                {
                    kitQua = Convert.ToString(((int)SoDu) * solamtron);
                }
                else
                {
                    kitQua = Convert.ToString(((int)SoDu) * solamtron + solamtron);
                }
            }
            else if (phuongthuclamtron == Autodesk.Revit.DB.RoundingMethod.Up)
            {
                // Rounding up moves any remainder to the next multiple: 304.8 with increment 5
                // gives 305.
                double SoDu = Math.Round((SoGoc) * ft / solamtron, 6);
                if (SoDu == (int)SoDu)
                {
                    kitQua = Convert.ToString(SoDu * solamtron);
                }
                else
                {
                    kitQua = Convert.ToString(((int)SoDu) * solamtron + solamtron);
                }
            }
            else
            {
                // Any other method truncates the quotient toward zero: 304.8 with increment 5
                // gives 300.
                double SoDu = Math.Round((SoGoc) * ft / solamtron, 6);
                if (SoDu == (int)SoDu)
                {
                    kitQua = Convert.ToString(SoDu * solamtron);
                }
                else
                {
                    kitQua = Convert.ToString(((int)SoDu) * solamtron);
                }
            }

            return kitQua;
        }

        /// <summary>
        /// Formats a length in feet as feet-inches text. Whole feet give 3', and any other value
        /// gives the feet plus the inches rounded to 2 decimals, so 2.5 gives 2'-6".
        /// </summary>
        public string LamTronFt(
            double SoGoc,
            Autodesk.Revit.DB.RoundingMethod phuongthuclamtron)
        {
            string kitQua = null;
            if (SoGoc == (int)SoGoc)
            {
                kitQua = $"{SoGoc}'";
            }
            else
            {
                kitQua = $"{(int)SoGoc}'-{Math.Round((SoGoc - (int)SoGoc) * 12, 2)}\"";
            }


            return kitQua;
        }


        /// <summary>
        /// Phân loại rebar theo Stype
        /// </summary>
        private Dictionary<String, List<Autodesk.Revit.DB.Structure.Rebar>> RebarShapeCategory(List<Autodesk.Revit.DB.Structure.Rebar> rebars, Autodesk.Revit.DB.Document doc)
        {
            Dictionary<String, List<Autodesk.Revit.DB.Structure.Rebar>> category = new Dictionary<string, List<Autodesk.Revit.DB.Structure.Rebar>>();
            foreach (Autodesk.Revit.DB.Structure.Rebar rebar in rebars)
            {
                // When the shape's family element exists, its name is the key, so every shape of
                // that family shares one group; otherwise the shape's own name is used.
                Autodesk.Revit.DB.Structure.RebarShape rebarShape = doc.GetElement(rebar.GetShapeId()) as Autodesk.Revit.DB.Structure.RebarShape;
                Autodesk.Revit.DB.ElementId idFamily = rebarShape.ShapeFamilyId;
                Autodesk.Revit.DB.Element rebarShapeFamily = doc.GetElement(idFamily);
                /// Nếu là RebarShape riêng lẽ
                if (rebarShapeFamily == null)
                {
                    if (category.ContainsKey(rebarShape.Name))
                    {
                        category[rebarShape.Name].Add(rebar);
                    }
                    else
                    {
                        List<Autodesk.Revit.DB.Structure.Rebar> rebarList = new List<Autodesk.Revit.DB.Structure.Rebar>();
                        rebarList.Add(rebar);
                        category.Add(rebarShape.Name, rebarList);
                    }
                }
                else
                {
                    if (category.ContainsKey(rebarShapeFamily.Name))
                    {
                        category[rebarShapeFamily.Name].Add(rebar);
                    }
                    else
                    {
                        List<Autodesk.Revit.DB.Structure.Rebar> rebarList = new List<Autodesk.Revit.DB.Structure.Rebar>();
                        rebarList.Add(rebar);
                        category.Add(rebarShapeFamily.Name, rebarList);
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Phân loại rebar theo kích thước
        /// </summary>
        private List<List<Autodesk.Revit.DB.Structure.Rebar>> RebarShapeCategory(List<Autodesk.Revit.DB.Structure.Rebar> rebars, Autodesk.Revit.DB.RoundingMethod roundingMethod, double roundingValue)
        {
            // Greedy grouping in input order: each bar joins the first existing group whose first
            // bar matches it, or starts a new group once every group has failed. The input order
            // therefore decides which bar represents a group.
            List<List<Autodesk.Revit.DB.Structure.Rebar>> listCategorys = new List<List<Autodesk.Revit.DB.Structure.Rebar>>();
            for (int i = 0; i < rebars.Count(); i++)
            {
                if (!listCategorys.Any())
                {
                    List<Autodesk.Revit.DB.Structure.Rebar> rebar = new List<Autodesk.Revit.DB.Structure.Rebar>();
                    rebar.Add(rebars[i]);
                    listCategorys.Add(rebar);
                }
                else
                {
                    for (int i1 = 0; i1 < listCategorys.Count(); i1++)
                    {
                        if (RebarShapeCategory(rebars[i], listCategorys[i1].First(), roundingMethod, roundingValue))
                        {
                            listCategorys[i1].Add(rebars[i]);
                            break;
                        }
                        else
                        {
                            if (i1 == listCategorys.Count() - 1)
                            {
                                List<Autodesk.Revit.DB.Structure.Rebar> rebar = new List<Autodesk.Revit.DB.Structure.Rebar>();
                                rebar.Add(rebars[i]);
                                listCategorys.Add(rebar);
                                break;
                            }
                        }
                    }
                }
            }
            return listCategorys;
        }

        /// <summary>
        /// Two bars match only if every entry of the source exists on the target, by parameter Id,
        /// with equal rounded first and last values. Target entries that the source lacks are not
        /// checked. A source with no entries returns false, so such a bar always starts its own
        /// group.
        /// </summary>
        private bool RebarShapeCategory(
            Autodesk.Revit.DB.Structure.Rebar rebarSource,
            Autodesk.Revit.DB.Structure.Rebar rebarTarget,
            Autodesk.Revit.DB.RoundingMethod roundingMethod,
            double roundingValue)
        {
            bool output = false;

            var parameterDimensionSource = this.ParameterDimension(rebarSource);
            var parameterDimensionTarget = this.ParameterDimension(rebarTarget);

            foreach (var valueParameterSource in parameterDimensionSource)
            {
                var valueNotNull = parameterDimensionTarget
                    .Where(a => a.parameter.Id == valueParameterSource.parameter.Id)
                    .FirstOrDefault();
                if (!valueNotNull.IsNotNull())
                {
                    output = false;
                    break;
                }
                else
                {
                    if (this.LamTron(valueNotNull.listValue.First(), roundingMethod, roundingValue) ==
                        this.LamTron(valueParameterSource.listValue.First(), roundingMethod, roundingValue)
                        && this.LamTron(valueNotNull.listValue.Last(), roundingMethod, roundingValue) ==
                        this.LamTron(valueParameterSource.listValue.Last(), roundingMethod, roundingValue))
                    {
                        // True is set only after the last source entry has matched. The reference
                        // comparison works because the entry comes from that same list.
                        if (valueParameterSource == parameterDimensionSource.Last())
                        {
                            output = true;
                            break;
                        }
                    }
                    else
                    {
                        output = false;
                        break;
                    }
                }
            }

            return output;
        }
    }
}
