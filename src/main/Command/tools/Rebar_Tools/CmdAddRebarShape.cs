/*
 * Draws the shape of each picked rebar as detail lines in the active view, and can label its
 * straight segments with rounded lengths and add a rebar tag. Execute takes a line style, text
 * type and tag type from a modal dialog, then lets the user pick rebars by rectangle. In one
 * transaction it rotates each bar's centerline into the view plane, moves it to where the bar
 * projects, and draws it. The curves and labels of each bar are grouped, and the tag goes below
 * the group. Label text comes from matching segment lengths against the bar's length parameters
 * and hook lengths.
 */
using Autodesk.Revit.UI.Selection;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Tools.RebarShape;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldaTix.Command;

namespace TaldaTix
{
    /// <summary>
    /// Manual mode lets the command open and commit its own Transaction, which Execute does once
    /// around all created elements.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CmdAddRebarShape : IExternalCommand
    {
        /// <summary>
        /// Execute returns Succeeded at its end whether or not the dialog was confirmed or any
        /// rebar was drawn.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            // The transaction is created here but started only after the rectangle pick, so the
            // selection happens while no transaction is open.
            Transaction ts = new Transaction(doc);
            XYZ viewDirection = doc.ActiveView.ViewDirection;
            // Plane through the view origin with the view direction as normal; it is used both to
            // project each curve's original reference point and to measure how far a rotated curve
            // sits from the view.
            Plane prefPlane = Plane.CreateByNormalAndOrigin(viewDirection, doc.ActiveView.Origin);

            RebarShapeViewModel viewModel = new RebarShapeViewModel(doc);
            frmRebarShape frm = new frmRebarShape(viewModel);
            frm.ShowDialog();
            // DialogResult is a nullable bool, so both a cancelled (false) and an unset (null)
            // result skip all drawing.
            if (frm.DialogResult == true)
            {
                Element lineStyle = viewModel.SelectedLineStyle;
                Element textNoteType = viewModel.SelectedTextType;
                Element rebarTagType = viewModel.SelectedTagType;
                bool hasText = viewModel.TextChecked;
                bool hasTag = viewModel.TagChecked;

                // Text creation later reads textNoteType.Id, so a missing text type turns text off
                // even if the user ticked it.
                if (textNoteType == null)
                {
                    hasText = false;
                }

                // Tag creation later reads rebarTagType.Id, so a missing tag type turns tags off
                // the same way.
                if (rebarTagType == null)
                {
                    hasTag = false;
                }

                // The filter admits only elements of the rebar category; the cast and null check
                // then drop any admitted element that is not a Rebar instance.
                ISelectionFilter rebarOnSheetFilter = new RebarViewFilter();
                List<Rebar> list = uidoc.Selection.PickElementsByRectangle(rebarOnSheetFilter).Select(p => p as Rebar).Where(p => p != null).ToList();
                ts.Start(HelperStrings.TRANSACTION_NAME);
                foreach (Rebar rebarOnSheet in list)
                {
                    // Hooks and bend radii are kept and bar position 0 is used, so the list holds
                    // the first bar of a set as straight pieces alternating with bend arcs; the
                    // odd/even split further down depends on that alternation.
                    IList<Curve> listCurveOnSheet = rebarOnSheet.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                    IList<Curve> listTransformCurveOnSheet = new List<Curve>();
                    List<Curve> corners = new List<Curve>();
                    List<Curve> segments = new List<Curve>();
                    IList<ElementId> idCurves = new List<ElementId>();
                    XYZ rebarShapeDrivenAccessorNormal = rebarOnSheet.GetShapeDrivenAccessor().Normal;
                    // Rounding the dot product keeps only bars whose plane normal is within about
                    // 60 degrees of the view direction, on either side: a dot of 0.4 rounds to 0
                    // and the bar is skipped, 0.7 rounds to 1 and -0.8 to -1 and both are drawn;
                    // exactly 0.5 rounds to 0 because Math.Round rounds halves to even.
                    if (Math.Round(rebarShapeDrivenAccessorNormal.DotProduct(viewDirection)) != 0)
                    {
                        // AngleTo gives the unsigned angle, from 0 to pi, that the shape has to
                        // turn so its normal lines up with the view direction.
                        double angle = viewDirection.AngleTo(rebarShapeDrivenAccessorNormal);
                        // The cross product of the normal and the view direction is the axis about
                        // which turning by that angle brings the normal onto the view direction;
                        // it has zero length when the two are parallel or opposite.
                        XYZ vectorRotation = rebarShapeDrivenAccessorNormal.CrossProduct(viewDirection);
                        // Built from the first curve and reused for every later one, so all curves
                        // of a bar move by the same offset and the shape stays in one piece.
                        Transform transformByAnotherPoint = null;

                        foreach (Curve curve in listCurveOnSheet)
                        {
                            // Only lines and arcs get a reference point: a line's origin or an
                            // arc's center.
                            XYZ curveOnSheetPoint = null;
                            if (curve is Line)
                            {
                                curveOnSheetPoint = (curve as Line).Origin;
                            }

                            if (curve is Arc)
                            {
                                curveOnSheetPoint = (curve as Arc).Center;
                            }

                            // Where the original curve's reference point falls on the view plane;
                            // the first transformed curve is moved so its reference point lands
                            // here.
                            XYZ projectCurveOnSheetPoint = GeometryBaseUtils.ProjectOnto(prefPlane, curveOnSheetPoint);
                            Transform transformCurve = null;
                            // With a zero axis no rotation can be built, so the identity is used
                            // and the curve keeps its orientation.
                            if (!vectorRotation.IsZeroLength())
                            {
                                // CreateRotation turns about an axis through the model origin, so
                                // the curve is also moved away from its place; the two
                                // translations below bring it back.
                                transformCurve = new Transform(Transform.CreateRotation(vectorRotation, angle));
                            }
                            else
                            {
                                transformCurve = new Transform(Transform.Identity);
                            }

                            Curve transformRotationCurve = curve.CreateTransformed(transformCurve);

                            XYZ transformRotationCurvePoint = null;
                            if (transformRotationCurve is Line)
                            {
                                transformRotationCurvePoint = (transformRotationCurve as Line).Origin;
                            }

                            if (transformRotationCurve is Arc)
                            {
                                transformRotationCurvePoint = (transformRotationCurve as Arc).Center;
                            }

                            // The rotated curve is shifted along the view direction by the signed
                            // distance of its reference point from the view plane.
                            double distanceTransformRotationCurveWithPrefPlane = GeometryBaseUtils.SignedDistanceTo(prefPlane, transformRotationCurvePoint);
                            Transform transformByVector = new Transform(Transform.CreateTranslation(viewDirection * distanceTransformRotationCurveWithPrefPlane));
                            Curve transformLineOnSheet = transformRotationCurve.CreateTransformed(transformByVector);

                            XYZ transformLineOnSheetPoint = null;
                            if (transformLineOnSheet is Line)
                            {
                                transformLineOnSheetPoint = (transformLineOnSheet as Line).Origin;
                            }

                            if (transformLineOnSheet is Arc)
                            {
                                transformLineOnSheetPoint = (transformLineOnSheet as Arc).Center;
                            }

                            // Offset from the shifted reference point to the projected original
                            // point, so the drawn shape sits where the bar shows in the view.
                            XYZ vectorCopy = GeometryBaseUtils.GetVectorFrom2Points(transformLineOnSheetPoint, projectCurveOnSheetPoint);
                            // Only the first curve fills in the transform, while it is still null;
                            // every later curve reuses it.
                            if (!transformByAnotherPoint.IsNotNull())
                            {
                                transformByAnotherPoint = new Transform(Transform.CreateTranslation(vectorCopy));
                            }

                            Curve curveCopyTransform = transformLineOnSheet.CreateTransformed(transformByAnotherPoint);
                            listTransformCurveOnSheet.Add(curveCopyTransform);
                        }

                        // Odd indices are the bend arcs and even indices the straight pieces: a
                        // bar drawn as [leg, bend, leg] gives segments at indices 0 and 2 and one
                        // corner at index 1.
                        corners = (listTransformCurveOnSheet.Where((l, index) => index % 2 != 0)).ToList();
                        segments = (listTransformCurveOnSheet.Where((l, index) => index % 2 == 0)).ToList();
                        // Every transformed curve, bends included, becomes a detail curve in the
                        // active view with the chosen style; its id is kept for the group.
                        foreach (Curve curve in listTransformCurveOnSheet)
                        {
                            DetailCurve detailLine = doc.Create.NewDetailCurve(doc.ActiveView, curve);
                            detailLine.LineStyle = lineStyle;
                            idCurves.Add(detailLine.Id);
                        }

                        // The bar type gives the hook length for each hook type; index 0 is the
                        // start hook and 1 the end hook, and a bar with no hook there yields no
                        // RebarHookType, so its length stays 0.
                        RebarBarType rebarType = doc.GetElement(rebarOnSheet.GetTypeId()) as RebarBarType;
                        RebarHookType startHookType = doc.GetElement(rebarOnSheet.GetHookTypeId(0)) as RebarHookType;
                        RebarHookType endHookType = doc.GetElement(rebarOnSheet.GetHookTypeId(1)) as RebarHookType;

                        double distanceStartHookType = 0;

                        if (startHookType != null)
                        {
                            distanceStartHookType = rebarType.GetHookLength(startHookType.Id);
                        }

                        double distanceEndHookType = 0;
                        if (endHookType != null)
                        {
                            distanceEndHookType = rebarType.GetHookLength(endHookType.Id);
                        }


                        if (hasText)
                        {
                            // Candidate labels: one entry per non-built-in reinforcement length
                            // parameter, plus the hook lengths appended as entries with no
                            // parameter.
                            List<ParameterCollection> collection = GetRebarLengthParameter(rebarOnSheet);
                            // The bar's segment length rounding method and step feed
                            // GetRoundingLengthText so the labels round the way the bar's own
                            // lengths do.
                            RebarRoundingManager roundingManager = rebarOnSheet.GetReinforcementRoundingManager();
                            RoundingMethod roundingMethod = roundingManager.ApplicableSegmentLengthRoundingMethod;
                            double roundingValue = roundingManager.ApplicableSegmentLengthRounding;
                            ParameterCollection startShape = new ParameterCollection { parameter = null, listValue = new List<double> { distanceStartHookType } };
                            ParameterCollection endShape = new ParameterCollection { parameter = null, listValue = new List<double> { distanceEndHookType } };
                            // A zero hook length is not added, so a missing hook can never be the
                            // closest match for a short segment.
                            if (distanceStartHookType != 0)
                            {
                                collection.Add(startShape);
                            }

                            if (distanceEndHookType != 0)
                            {
                                collection.Add(endShape);
                            }

                            IList<ElementId> listTexts = new List<ElementId>();
                            // A segment's effective length is its own length plus half of each
                            // bend arc that shares an end point with it (compared to 2 decimals):
                            // a 1.0 ft leg touching two 0.2 ft bends counts as 1.0 + 0.1 + 0.1 =
                            // 1.2 ft.
                            foreach (Curve rebarLength in segments)
                            {
                                double lengthParameter = rebarLength.Length;
                                XYZ rebarStartPoint = rebarLength.GetEndPoint(0);
                                XYZ rebarEndPoint = rebarLength.GetEndPoint(1);
                                foreach (Curve segment in corners)
                                {
                                    XYZ startSegmentPoint = segment.GetEndPoint(0);
                                    XYZ endSegmentPoint = segment.GetEndPoint(1);
                                    if (IsEqualRoundingCoordinate(rebarStartPoint, startSegmentPoint) || IsEqualRoundingCoordinate(rebarStartPoint, endSegmentPoint) || IsEqualRoundingCoordinate(rebarEndPoint, startSegmentPoint) || IsEqualRoundingCoordinate(rebarEndPoint, endSegmentPoint))
                                    {
                                        lengthParameter += (segment.Length / 2);
                                    }
                                }

                                // Picks the candidate whose first value is nearest the effective
                                // length; the comparison is strict, so on a tie the earlier entry
                                // wins, and an empty candidate list leaves compareShape null and
                                // the segment gets no label.
                                double distanceMinLength = 0;
                                ParameterCollection compareShape = null;
                                for (int i = 0; i < collection.Count; i++)
                                {
                                    double minLength = collection[i].listValue.First();
                                    double differentValue = Math.Abs(lengthParameter - minLength);
                                    if (i == 0)
                                    {
                                        distanceMinLength = differentValue;
                                        compareShape = collection[i];
                                    }

                                    if (distanceMinLength > differentValue)
                                    {
                                        distanceMinLength = differentValue;
                                        compareShape = collection[i];
                                    }
                                }

                                if (compareShape == null)
                                {
                                    continue;
                                }

                                string content = string.Empty;
                                // A parameter whose value differs across bar positions shows its
                                // first and last stored values joined by "+", e.g. 1000+1200.
                                if (compareShape.listValue.Count() > 1)
                                {
                                    content = GetRoundingLengthText(compareShape.listValue.First(), roundingMethod, roundingValue) + "+" + GetRoundingLengthText(compareShape.listValue.Last(), roundingMethod, roundingValue);
                                }
                                else
                                {
                                    content = GetRoundingLengthText(compareShape.listValue.First(), roundingMethod, roundingValue);
                                }

                                // A straight piece uses its direction; an arc in the even
                                // positions uses its normal instead.
                                XYZ directionRebar;
                                if (rebarLength is Arc)
                                {
                                    directionRebar = (rebarLength as Arc).Normal;
                                }
                                else
                                {
                                    directionRebar = (rebarLength as Line).Direction;
                                }

                                var option = new TextNoteOptions();
                                option.HorizontalAlignment = HorizontalTextAlignment.Center;
                                option.TypeId = textNoteType.Id;
                                // The factor is an absolute cosine, so the rotation is in the
                                // range 0 to pi/2 and loses its sign: a bar at +30 or -30 degrees
                                // to the view's right direction both give pi/6, and the check
                                // below handles the wrong sign.
                                option.Rotation = Math.Acos(CalculateRotationFactor(directionRebar, doc.ActiveView.RightDirection));
                                TextNote text = TextNote.Create(doc, doc.ActiveView.Id, GetMidPoint(rebarLength), content, option);
                                // This sets the leader offset on the text note type, so it applies
                                // to every note of that type, not only this one.
                                text.TextNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(1);
                                XYZ textDirection = text.BaseDirection;
                                // The note is kept if its base direction matches the bar
                                // direction, or its reverse, to 2 decimals per component;
                                // otherwise it is deleted and made again with the rotation
                                // negated, and that second note is kept without being checked.
                                if ((Math.Round(directionRebar.X, 2) + Math.Round(textDirection.X, 2) == 0 && Math.Round(directionRebar.Y, 2) + Math.Round(textDirection.Y, 2) == 0 && Math.Round(directionRebar.Z, 2) + Math.Round(textDirection.Z, 2) == 0) ||
                                    (Math.Round(directionRebar.X, 2) == Math.Round(textDirection.X, 2) && Math.Round(directionRebar.Y, 2) == Math.Round(textDirection.Y, 2) && Math.Round(directionRebar.Z, 2) == Math.Round(textDirection.Z, 2)))
                                {
                                    idCurves.Add(text.Id);
                                    listTexts.Add(text.Id);
                                }
                                else if (directionRebar.X != textDirection.X || directionRebar.Y != textDirection.Y || directionRebar.Z != textDirection.Z)
                                {
                                    doc.Delete(text.Id);
                                    option.Rotation = -option.Rotation;
                                    text = TextNote.Create(doc, doc.ActiveView.Id, GetMidPoint(rebarLength), content, option);
                                    text.TextNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(1);
                                    idCurves.Add(text.Id);
                                    listTexts.Add(text.Id);
                                }
                            }
                        }

                        // The group holds the detail curves and any labels of this bar.
                        Group groupText = doc.Create.NewGroup(idCurves);
                        // The group type is named from a fixed prefix and the rebar id; the rename
                        // is skipped when a group type with that name already exists, and the
                        // group then keeps its default type name.
                        string groupTypeName = HelperStrings.GROUP_NAME + rebarOnSheet.Id.ToString();
                        if (!new FilteredElementCollector(doc).OfClass(typeof(GroupType)).Any(e => e.Name == groupTypeName))
                        {
                            groupText.GroupType.Name = groupTypeName;
                        }
                        // The group's location point is the base from which the tag position is
                        // measured.
                        XYZ insertAnotation = (groupText.Location as LocationPoint).Point;

                        if (hasTag)
                        {
                            // The box is measured from (MinX, MinY, MinZ) to (MaxX, MinY, MaxZ),
                            // so only the X and Z extents count: a 2 ft by 0 ft extent gives half
                            // of 2 ft, that is 1 ft, plus the fixed offset.
                            BoundingBoxXYZ boundingBoxGroup = groupText.get_BoundingBox(doc.ActiveView);
                            XYZ startPointGroup = new XYZ(boundingBoxGroup.Min.X, boundingBoxGroup.Min.Y, boundingBoxGroup.Min.Z);
                            XYZ endPointGroup = new XYZ(boundingBoxGroup.Max.X, boundingBoxGroup.Min.Y, boundingBoxGroup.Max.Z);
                            double lengthGroup = Line.CreateBound(startPointGroup, endPointGroup).Length / 2 + 0.08202099737532809;
                            XYZ upDirection = doc.ActiveView.UpDirection;
                            // The reversed up direction points down the view, so the tag is placed
                            // below the group.
                            XYZ direction = new XYZ(-upDirection.X, -upDirection.Y, -upDirection.Z);
                            // On an unbound line with a unit direction the parameter is a
                            // distance, so the bound end point lies lengthGroup away from the
                            // group's location point.
                            Line line = Line.CreateUnbound(insertAnotation, direction);
                            line.MakeBound(0, lengthGroup);
                            insertAnotation = line.GetEndPoint(1);
                            // The tag is placed by category, with no leader and horizontal, then
                            // switched to the chosen tag type.
                            IndependentTag tag = IndependentTag.Create(doc, doc.ActiveView.Id, new Reference(rebarOnSheet), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, insertAnotation);
                            tag.ChangeTypeId(rebarTagType.Id);
                        }
                    }
                }

                // One commit for all picked bars, so everything drawn in this run is undone as a
                // single step.
                ts.Commit();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #region Method

        /// <summary>
        /// Gets the reinforcement length parameters of the Rebar object and groups the distinct length values over the bar positions
        /// </summary>
        /// <param name="rebar">Revit rebar object</param>
        /// <returns>Parameter grouping for each reinforcement length parameter</returns>
        public List<ParameterCollection> GetRebarLengthParameter(Rebar rebar)
        {
            // Count of bars in the set; each length parameter is read once per bar position.
            int numberOfIndex = rebar.NumberOfBarPositions;
            var resultParameter = new List<ParameterCollection>();
            foreach (Parameter parameter in rebar.Parameters)
            {
                ForgeTypeId reinforcementLengthForge = SpecTypeId.ReinforcementLength;
                // Only parameters of the reinforcement length type that are not built in are
                // gathered.
                if (parameter.Definition.GetDataType() == reinforcementLengthForge && (parameter.Definition as InternalDefinition).BuiltInParameter == BuiltInParameter.INVALID)
                {
                    ParameterCollection collection = null;
                    double compareValue = 0;
                    for (int indexRebar = 0; indexRebar < numberOfIndex; indexRebar++)
                    {
                        // Reads the value at one bar position, so a set whose lengths vary from
                        // bar to bar yields several values.
                        double value = (rebar.GetParameterValueAtIndex(parameter.Id, indexRebar) as DoubleParameterValue).Value;
                        if (indexRebar == 0)
                        {
                            // If the first position's value is zero or less the parameter is
                            // dropped: the loop stops and the collection stays null.
                            if (!(value > 0))
                            {
                                break;
                            }

                            compareValue = value;
                            collection = new ParameterCollection();
                            collection.parameter = parameter;
                            collection.listValue = new List<double>();
                            collection.listValue.Add(value);
                        }
                        else
                        {
                            // Each later value is compared with the first value only, so values
                            // 1.0, 1.2, 1.2, 1.0 give the list 1.0, 1.2, 1.2.
                            if (value != compareValue)
                            {
                                collection.listValue.Add(value);
                            }
                        }
                    }

                    // The collection is null when the first value was not positive or the set has
                    // no bar positions, and the parameter is then left out.
                    if (collection.IsNotNull())
                    {
                        resultParameter.Add(collection);
                    }
                }
            }

            return resultParameter;
        }

        /// <summary>
        /// Returns the midpoint of the straight chord between the two end points; for an arc this
        /// point lies off the curve, between its ends.
        /// </summary>
        public XYZ GetMidPoint(Curve curve)
        {
            XYZ sPoint = curve.GetEndPoint(0);
            XYZ ePoint = curve.GetEndPoint(1);
            var newX = (sPoint.X + ePoint.X) / 2;
            var newY = (sPoint.Y + ePoint.Y) / 2;
            var newZ = (sPoint.Z + ePoint.Z) / 2;
            return new XYZ(newX, newY, newZ);
        }

        /// <summary>
        /// Compares points after rounding each coordinate to 2 decimals in internal units, so 1.004
        /// and 1.001 match while 1.006 and 1.004 do not, even though they are closer together.
        /// </summary>
        public bool IsEqualRoundingCoordinate(XYZ firstPoint, XYZ secondPoint)
        {
            bool isSame = false;
            if (Math.Round(firstPoint.X, 2) == Math.Round(secondPoint.X, 2) && Math.Round(firstPoint.Y, 2) == Math.Round(secondPoint.Y, 2) && Math.Round(firstPoint.Z, 2) == Math.Round(secondPoint.Z, 2))
            {
                isSame = true;
            }

            return isSame;
        }

        /// <summary>
        /// The input is in internal feet; 304.8 converts it to millimeters and the text is a
        /// millimeter value, formatted with the current culture by Convert.ToString.
        /// </summary>
        public string GetRoundingLengthText(double valueMilimeter, RoundingMethod method, double roundingValue)
        {
            string content = null;
            // A zero step is treated as a step of 1 mm so the division below never divides by
            // zero.
            if (roundingValue == 0)
            {
                roundingValue = 1;
            }

            // 3.3 ft is 1005.84 mm; with a 10 mm step the value is 100.584, and the leftover 5.84
            // mm is not below 5, so Nearest gives 1010.
            if (method == RoundingMethod.Nearest)
            {
                double value = valueMilimeter * 304.8 / roundingValue;
                // A length that is already an exact multiple of the step is printed from the
                // unrounded millimeter value.
                if (value == (int)value)
                {
                    content = Convert.ToString(valueMilimeter * 304.8);
                }
                else
                {
                    if ((value - (int)value) * roundingValue < roundingValue / 2)
                    {
                        content = Convert.ToString(((int)value) * roundingValue);
                    }
                    else
                    {
                        content = Convert.ToString(((int)value) * roundingValue + roundingValue);
                    }
                }
            }
            else if (method == RoundingMethod.Up)
            {
                // Up adds a full step after truncating: 1005.84 mm with a 10 mm step gives 1010.
                double value = valueMilimeter * 304.8 / roundingValue;
                if (value == (int)value)
                {
                    content = Convert.ToString(valueMilimeter * 304.8);
                }
                else
                {
                    content = Convert.ToString(((int)value) * roundingValue + roundingValue);
                }
            }
            else
            {
                // Any other method truncates to the lower step: 1005.84 mm with a 10 mm step gives
                // 1000.
                double value = valueMilimeter * 304.8 / roundingValue;
                if (value == (int)value)
                {
                    content = Convert.ToString(valueMilimeter * 304.8);
                }
                else
                {
                    content = Convert.ToString(((int)value) * roundingValue);
                }
            }

            return content;
        }

        /// <summary>
        /// Calculate the absolute Cosine Similarity between two vectors.
        /// </summary>
        /// <param name="vector1">Revit XYZ object</param>
        /// <param name="vector2">Revit XYZ object</param>
        /// <returns>Absolute cosine of the angle between the two vectors</returns>
        public double CalculateRotationFactor(XYZ vector1, XYZ vector2)
        {
            // A zero-length vector makes the divisor zero, and the result is then not a number.
            double multipliedValue = Math.Abs((vector1.X * vector2.X) + (vector1.Y * vector2.Y) + (vector1.Z * vector2.Z));
            double divisor = Math.Sqrt((vector1.X * vector1.X) + (vector1.Y * vector1.Y) + (vector1.Z * vector1.Z)) * Math.Sqrt((vector2.X * vector2.X) + (vector2.Y * vector2.Y) + (vector2.Z * vector2.Z));
            return multipliedValue / divisor;
        }

        /// <summary>
        /// Repeatedly takes the curve with the smallest effective length (its length plus half of
        /// each touching curve in segments) and removes it from parameters, so the caller's list is
        /// emptied; on a tie the earlier curve wins, and an empty input gives a list holding one
        /// null.
        /// </summary>
        public List<Curve> SortListCurveLocation(List<Curve> parameters, List<Curve> segments)
        {
            var result = new List<Curve>();
            do
            {
                double compareValue = 0;
                Curve compareParameter = null;
                int min = 0;
                for (int i = 0; i < parameters.Count; i++)
                {
                    double differentValue = parameters[i].Length;
                    XYZ rebarStartPoint = parameters[i].GetEndPoint(0);
                    XYZ rebarEndPoint = parameters[i].GetEndPoint(1);
                    foreach (Curve segment in segments)
                    {
                        XYZ startSegmentPoint = segment.GetEndPoint(0);
                        XYZ endSegmentPoint = segment.GetEndPoint(1);
                        if (IsEqualRoundingCoordinate(rebarStartPoint, startSegmentPoint) || IsEqualRoundingCoordinate(rebarStartPoint, endSegmentPoint) || IsEqualRoundingCoordinate(rebarEndPoint, startSegmentPoint) || IsEqualRoundingCoordinate(rebarEndPoint, endSegmentPoint))
                        {
                            differentValue += (segment.Length / 2);
                        }
                    }

                    if (i == 0)
                    {
                        compareValue = differentValue;
                        compareParameter = parameters[i];
                        min = i;
                    }

                    if (compareValue > differentValue)
                    {
                        compareValue = differentValue;
                        compareParameter = parameters[i];
                        min = i;
                    }

                    if (i == parameters.Count - 1)
                    {
                        parameters.Remove(parameters[min]);
                    }
                }

                result.Add(compareParameter);
            }
            while (parameters.Count != 0);

            return result;
        }

        /// <summary>
        /// Pass one compares every location value with the first parameter's value, and takes and
        /// removes the nearest location once per parameter; pass two then orders the taken
        /// parameters from smallest to largest value. Both passes remove items from the lists
        /// passed in.
        /// </summary>
        public List<Parameter> SortListParameterLocation(List<Parameter> parameters, List<Parameter> location)
        {
            List<Parameter> listFirst = new List<Parameter>();
            int RoundingParameter = 0;
            do
            {
                // The parameter count fixes how many rounds each pass runs, since the parameters
                // list itself is never shortened.
                RoundingParameter = parameters.Count;
                int min = 0;
                double compareValue = 0;
                Parameter compareParameter = null;
                double valueParameter = 0;
                // Only the first parameter's value is read; the break leaves the loop after one
                // item.
                foreach (Parameter parameter in parameters)
                {
                    valueParameter = parameter.AsDouble();
                    break;
                }

                for (int i = 0; i < location.Count; i++)
                {
                    double valueLocation = location[i].AsDouble();
                    double differentValue = Math.Abs(valueParameter - valueLocation);
                    if (i == 0)
                    {
                        compareValue = differentValue;
                        compareParameter = location[i];
                        min = i;
                    }

                    if (compareValue > differentValue)
                    {
                        compareValue = differentValue;
                        compareParameter = location[i];
                        min = i;
                    }

                    // The nearest entry is removed only once the last location has been checked,
                    // so the index of the minimum is final.
                    if (i == location.Count - 1)
                    {
                        location.Remove(location[min]);
                    }
                }

                listFirst.Add(compareParameter);
            }
            while (listFirst.Count != RoundingParameter);

            List<Parameter> listLast = new List<Parameter>();
            do
            {
                double compareValue = 0;
                int min = 0;
                Parameter compareParameter = null;
                // Selection step of an ascending sort: the smallest value left in listFirst is
                // moved to listLast, and null entries are passed over.
                for (int i = 0; i < listFirst.Count; i++)
                {
                    if (listFirst[i].IsNotNull())
                    {
                        double valueLocation = listFirst[i].AsDouble();
                        if (i == 0)
                        {
                            compareValue = valueLocation;
                            compareParameter = listFirst[i];
                            min = i;
                        }

                        if (compareValue > valueLocation)
                        {
                            compareValue = valueLocation;
                            compareParameter = listFirst[i];
                            min = i;
                        }

                        if (i == listFirst.Count - 1)
                        {
                            listFirst.Remove(listFirst[min]);
                        }
                    }
                }

                listLast.Add(compareParameter);
            }
            while (listLast.Count != RoundingParameter);

            return listLast;
        }

        #endregion

        /// <summary>
        /// Selection filter that admits only elements of the category for rebar in annotative
        /// families; elements without a category are rejected.
        /// </summary>
        public class RebarOnSheetFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element.Category.IsNotNull())
                {
                    if (element.Category.Id.IntValue() == (int)BuiltInCategory.OST_RebarInAnnotativeFamily)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }

            /// <summary>
            /// Returning false keeps the filter from admitting picks of sub-element references.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Selection filter that admits only elements of the rebar category, used for the rectangle
        /// pick in Execute; elements without a category are rejected.
        /// </summary>
        public class RebarViewFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element.Category.IsNotNull())
                {
                    if (element.Category.Id.IntValue() == (int)BuiltInCategory.OST_Rebar)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Object contains information about a specific type of parameter: reinforcement length parameter and a corresponding list of lengths.
        /// </summary>
        public class ParameterCollection
        {
            /// <summary>
            /// Null for the hook-length entries added in Execute.
            /// </summary>
            public Parameter parameter { get; set; }
            /// <summary>
            /// The first value is what segment lengths are matched against; the first and last
            /// values form a label when there is more than one.
            /// </summary>
            public ICollection<double> listValue { get; set; }
        }
    }
}
