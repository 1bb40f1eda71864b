/*
 * Draws a 2D copy of a picked rebar's shape in the current view. After a settings dialog, it
 * loops: the user picks a rebar and a point, the rebar's centerline curves become detail lines,
 * and straight segments can get text showing rounded lengths matched to the rebar's length
 * parameters and hook lengths. Everything is then grouped and the rebar can be tagged. Each pass
 * runs in its own transaction inside one transaction group, and the loop ends only through one of
 * the returns inside it, most often a cancelled rebar pick, which assimilates the group into one
 * undo step. The helper methods supply parameter values, endpoint matching, midpoints, rounding
 * and text rotation to that loop.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;

using TaldaTix.Controls;
using TaldaTix.Models;

#endregion

namespace TaldaTix.Tools.RebarShape
{
    /// <summary>
    /// Manual mode is needed because Execute opens and commits its own Transaction and
    /// TransactionGroup instead of running inside one supplied by the host.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RebarShape : RevitBaseCommand
    {
        /// <summary>
        /// Returns an error result for a 3D view, a missing line style, or any exit from the pick
        /// loop. The while(true) loop has no break, so the closing OkResult is reached only when
        /// the dialog is not accepted.
        /// </summary>
        public override IRevitBaseCommandResult Execute()
        {
            // This plane passes through the view origin and is normal to the view direction. Box
            // centres of the rebar and of the group are projected onto it, so the offset vector
            // and the tag point lie in the view plane.
            var plane = Plane.CreateByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            // The view type is checked only after the plane is built, but nothing has been changed
            // in the document before this return.
            if (doc.ActiveView.ViewType == ViewType.ThreeD) return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.ONLY_WORK_IN_2D);
            RebarShapeViewModel vm = new RebarShapeViewModel(doc);

            frmRebarShape frm = new frmRebarShape(vm);
            frm.ShowDialog();

            // DialogResult is a nullable bool, so only explicit acceptance continues. Closing or
            // cancelling the form falls through to OkResult with no changes.
            if(frm.DialogResult == true) {
                // The dialog choices are read once here, and every pass of the pick loop below
                // reuses the same line style, types and flags.
                var selectedLineStyle = vm.SelectedLineStyle;
                var selectedTextType = vm.SelectedTextType;
                var selectedTagType = vm.SelectedTagType;
                var cboTextBool = vm.TextChecked;
                var cboTagBool = vm.TagChecked;
                var cboPerpendicularBool = vm.PerpendicularChecked;

                // Declared outside the loop, so the translation chosen in one pass stays in this
                // variable during the next pass.
                Transform myTransform = null;

                // A missing text type or tag type quietly switches that option off instead of
                // failing the command.
                if (selectedTextType == null)
                {
                    cboTextBool = false;
                }
                if (selectedTagType == null)
                {
                    cboTagBool = false;
                }
                // The line style is the only required choice. It is checked before any transaction
                // starts, so there is nothing to roll back.
                if (selectedLineStyle == null)
                {
                    return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.INVALID_LINE_STYLE);
                }

                // One Transaction object is restarted at the top of every pass after the previous
                // commit, and the TransactionGroup around it collects all committed passes.
                using (Transaction ts = new Transaction(doc, vLangMgr.GetString("ID_3")))
                {
                    using (TransactionGroup tsg = new TransactionGroup(doc, vLangMgr.GetString("2001")))
                    {
                        tsg.Start(vLangMgr.GetString("2001"));
                        // Each pass handles one rebar and one placement point. The command keeps
                        // asking for rebars until one of the return statements below runs.
                        while (true)
                        {
                            ts.Start(vLangMgr.GetString("ID_4"));

                            // Collects every element created in this pass, meaning the detail
                            // curves and the kept text notes, so they can be grouped at the end of
                            // the pass.
                            IList<ElementId> ids = new List<ElementId>();

                            var selectionFilter = new RebarSelectionFilter();

                            ElementId selectedEleId = null;

                            try
                            {
                                // Cancelling the pick throws. The catch treats any exception as
                                // the normal end: it commits the just-started, empty transaction
                                // and assimilates the group so earlier passes merge into one undo
                                // entry, then returns an error result carrying a localized
                                // message.
                                selectedEleId = uiDoc.Selection.PickObject(ObjectType.Element, selectionFilter, vLangMgr.GetString("ID_5")).ElementId;
                            }
                            catch
                            {
                                ts.Commit();
                                tsg.Assimilate();
                                return this.ErrorResult(vLangMgr.GetString("ID_6"));
                            }

                            // The selection filter admits only Rebar elements, so this cast gives
                            // the picked bar.
                            var rebar = doc.GetElement(selectedEleId) as Rebar;

                            XYZ insertPoint = null;
                            try
                            {
                                try
                                {
                                    // If the first PickPoint throws, a temporary sketch plane
                                    // through the view origin is made the view's work plane, the
                                    // point is picked again, and the sketch plane is deleted
                                    // inside the same transaction.
                                    insertPoint = uiDoc.Selection.PickPoint(vLangMgr.GetString("ID_7"));
                                }
                                catch
                                {
                                    SketchPlane sk = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin));
                                    doc.ActiveView.SketchPlane = sk;
                                    insertPoint = uiDoc.Selection.PickPoint(vLangMgr.GetString("ID_7"));
                                    doc.Delete(sk.Id);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Reached when the retry also throws. The pass is rolled back,
                                // which also removes the sketch plane, and the earlier committed
                                // passes are kept by assimilating the group.
                                BsDialog.Error(ex.Message);
                                ts.RollBack();
                                tsg.Assimilate();
                                return this.ErrorResult(vLangMgr.GetString("ID_6"));
                            }

                            // Vector o runs from the rebar's box centre, projected onto the view
                            // plane, to the picked point. The view axis that lies within 45° of o
                            // gets a translation by o's component along it, so the shape slides
                            // along that one axis only. Example with up = Y, right = X and o = (3,
                            // 1, 0): the angle to right is 18.43°, so the translation is (3, 0,
                            // 0). At exactly 45° two tests pass, and the later one, left or right,
                            // wins.
                            if (cboPerpendicularBool == true)
                            {
                                BoundingBoxXYZ bb = rebar.get_BoundingBox(doc.ActiveView);
                                XYZ tam = GeometryBaseUtils.trungDiem(bb.Min, bb.Max);

                                var o = GeometryBaseUtils.GetVectorFrom2Points(GeometryBaseUtils.ProjectOnto(plane, tam), insertPoint);

                                if (Math.Abs(Math.Round((o.AngleTo(doc.ActiveView.UpDirection) * 180) / Math.PI, 2)) <= 45)
                                {
                                    double value = o.DotProduct(doc.ActiveView.UpDirection);
                                    myTransform = new Transform(Transform.CreateTranslation(doc.ActiveView.UpDirection * value));
                                }
                                if (Math.Abs(Math.Round((o.AngleTo(doc.ActiveView.UpDirection.Negate()) * 180) / Math.PI, 2)) <= 45)
                                {
                                    double value = o.DotProduct(doc.ActiveView.UpDirection.Negate());
                                    myTransform = new Transform(Transform.CreateTranslation(doc.ActiveView.UpDirection.Negate() * value));
                                }
                                if (Math.Abs(Math.Round((o.AngleTo(doc.ActiveView.RightDirection.Negate()) * 180) / Math.PI, 2)) <= 45)
                                {
                                    double value = o.DotProduct(doc.ActiveView.RightDirection.Negate());
                                    myTransform = new Transform(Transform.CreateTranslation(doc.ActiveView.RightDirection.Negate() * value));
                                }
                                if (Math.Abs(Math.Round((o.AngleTo(doc.ActiveView.RightDirection) * 180) / Math.PI, 2)) <= 45)
                                {
                                    double value = o.DotProduct(doc.ActiveView.RightDirection);
                                    myTransform = new Transform(Transform.CreateTranslation(doc.ActiveView.RightDirection * value));
                                }
                            }


                            // suppressHooks and suppressBendRadius are false, so hooks and bend
                            // arcs are included. Only planar curves of bar position 0 are
                            // returned.
                            var allCurve = rebar.GetCenterlineCurves(
                                false,
                                false,
                                false,
                                MultiplanarOption.IncludeOnlyPlanarCurves,
                                0
                            );

                            if (cboPerpendicularBool == true)
                            {
                                for (int i = 0; i < allCurve.Count; i++)
                                {
                                    // Each curve is replaced by its translated copy, so in
                                    // perpendicular mode the detail lines are drawn at the offset
                                    // place and the group is not moved afterwards.
                                    allCurve[i] = allCurve[i].CreateTransformed(myTransform);
                                }
                                doc.Regenerate();
                            }

                            var listbentUp = new List<Curve>();
                            var listbentDown = new List<Curve>();

                            // The curves are split by index parity: odd indexes go to listbentDown
                            // and even indexes to listbentUp. Only even-indexed curves receive
                            // text, and the odd-indexed curves touching them add half their
                            // length.
                            listbentDown = allCurve.Where((a, b) => b % 2 != 0).ToList();
                            listbentUp = allCurve.Where((a, b) => b % 2 == 0).ToList();

                            foreach (var curve in allCurve)
                            {
                                DetailCurve detailCurve = null;

                                try
                                {
                                    // If any curve cannot be made into a detail curve, the curves
                                    // drawn so far are committed along with the whole group, and
                                    // an error result ends the command.
                                    detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, curve);
                                }
                                catch
                                {
                                    ts.Commit();
                                    tsg.Commit();
                                    return this.ErrorResult(vLangMgr.GetString("ID_8"));
                                }
                                detailCurve.LineStyle = selectedLineStyle;

                                ids.Add(detailCurve.Id);
                            }

                            // Lấy chiều dài móc trong bản vẽ

                            var rebarBarType = doc.GetElement(rebar.GetTypeId()) as RebarBarType;

                            // Ends 0 and 1 are looked up separately. An end without a hook gives
                            // no RebarHookType here, so its hook length stays 0.
                            var hookTypeGetHookTypeId0 = doc.GetElement(rebar.GetHookTypeId(0)) as RebarHookType;
                            var hookTypeGetHookTypeId1 = doc.GetElement(rebar.GetHookTypeId(1)) as RebarHookType;



                            double TGetHookLengthForRebarEndDetail = 0;


                            if (hookTypeGetHookTypeId0 != null)
                            {
                                // The hook length is taken from the bar type for that hook type,
                                // using the same units as the curve lengths it is later compared
                                // with.
                                TGetHookLengthForRebarEndDetail = rebarBarType.GetHookLength(hookTypeGetHookTypeId0.Id);
                            }

                            double TGetHookLengthForRebarEndDetail1 = 0;


                            if (hookTypeGetHookTypeId1 != null)
                            {
                                TGetHookLengthForRebarEndDetail1 = rebarBarType.GetHookLength(hookTypeGetHookTypeId1.Id);
                            }

                            // Text is placed only when text is checked and a text type was chosen,
                            // because a null type cleared the flag earlier.
                            if (cboTextBool == true)
                            {
                                // The rounding method and increment come from the rebar's rounding
                                // settings and are passed to LamTron for every label.
                                RebarRoundingManager rrm = rebar.GetReinforcementRoundingManager();

                                RoundingMethod pp = rrm.ApplicableSegmentLengthRoundingMethod;

                                double solamtron = rrm.ApplicableSegmentLengthRounding;

                                // The candidate values are each length parameter returned by
                                // ParameterDimension, plus each non-zero hook length as an entry
                                // with a null parameter and a single value.
                                List<RebarParameterAndValues> ListDimensionRebar = ParameterDimension(rebar);
                                RebarParameterAndValues hook1 = new RebarParameterAndValues();
                                RebarParameterAndValues hook2 = new RebarParameterAndValues();

                                hook1.parameter = null;
                                List<double> value1 = new List<double>();
                                value1.Add(TGetHookLengthForRebarEndDetail);
                                hook1.listValue = value1;

                                hook2.parameter = null;
                                List<double> value2 = new List<double>();
                                value2.Add(TGetHookLengthForRebarEndDetail1);
                                hook2.listValue = value2;


                                if (TGetHookLengthForRebarEndDetail != 0)
                                {
                                    ListDimensionRebar.Add(hook1);
                                }
                                if (TGetHookLengthForRebarEndDetail1 != 0)
                                {
                                    ListDimensionRebar.Add(hook2);
                                }

                                List<Parameter> listPara1 = new List<Parameter>();


                                List<ElementId> TextNoteId2 = new List<ElementId>();

                                List<List<int>> index = new List<List<int>>();

                                // The effective length of an even-indexed curve is its own length
                                // plus half of every odd-indexed curve that shares an endpoint
                                // with it, compared to two decimals. Example: a 1.0 ft straight
                                // between bends of 0.2 and 0.3 ft gives 1.25 ft.
                                foreach (var c1 in listbentUp)
                                {
                                    double lenghtValue = c1.Length;
                                    XYZ pointStartc1 = c1.GetEndPoint(0);
                                    XYZ pointEndc1 = c1.GetEndPoint(1);

                                    foreach (var c2 in listbentDown)
                                    {
                                        XYZ pointStartc2 = c2.GetEndPoint(0);
                                        XYZ pointEndc2 = c2.GetEndPoint(1);
                                        if (SoSanhGiua2Diem(pointStartc1, pointStartc2) ||
                                            SoSanhGiua2Diem(pointStartc1, pointEndc2) ||
                                            SoSanhGiua2Diem(pointEndc1, pointStartc2) ||
                                            SoSanhGiua2Diem(pointEndc1, pointEndc2))
                                        {
                                            lenghtValue += c2.Length / 2;
                                        }

                                    }
                                    double smallestDimesion = 0;
                                    RebarParameterAndValues parameterPainst = null;
                                    // Picks the candidate whose first value is nearest to
                                    // lenghtValue. The strict comparison keeps the earlier
                                    // candidate on a tie. Example: with 1.25 against candidates
                                    // 1.3 and 2.0, the candidate 1.3 is picked.
                                    for (var indexDemesion = 0; indexDemesion < ListDimensionRebar.Count; indexDemesion++)
                                    {
                                        double dimesionNumber = ListDimensionRebar[indexDemesion].listValue.First();
                                        var flat = Math.Abs(lenghtValue - dimesionNumber);

                                        if (indexDemesion == 0)
                                        {
                                            smallestDimesion = flat;
                                            parameterPainst = ListDimensionRebar[indexDemesion];
                                        }

                                        if (smallestDimesion > flat)
                                        {
                                            smallestDimesion = flat;
                                            parameterPainst = ListDimensionRebar[indexDemesion];
                                        }
                                    }
                                    // parameterPainst stays null only when there are no candidates
                                    // at all, and then the segment gets no text.
                                    if (parameterPainst == null)
                                    {
                                        continue;
                                    }
                                    string TextValueParameter = vLangMgr.GetString("ID_9");
                                    // A parameter whose value varies across bar positions shows
                                    // its first and last rounded values joined by a localized
                                    // separator. Otherwise only the single rounded value is shown.
                                    if (parameterPainst.listValue.Count() > 1)
                                    {
                                        TextValueParameter = LamTron(parameterPainst.listValue.First(), pp, solamtron) + vLangMgr.GetString("ID_10") + LamTron(parameterPainst.listValue.Last(), pp, solamtron);
                                    }
                                    else
                                    {
                                        TextValueParameter = LamTron(parameterPainst.listValue.First(), pp, solamtron);
                                    }

                                    XYZ huong;
                                    // For an arc, the normal is used as the direction, and for a
                                    // line, its direction. This vector decides the text rotation
                                    // and the alignment check below.
                                    if (c1 is Arc)
                                    {
                                        huong = ((Arc)c1).Normal;
                                    }
                                    else
                                    {
                                        huong = ((Line)c1).Direction;
                                    }

                                    TextNoteOptions textOptions = new TextNoteOptions();
                                    textOptions.HorizontalAlignment = HorizontalTextAlignment.Center;
                                    textOptions.TypeId = selectedTextType.Id;
                                    // XoayGoc returns the absolute cosine, so the rotation falls
                                    // in 0 to π/2 and has no sign. Example: a segment at 60° to
                                    // the view's right gives 0.5, and a rotation of π/3.
                                    textOptions.Rotation = Math.Acos(XoayGoc(huong, doc.ActiveView.RightDirection));

                                    TextNote textNote = TextNote.Create(doc, doc.ActiveView.Id, TrungDiem(c1), TextValueParameter, textOptions);
                                    // The background parameter is set on the note's type, so it
                                    // applies to every note that uses that type.
                                    textNote.TextNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);

                                    // BaseDirection is the note's reading direction after
                                    // rotation. It is compared with the segment direction to find
                                    // out whether the unsigned angle turned the right way.
                                    XYZ huongMat = textNote.BaseDirection;

                                    // The note is kept when its base direction equals the segment
                                    // direction or its reverse, each rounded to two decimals.
                                    // Otherwise it is recreated with the negated rotation, because
                                    // acos drops the sign and a segment sloping the other way
                                    // needs −angle. The recreated note is kept without being
                                    // checked again.
                                    if ((Math.Round(huong.X, 2) + Math.Round(huongMat.X, 2) == 0 &&
                                        Math.Round(huong.Y, 2) + Math.Round(huongMat.Y, 2) == 0 &&
                                        Math.Round(huong.Z, 2) + Math.Round(huongMat.Z, 2) == 0) ||
                                        (Math.Round(huong.X, 2) == Math.Round(huongMat.X, 2) &&
                                        Math.Round(huong.Y, 2) == Math.Round(huongMat.Y, 2) &&
                                        Math.Round(huong.Z, 2) == Math.Round(huongMat.Z, 2)))
                                    {
                                        ids.Add(textNote.Id);
                                        TextNoteId2.Add(textNote.Id);
                                    }
                                    else if (huong.X != huongMat.X || huong.Y != huongMat.Y || huong.Z != huongMat.Z)
                                    {
                                        doc.Delete(textNote.Id);
                                        textOptions.Rotation = -textOptions.Rotation;
                                        textNote = TextNote.Create(doc, doc.ActiveView.Id, TrungDiem(c1), TextValueParameter, textOptions);
                                        textNote.TextNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);

                                        ids.Add(textNote.Id);
                                        TextNoteId2.Add(textNote.Id);
                                    }


                                }


                            }

                            // The group name is a localized prefix plus the rebar id. If a group
                            // type with that name already exists, "_" and the new group's id are
                            // appended, for example prefix + "345678" becomes prefix +
                            // "345678_901234".
                            var group = doc.Create.NewGroup(ids);
                            var groupTypeName = vLangMgr.GetString("ID_11") + rebar.Id;
                            if (new FilteredElementCollector(doc).OfClass(typeof(GroupType)).Any(t => t.Name == groupTypeName))
                            {
                                groupTypeName += "_" + group.Id;
                            }
                            group.GroupType.Name = groupTypeName;

                            // Without perpendicular mode, the curves are still drawn over the
                            // rebar, so the whole group is moved to put its location point at the
                            // picked point.
                            if (cboPerpendicularBool == false)
                            {
                                ((LocationPoint)group.Location).Point = insertPoint;
                            }

                            if (cboTagBool == true)
                            {
                                // The tag point is the middle of the group box's diagonal, with
                                // Min.Z used for both corners, projected onto the view plane. The
                                // box also holds the text notes. The tag is created without a
                                // leader and then switched to the chosen tag type.
                                BoundingBoxXYZ bb = group.get_BoundingBox(doc.ActiveView);
                                XYZ c1 = new XYZ(bb.Min.X, bb.Min.Y, bb.Min.Z);
                                XYZ c2 = new XYZ(bb.Max.X, bb.Max.Y, bb.Min.Z);
                                XYZ tam = GeometryBaseUtils.ProjectOnto(plane, GeometryBaseUtils.trungDiem(c1, c2));

                                IndependentTag.Create(
                                        doc, // document
                                        doc.ActiveView.Id, // view id
                                        new Reference(rebar), // tagged object reference
                                        false, // add leader flag
                                        TagMode.TM_ADDBY_CATEGORY, // tagging mode
                                        TagOrientation.Horizontal, // tag orientation
                                        tam) // tagging point
                                        .ChangeTypeId(selectedTagType.Id); // set tag type

                            }
                            // Only this pass is committed. The group stays open, and the loop
                            // restarts the same transaction for the next rebar.
                            ts.Commit();

                        }
                    }
                }
            }

            return this.OkResult();
        }

        /// <summary>
        /// Lấy danh sách thông số chiều dài và giá trị của rebar
        /// </summary>
        /// <param name="rebar">rebar</param>
        /// <returns></returns>
        public List<RebarParameterAndValues> ParameterDimension(Rebar rebar)
        {
            // Collects the rebar's length parameters that are not built-in, together with their
            // values at every bar position. A parameter is skipped when its value at position 0 is
            // not positive. Later positions add each value that differs from the first, without
            // removing repeats among themselves. Example: values 2.0, 2.0, 2.5 and 2.5 give [2.0,
            // 2.5, 2.5].
            int numberOfBarPositions = rebar.NumberOfBarPositions;
            List<RebarParameterAndValues> listParameter = new List<RebarParameterAndValues>();
            foreach (Parameter parameter in rebar.Parameters)
            {
                ForgeTypeId lengthType = SpecTypeId.ReinforcementLength;
                // Both tests must pass: the data type must be reinforcement length, and
                // BuiltInParameter must be INVALID, which excludes every built-in parameter.
                if (parameter.Definition.GetDataType() == lengthType &&
                    ((InternalDefinition)parameter.Definition).BuiltInParameter == BuiltInParameter.INVALID)
                {
                    RebarParameterAndValues parameterAndValues = null;
                    double firstValue = 0;
                    for (int i = 0; i < numberOfBarPositions; i++)
                    {
                        // The value is read per bar position, so bars in a varying set can give
                        // different numbers.
                        double value = ((DoubleParameterValue)rebar.GetParameterValueAtIndex(parameter.Id, i)).Value;
                        if (i == 0)
                        {
                            if (!(value > 0))
                            {
                                break;
                            }
                            firstValue = value;
                            parameterAndValues = new RebarParameterAndValues();
                            parameterAndValues.parameter = parameter;
                            parameterAndValues.listValue = new List<double>();
                            parameterAndValues.listValue.Add(value);
                        }
                        else if (value != firstValue)
                        {
                            parameterAndValues.listValue.Add(value);
                        }
                    }
                    // With zero bar positions, or a first value that is not positive,
                    // parameterAndValues stays null and the parameter is not added.
                    if (ObjectExtensions.IsNotNull(parameterAndValues))
                    {
                        listParameter.Add(parameterAndValues);
                    }
                }
            }
            return listParameter;
        }

        /// <summary>
        /// Lets the rebar pick accept only Rebar elements. AllowReference always refuses, and the
        /// element pick in Execute relies on AllowElement alone.
        /// </summary>
        public class RebarSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar) return true;
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }
        /// <summary>
        /// Danh sách thông số và giá trị
        /// </summary>
        public class RebarParameterAndValues
        {
            /// <summary>
            /// Null for the hook-length entries that Execute adds, so code reading this list must
            /// not assume a parameter is present.
            /// </summary>
            private Parameter _parameter;
            /// <summary>
            /// The first element is the value at bar position 0. Execute compares segments against
            /// First and shows First and Last when there is more than one value.
            /// </summary>
            private ICollection<double> _listValue;
            /// <summary>
            /// Parameter của rebar
            /// </summary>
            public Parameter parameter
            {
                set { this._parameter = value; }
                get { return this._parameter; }
            }
            /// <summary>
            /// Danh sách giá trị
            /// </summary>
            public ICollection<double> listValue
            {
                set { this._listValue = value; }
                get { return this._listValue; }
            }
        }

        /// <summary>
        /// Lấy tọa độ trung điểm dimesion
        /// </summary>
        /// <param name="cv">curve</param>
        /// <returns></returns>
        public XYZ TrungDiem(Curve cv)
        {

            // Averages the two endpoints, which gives the chord midpoint. For an arc, this point
            // lies off the arc, inside its curve.
            XYZ diem1 = cv.GetEndPoint(0);
            XYZ diem2 = cv.GetEndPoint(1);

            double midX = (diem1.X + diem2.X) / 2;
            double midY = (diem1.Y + diem2.Y) / 2;
            double midZ = (diem1.Z + diem2.Z) / 2;


            return new XYZ(midX, midY, midZ);
        }
        /// <summary>
        /// So sánh 2 điểm giống nhau
        /// </summary>
        /// <param name="diem1">xyz 1</param>
        /// <param name="diem2">xyz 2</param>
        /// <returns></returns>
        public bool SoSanhGiua2Diem(XYZ diem1, XYZ diem2)
        {
            // Points are equal when every coordinate matches after rounding to two decimals.
            // Example: 1.004 and 1.006 round to 1.00 and 1.01 and count as different, while 1.001
            // and 1.004 count as equal.
            bool status = false;

            if (Math.Round(diem1.X, 2) == Math.Round(diem2.X, 2) &&
                Math.Round(diem1.Y, 2) == Math.Round(diem2.Y, 2) &&
                Math.Round(diem1.Z, 2) == Math.Round(diem2.Z, 2))
            {
                status = true;
            }

            return status;
        }
        /// <summary>
        /// Làm tròn theo setup Revit
        /// </summary>
        /// <param name="SoGoc"></param>
        /// <param name="phuongthuclamtron"></param>
        /// <param name="solamtron"></param>
        /// <returns></returns>
        public string LamTron(double SoGoc, RoundingMethod phuongthuclamtron, double solamtron)
        {
            // Converts the feet value to millimetres (1 ft = 304.8 mm) and snaps it to a multiple
            // of the increment, returning the result as a string. An increment of 0 is treated as
            // 1. The ratio is rounded to six decimals first, so a stored 300 mm, about 0.984252
            // ft, gives exactly 60 with increment 5 and comes back as 300.
            string status = null;
            if (solamtron == 0)
            {
                solamtron = 1;
            }
            // Nearest rounds down when the fraction of the ratio is below 0.5 and up otherwise, so
            // exact halves go up. Example: 1.0 ft with increment 5 gives a ratio of 60.96, and the
            // result is 305.
            if (phuongthuclamtron == RoundingMethod.Nearest)
            {
                /*
                 * Lấy số gốc nhân 304,8 rồi chia cho số của người dùng chọn để lấy giá trị tỉ số
                 * Nếu tỉ số là số nguyên (hay tỉ số phần dư sau khi trừ đi phần nguyên là 0),tức là nó 
                 bằng đúng với giá trị người dùng chọn thì giữ nguyên giá trị
                 * Nếu tỉ số phần dư sau khi trừv đi phần nguyên nhỏ hơn giá trị / 2, thì lấy giá trị = tỉ số
                 (bỏ phần dư của tỉ số) nhân với giá trị
                 * Nếu tỉ số phần dư sau khi trừv đi phần nguyên lớn hơn giá trị / 2, thì lấy giá trị = tỉ số
                 (bỏ phần dư của tỉ số) nhân với giá trị + giá trị
                 */
                var tyso1 = Math.Round(SoGoc * 304.8 / solamtron, 6);
                if (tyso1 == (int)tyso1)
                {
                    status = Convert.ToString(tyso1 * solamtron);
                }
                else if ((tyso1 - (int)tyso1) * solamtron < solamtron / 2)
                {
                    status = Convert.ToString((int)tyso1 * solamtron);
                }
                else
                {
                    status = Convert.ToString((int)tyso1 * solamtron + solamtron);
                }
            }
            else if (phuongthuclamtron == RoundingMethod.Up)
            {
                /*
                 * Lấy số gốc nhân 304,8 rồi chia cho số của người dùng chọn để lấy giá trị tỉ số
                 * Nếu tỉ số là số nguyên (hay tỉ số phần dư sau khi trừ đi phần nguyên là 0),tức là nó 
                 bằng đúng với giá trị người dùng chọn thì giữ nguyên giá trị
                 * Nếu tỉ số phần dư sau khi trừv đi phần nguyên nhỏ hơn giá trị thì lấy giá trị = tỉ số
                 (bỏ phần dư của tỉ số) nhân với giá trị + giá trị
                 */
                var tyso1 = Math.Round(SoGoc * 304.8 / solamtron, 6);
                // Up adds one increment to any ratio that is not whole. Example: 1.0 ft with
                // increment 5 gives 60.96, so 60 × 5 + 5 = 305.
                if (tyso1 == (int)tyso1)
                {
                    status = Convert.ToString(tyso1 * solamtron);
                }
                else
                {
                    status = Convert.ToString((int)tyso1 * solamtron + solamtron);
                }
            }
            else
            {
                /*
                 * Lấy số gốc nhân 304,8 rồi chia cho số của người dùng chọn để lấy giá trị tỉ số
                 * Lấy tỉ số bỏ phần dư lấy giá trị số phần nguyên * số của người dùng chọn
                 */
                var tyso1 = Math.Round(SoGoc * 304.8 / solamtron, 6);
                // Any other method drops the fraction of the ratio. Example: 1.0 ft with increment
                // 5 gives 60.96, so the result is 300.
                if (tyso1 == (int)tyso1)
                {
                    status = Convert.ToString(tyso1 * solamtron);
                }
                else
                {
                    status = Convert.ToString((int)tyso1 * solamtron);
                }

            }
            return status;
        }
        /// <summary>
        /// Xoay góc giữa hai vector
        /// </summary>
        /// <param name="vecto1">vector 1</param>
        /// <param name="vecto2">vector 2</param>
        /// <returns></returns>
        public double XoayGoc(XYZ vecto1, XYZ vecto2)
        {
            // Returns |dot| / (|a|·|b|), the absolute cosine, so opposite vectors give the same
            // result as parallel ones. Example: (1, 1, 0) against (1, 0, 0) gives about 0.707,
            // which is 45° after acos. A zero-length vector makes the result NaN.
            double tu = Math.Abs(vecto1.X * vecto2.X + vecto1.Y * vecto2.Y + vecto1.Z * vecto2.Z);
            double mau = Math.Sqrt(vecto1.X * vecto1.X + vecto1.Y * vecto1.Y + vecto1.Z * vecto1.Z) * Math.Sqrt(vecto2.X * vecto2.X + vecto2.Y * vecto2.Y + vecto2.Z * vecto2.Z);
            return tu / mau;

        }
        /// <summary>
        /// Sắp xếp dữ liệu từ bé lên lớn
        /// </summary>
        /// <param name="list1">danh sách phần tử 1</param>
        /// <param name="list2">danh sách phần tử 2</param>
        /// <returns></returns>
        public List<Curve> DanhSachCurveTangDan(List<Curve> list1, List<Curve> list2)
        {
            // Selection sort by effective length, which is a curve's own length plus half of every
            // list2 curve sharing an endpoint with it. Each pass removes the shortest curve from
            // list1, so the caller's list ends up empty, and ties keep the earliest curve. An
            // empty list1 returns a single null entry.
            List<Curve> list1UpSapXep = new List<Curve>();
            do
            {
                double smal1 = 0;
                Curve curv1 = null;
                int deleteIndex = 0;
                for (int i = 0; i < list1.Count; i++)
                {
                    var lenghtValue = list1[i].Length;
                    XYZ pointStart = list1[i].GetEndPoint(0);
                    XYZ pointEnd = list1[i].GetEndPoint(1);
                    foreach (var list2Element in list2)
                    {
                        XYZ pointStart2 = list2Element.GetEndPoint(0);
                        XYZ pointEnd2 = list2Element.GetEndPoint(1);

                        if (SoSanhGiua2Diem(pointStart, pointStart2) ||
                            SoSanhGiua2Diem(pointStart, pointEnd2) ||
                            SoSanhGiua2Diem(pointEnd, pointStart2) ||
                            SoSanhGiua2Diem(pointEnd, pointEnd2))
                        {
                            lenghtValue += list2Element.Length / 2;
                        }
                    }
                    if (i == 0)
                    {
                        smal1 = lenghtValue;
                        curv1 = list1[i];
                        deleteIndex = i;
                    }
                    if (smal1 > lenghtValue)
                    {
                        smal1 = lenghtValue;
                        curv1 = list1[i];
                        deleteIndex = i;
                    }
                    if (i == list1.Count - 1)
                    {
                        list1.Remove(list1[deleteIndex]);
                    }
                }

                list1UpSapXep.Add(curv1);
            } while (list1.Count != 0);
            return list1UpSapXep;
        }
        /// <summary>
        /// Sắp xếp dữ liệu từ bé lên lớn
        /// </summary>
        /// <param name="list1">danh sách 1</param>
        /// <param name="list2">danh sách 2</param>
        /// <returns></returns>
        public List<Parameter> DanhSachParaTangDan(List<Parameter> list1, List<Parameter> list2)
        {
            // First takes list1.Count items from list2, each pass removing the one nearest to
            // list1's first value, then sorts them by value in ascending order. Example: list1's
            // first value is 2.0 and list2 holds 2.1 and 1.85. The distances are 0.1 and 0.15,
            // giving [2.1, 1.85], which the sort turns into [1.85, 2.1].
            List<Parameter> listUpUp = new List<Parameter>();
            int listCount;
            do
            {
                listCount = list1.Count;
                var deleteIndex = 0;
                var smallest = 0.0;
                Parameter parameterElement = null;
                var kz = 0.0;
                foreach (var parameter in list1)
                {
                    // Only list1's first value is read, and list1 is never changed, so kz and
                    // listCount are the same in every pass.
                    kz = parameter.AsDouble();
                    break;
                }
                for (int parameter1Index = 0; parameter1Index < list2.Count; parameter1Index++)
                {
                    var d1 = list2[parameter1Index].AsDouble();
                    var distance = Math.Abs(kz - d1);

                    if (parameter1Index == 0)
                    {
                        smallest = distance;
                        parameterElement = list2[parameter1Index];
                        deleteIndex = parameter1Index;
                    }

                    if (smallest > distance)
                    {
                        smallest = distance;
                        parameterElement = list2[parameter1Index];
                        deleteIndex = parameter1Index;
                    }

                    if (parameter1Index == list2.Count - 1)
                    {
                        // The chosen parameter is removed from the caller's list2, so list2
                        // shrinks by one each pass.
                        list2.Remove(list2[deleteIndex]);
                    }
                }

                listUpUp.Add(parameterElement);
            } while (listUpUp.Count != listCount);

            var listUpUp2 = new List<Parameter>();

            // Repeatedly takes the smallest remaining value, keeping the earliest on a tie, until
            // as many items as list1 held have been added.
            do
            {
                double smal1 = 0;
                int deleteIndex = 0;
                Parameter para1 = null;
                for (int i = 0; i < listUpUp.Count; i++)
                {
                    if (ObjectExtensions.IsNotNull(listUpUp[i]))
                    {
                        var lenghtValue = listUpUp[i].AsDouble();

                        if (i == 0)
                        {
                            smal1 = lenghtValue;
                            para1 = listUpUp[i];
                            deleteIndex = i;
                        }
                        if (smal1 > lenghtValue)
                        {
                            smal1 = lenghtValue;
                            para1 = listUpUp[i];
                            deleteIndex = i;
                        }
                        if (i == listUpUp.Count - 1)
                        {
                            listUpUp.Remove(listUpUp[deleteIndex]);
                        }
                    }

                }

                listUpUp2.Add(para1);
            } while (listUpUp2.Count != listCount);

            return listUpUp2;
        }
    }
}
