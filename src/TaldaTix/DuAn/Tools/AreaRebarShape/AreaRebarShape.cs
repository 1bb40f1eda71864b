/*
 * Draws a 2D picture of picked Revit rebars in the active view: each bar's centerline is rotated
 * and shifted onto the view plane as detail curves, and may get length labels and a tag. Execute
 * runs a settings dialog, then a rectangle pick of rebars, then builds everything for all bars
 * inside one transaction. Labels come from ParameterDimension, which gathers the bar's length
 * parameter values, matched to each drawn segment by nearest length and formatted by LamTron. Each
 * bar's curves and notes are grouped, and the group's bounding box places the optional tag. The
 * selection filters, the value holder and the two sorting helpers are nested in the command class.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Tools;
using TaldaTix.Tools.RebarShape;
using System;
using System.Collections.Generic;
using System.Linq;
using RebarShape = TaldaTix.Tools.RebarShape;
namespace TaldaTix.Tools.AreaRebarShape
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for the command; Execute starts and commits its
    /// own.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    internal class AreaRebarShape : IExternalCommand
    {
        /// <summary>
        /// Returns Succeeded whether or not the dialog was confirmed; nothing is changed when it is
        /// cancelled.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //Begin

            //Variables
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            // The transaction is created here but only started after the pick, so the interactive
            // selection happens outside it.
            Transaction trans = new Transaction(doc);
            XYZ ViewDirection = doc.ActiveView.ViewDirection;
            // Target plane for the drawing: it passes through the view origin and is perpendicular
            // to the view direction.
            Plane plane = Plane.CreateByNormalAndOrigin(ViewDirection, doc.ActiveView.Origin);


            // The dialog writes its choices into the view model, which is read after ShowDialog
            // returns.
            RebarShape.RebarShapeViewModel viewModel = new RebarShape.RebarShapeViewModel(doc);
            RebarShape.frmRebarShape mainWindowView = new RebarShape.frmRebarShape(viewModel);
            mainWindowView.ShowDialog();

            if (mainWindowView.DialogResult == true)
            {
                Element LineStyleSelected = viewModel.SelectedLineStyle;
                Element TextType = viewModel.SelectedTextType;
                Element TagType = viewModel.SelectedTagType;
                // Text and tag output are turned off when no type was chosen, because their type
                // ids are read later when creating notes and tags.
                bool textChecked = viewModel.TextChecked, tagChecked = viewModel.TagChecked;
                if (TextType == null)
                {
                    textChecked = false;
                }
                if (TagType == null)
                {
                    tagChecked = false;
                }

                ISelectionFilter sl = new RebarsSelectionFilter();
                // Only elements in the rebar category can be picked; the cast then keeps only
                // those that are Rebar objects.
                List<Autodesk.Revit.DB.Structure.Rebar> ListRebars = uidoc.Selection.PickElementsByRectangle(sl).Select(x => x as Autodesk.Revit.DB.Structure.Rebar).Where(x => x != null).ToList();
                //Bat dau transaction
                trans.Start("test");
                foreach (Autodesk.Revit.DB.Structure.Rebar item in ListRebars)
                {
                    // Centerline of bar position 0, with hooks and bend arcs kept, so the list
                    // holds straight segments and arcs in order along the bar.
                    IList<Curve> ListCurve = item.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                    IList<Curve> newcurvelist = new List<Curve>();
                    List<Curve> List1 = new List<Curve>();
                    List<Curve> List2 = new List<Curve>();
                    IList<ElementId> listitem = new List<ElementId>();
                    // LayVectoChaySong
                    XYZ Normal = item.GetShapeDrivenAccessor().Normal;
                    // The dot product is rounded to the nearest integer, so a bar whose plane is
                    // close to edge-on to the view rounds to zero and is skipped, producing no
                    // curves, notes, group or tag.
                    if (Math.Round(Normal.DotProduct(ViewDirection)) != 0)
                    {
                        // Rotating by the angle between view direction and bar normal about their
                        // cross product turns the bar plane to face the view.
                        double ViewAngle = ViewDirection.AngleTo(Normal);
                        XYZ rotatevector = Normal.CrossProduct(ViewDirection);
                        // Stays null until the first curve sets it, so every curve of the bar gets
                        // the same shift and the shape keeps its proportions.
                        Autodesk.Revit.DB.Transform tranapts = null;

                        foreach (Curve curve in ListCurve)
                        {
                            XYZ originPoint = null;
                            if (curve is Line) { originPoint = (curve as Line).Origin; }
                            if (curve is Arc) { originPoint = (curve as Arc).Center; }

                            XYZ originPointonplane = GeometryBaseUtils.ProjectOnto(plane, originPoint);
                            Autodesk.Revit.DB.Transform Rotation = null;
                            // When normal and view direction are parallel the cross product is
                            // zero and no rotation axis exists, so the identity is used instead.
                            if (!rotatevector.IsZeroLength())
                            {
                                Rotation = new Autodesk.Revit.DB.Transform(Autodesk.Revit.DB.Transform.CreateRotation(rotatevector, ViewAngle));
                            }
                            else
                            {
                                Rotation = new Autodesk.Revit.DB.Transform(Autodesk.Revit.DB.Transform.Identity);
                            }
                            Curve curveaftertranspose = curve.CreateTransformed(Rotation);

                            XYZ originPointaftertranspose = null;
                            if (curveaftertranspose is Line) { originPointaftertranspose = (curveaftertranspose as Line).Origin; }
                            if (curveaftertranspose is Arc) { originPointaftertranspose = (curveaftertranspose as Arc).Center; }
                            double distance = GeometryBaseUtils.SignedDistanceTo(plane, originPointaftertranspose);
                            // Moves the rotated curve by its signed distance from the view plane
                            // along the view direction.
                            Autodesk.Revit.DB.Transform transmove = new Autodesk.Revit.DB.Transform(Autodesk.Revit.DB.Transform.CreateTranslation(ViewDirection * distance));
                            Curve curveaftermove = curveaftertranspose.CreateTransformed(transmove);
                            XYZ originPointaftermove = null;
                            if (curveaftermove is Line) { originPointaftermove = (curveaftermove as Line).Origin; }
                            if (curveaftermove is Arc) { originPointaftermove = (curveaftermove as Arc).Center; }
                            XYZ vectortranlate = GeometryBaseUtils.GetVectorFrom2Points(originPointaftermove, originPointonplane);
                            // Only the first curve defines the shift: it carries that curve's
                            // moved reference point onto the projection of its original reference
                            // point on the view plane.
                            if (!tranapts.IsNotNull())
                            {
                                tranapts = new Autodesk.Revit.DB.Transform(Autodesk.Revit.DB.Transform.CreateTranslation(vectortranlate));
                            }
                            Curve curve3 = curveaftermove.CreateTransformed(tranapts);
                            newcurvelist.Add(curve3);
                        }

                        // Curves are split by position: even indices go to List1, the pieces that
                        // get labels; odd indices go to List2, whose halves are added to a
                        // neighbouring List1 curve's length.
                        List2 = newcurvelist.Where((item, index) => index % 2 != 0).ToList();
                        List1 = newcurvelist.Where((item, index) => index % 2 == 0).ToList();
                        foreach (Curve cv in newcurvelist)
                        {
                            // Every transformed curve, including hooks and arcs, becomes a detail
                            // curve in the active view with the chosen line style, and its id is
                            // kept for the group.
                            DetailCurve detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, cv);
                            detailCurve.LineStyle = LineStyleSelected;
                            listitem.Add(detailCurve.Id);
                        }

                        // Varibales to get hook
                        RebarBarType rebarBarType = doc.GetElement(item.GetTypeId()) as RebarBarType;
                        // A hook slot with no hook type gives null here, which leaves that hook
                        // length at zero.
                        RebarHookType hooktypearray0 = doc.GetElement(item.GetHookTypeId(0)) as RebarHookType;
                        RebarHookType hooktypearray1 = doc.GetElement(item.GetHookTypeId(1)) as RebarHookType;

                        double hooklength0 = 0;
                        if (hooktypearray0 != null)
                        {
                            hooklength0 = rebarBarType.GetHookLength(hooktypearray0.Id);
                        }
                        double hooklength1 = 0;
                        if (hooktypearray1 != null)
                        {
                            hooklength1 = rebarBarType.GetHookLength(hooktypearray1.Id);
                        }
                        // END

                        if (textChecked == true)
                        {
                            RebarRoundingManager RebarRounding = item.GetReinforcementRoundingManager();
                            RoundingMethod phuongthuclamtron = RebarRounding.ApplicableSegmentLengthRoundingMethod;
                            double solamtron = RebarRounding.ApplicableSegmentLengthRounding;
                            // Reference lengths come from the bar's non-built-in length
                            // parameters; hook lengths are added below so hook segments can match
                            // them too.
                            List<RebarParameterAndValues> ListQuantity = ParameterDimension(item);

                            // Hook entries carry no parameter, only the single length from the bar
                            // type.
                            RebarParameterAndValues theorylenhthook0 = new RebarParameterAndValues() { parameter = null, listValue = new List<double> { hooklength0 } };
                            RebarParameterAndValues theorylenhthook1 = new RebarParameterAndValues() { parameter = null, listValue = new List<double> { hooklength1 } };
                            // A zero hook length means no hook, so no entry is added.
                            if (hooklength0 != 0)
                                ListQuantity.Add(theorylenhthook0);
                            if (hooklength1 != 0)
                                ListQuantity.Add(theorylenhthook1);

                            List<ElementId> listnotes = new List<ElementId>();


                            foreach (Curve arc in List1)
                            {


                                // Effective length of a labelled curve: its own length plus half
                                // of each odd-index curve sharing an endpoint, within the
                                // 2-decimal match of SoSanhGiua2Diem. Example: a 1.0 ft segment
                                // touched by two 0.2 ft arcs gives 1.2.
                                double until = arc.Length;
                                XYZ endpoint1 = arc.GetEndPoint(0);
                                XYZ endpoint2 = arc.GetEndPoint(1);
                                foreach (Curve line in List2)
                                {
                                    XYZ vt1 = line.GetEndPoint(0);
                                    XYZ vt2 = line.GetEndPoint(1);
                                    if (SoSanhGiua2Diem(endpoint1, vt1) || SoSanhGiua2Diem(endpoint1, vt2) || SoSanhGiua2Diem(endpoint2, vt1) || SoSanhGiua2Diem(endpoint2, vt2))
                                    {
                                        until = until + line.Length / 2;
                                    }
                                }
                                double min = 0;
                                RebarParameterAndValues Parametervalue = null;
                                // Picks the entry whose first value is nearest the effective
                                // length; index 0 seeds the minimum and ties keep the earlier
                                // entry.
                                for (int i = 0; i < ListQuantity.Count; i++)
                                {
                                    double doublevalue = ListQuantity[i].listValue.First();
                                    double soluongtuychen = Math.Abs(until - doublevalue);
                                    if (i == 0)
                                    {
                                        min = soluongtuychen;
                                        Parametervalue = ListQuantity[i];
                                    }
                                    if (min > soluongtuychen)
                                    {
                                        min = soluongtuychen;
                                        Parametervalue = ListQuantity[i];
                                    }
                                }
                                // Happens only when there are no reference lengths at all; the
                                // curve then gets no label.
                                if (Parametervalue == null)
                                {
                                    continue;
                                }
                                string TuyChidaluu1 = "";
                                // Several values mean the parameter differs across bar positions,
                                // so the label shows the first and last as a range.
                                if (Parametervalue.listValue.Count() > 1)
                                {
                                    TuyChidaluu1 = LamTron(Parametervalue.listValue.First(), phuongthuclamtron, solamtron) + " - " + LamTron(Parametervalue.listValue.Last(), phuongthuclamtron, solamtron);
                                }
                                else
                                {
                                    TuyChidaluu1 = LamTron(Parametervalue.listValue.First(), phuongthuclamtron, solamtron);
                                }
                                // xoay van ban
                                XYZ baseVector;
                                // Arcs give their plane normal and lines give their direction as
                                // the reference direction for turning the text.
                                if (arc is Arc)
                                {
                                    baseVector = (arc as Arc).Normal;
                                }
                                else
                                {
                                    baseVector = (arc as Line).Direction;
                                }
                                TextNoteOptions tnopt = new TextNoteOptions();
                                tnopt.HorizontalAlignment = HorizontalTextAlignment.Center;
                                tnopt.TypeId = TextType.Id;
                                // XoayGoc returns the absolute cosine, so Acos yields an angle
                                // from 0 to π/2; the sign is settled after the note exists.
                                tnopt.Rotation = Math.Acos(XoayGoc(baseVector, doc.ActiveView.RightDirection));
                                // The note is centred on the midpoint of the curve's two
                                // endpoints, which for an arc is on its chord.
                                TextNote tn = TextNote.Create(doc, doc.ActiveView.Id, TrungDiem(arc), TuyChidaluu1, tnopt);
                                // This sets the background parameter on the note type, so it
                                // affects every note using that type.
                                tn.TextNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);

                                var lastarray = tn.BaseDirection;
                                // Keeps the note when its base direction equals or is opposite to
                                // the reference direction, compared at 2 decimals.
                                if (((Math.Round(baseVector.X, 2) + Math.Round(lastarray.X, 2) == 0) && (Math.Round(baseVector.Y, 2) + Math.Round(lastarray.Y, 2) == 0) && (Math.Round(baseVector.Z, 2) + Math.Round(lastarray.Z, 2) == 0)) ||
                                    ((Math.Round(baseVector.X, 2) == Math.Round(lastarray.X, 2)) && (Math.Round(baseVector.Y, 2) == Math.Round(lastarray.Y, 2)) && (Math.Round(baseVector.Z, 2) == Math.Round(lastarray.Z, 2))))
                                {
                                    listitem.Add(tn.Id);
                                    listnotes.Add(tn.Id);
                                }
                                else if ((baseVector.X != lastarray.X) || (baseVector.Y != lastarray.Y) || (baseVector.Z != lastarray.Z))
                                {
                                    // Otherwise the note is turned the wrong way, so it is deleted
                                    // and created again with the opposite rotation.
                                    doc.Delete(tn.Id);
                                    tnopt.Rotation = -tnopt.Rotation;
                                    tn = TextNote.Create(doc, doc.ActiveView.Id, TrungDiem(arc), TuyChidaluu1, tnopt);
                                    tn.TextNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
                                    listitem.Add(tn.Id);
                                    listnotes.Add(tn.Id);
                                }


                            }
                        }
                        // All detail curves and any kept notes of this bar become one group.
                        Group group = doc.Create.NewGroup(listitem);
                        // If Revit rejects the name, the exception is swallowed and the group
                        // keeps its default name.
                        try { group.GroupType.Name = "Shape of rebar " + item.Id; } catch (Autodesk.Revit.Exceptions.ArgumentException) { }
                        XYZ pointtag = (group.Location as LocationPoint).Point;

                        if (tagChecked == true)
                        {
                            // The tag offset is half the length from the box minimum to (max X,
                            // min Y, max Z), plus 25 mm (25/304.8 feet, Revit's internal unit).
                            // Example: a 2 ft length gives about 1.082 ft.
                            BoundingBoxXYZ boundingboxxy = group.get_BoundingBox(doc.ActiveView);
                            XYZ abc = new XYZ(boundingboxxy.Min.X, boundingboxxy.Min.Y, boundingboxxy.Min.Z);
                            XYZ bcd = new XYZ(boundingboxxy.Max.X, boundingboxxy.Min.Y, boundingboxxy.Max.Z);
                            double chieudaiabc = Line.CreateBound(abc, bcd).Length;
                            double chieudaireallhere = chieudaiabc / 2 + (25 / 304.8);
                            XYZ viewUpDirection = doc.ActiveView.UpDirection;
                            XYZ viewUpDirection2 = new XYZ(-viewUpDirection.X, -viewUpDirection.Y, -viewUpDirection.Z);
                            // Starting at the group location, the point moves that distance
                            // against the view's up direction, so the tag sits below the group.
                            Line line3 = Line.CreateUnbound(pointtag, viewUpDirection2);
                            line3.MakeBound(0, chieudaireallhere);
                            pointtag = line3.GetEndPoint(1);
                            // The tag references the rebar itself, not the group, and is then
                            // switched to the chosen tag type.
                            var taginstance = IndependentTag.Create(doc, doc.ActiveView.Id, new Reference(item), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, pointtag);
                            taginstance.ChangeTypeId(TagType.Id);
                        }

                    }
                }
                // One commit covers all bars, so everything created for the selection is kept
                // together.
                trans.Commit();
            }
            return Result.Succeeded;
        }


        /// <summary>
        /// Collects reinforcement-length parameters that are not built-in, with their values over
        /// all bar positions.
        /// </summary>
        public List<RebarParameterAndValues> ParameterDimension(Autodesk.Revit.DB.Structure.Rebar rebar)
        {

            int Sosanh = rebar.NumberOfBarPositions;
            List<RebarParameterAndValues> ListQuantity = new List<RebarParameterAndValues>();
            foreach (Parameter item in rebar.Parameters)
            {
                ForgeTypeId spec = SpecTypeId.ReinforcementLength;
                if (item.Definition.GetDataType() == spec)
                {
                    // Keeps parameters that are not built-in (their BuiltInParameter is INVALID)
                    // and leaves out the standard built-in length parameters.
                    if ((item.Definition as InternalDefinition).BuiltInParameter == BuiltInParameter.INVALID)
                    {
                        RebarParameterAndValues parameterandvalues = null;
                        double compare = 0;
                        for (int index = 0; index < Sosanh; index++)
                        {
                            // The value is read per bar position, so a varying set can give
                            // different lengths at each index.
                            double eachitem = (rebar.GetParameterValueAtIndex(item.Id, index) as DoubleParameterValue).Value;
                            if (index == 0)
                            {
                                // A parameter whose value at position 0 is zero or negative is
                                // skipped entirely.
                                if (eachitem <= 0)
                                    break;
                                compare = eachitem;
                                parameterandvalues = new RebarParameterAndValues();
                                parameterandvalues.parameter = item;
                                parameterandvalues.listValue = new List<double>();
                                parameterandvalues.listValue.Add(eachitem);
                                continue;

                            }
                            // Later values are compared with the first only. Example: 1.0, 1.0,
                            // 1.2, 1.4 gives [1.0, 1.2, 1.4], labelled from 1.0 to 1.4.
                            if (eachitem != compare)
                            {
                                parameterandvalues.listValue.Add(eachitem);
                            }
                        }
                        if (parameterandvalues.IsNotNull())
                            ListQuantity.Add(parameterandvalues);
                    }
                }
            }
            return ListQuantity;
        }

        /// <summary>
        /// Returns the midpoint of the curve's two endpoints.
        /// </summary>
        public XYZ TrungDiem(Curve cv)
        {

            XYZ a = cv.GetEndPoint(0);
            XYZ b = cv.GetEndPoint(1);
            double x = (a.X + b.X) / 2;
            double y = (a.Y + b.Y) / 2;
            double z = (a.Z + b.Z) / 2;
            return new XYZ(x, y, z);
        }
        /// <summary>
        /// Two points match when each coordinate is equal after rounding to 2 decimals of a foot;
        /// it backs the endpoint checks above.
        /// </summary>
        public bool SoSanhGiua2Diem(XYZ diem1, XYZ diem2)
        {
            bool result = false;
            if (Math.Round(diem1.X, 2) == Math.Round(diem2.X, 2) && Math.Round(diem1.Y, 2) == Math.Round(diem2.Y, 2) && Math.Round(diem1.Z, 2) == Math.Round(diem2.Z, 2))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Converts a length in feet to millimetres (×304.8) and rounds it to a multiple of the
        /// increment, returning the text; an increment of 0 is treated as 1.
        /// </summary>
        public string LamTron(double SoGoc, RoundingMethod phuongthuclamtron, double solamtron)
        {
            string result = null;
            if (solamtron == 0)
            {
                solamtron = 1;
            }
            if (phuongthuclamtron == RoundingMethod.Nearest) //0
            {
                // The quotient is rounded to 6 decimals first so values a hair off a whole
                // multiple count as exact. Example: 1.0 ft with increment 5 gives 60.96, and 0.96
                // × 5 = 4.8 is at least 2.5, so the result is 305.
                double sodu = Math.Round(SoGoc * 304.8 / solamtron, 6);
                if (sodu == (int)sodu)
                {
                    result = Convert.ToString(sodu * solamtron);
                }
                else if ((sodu - (int)sodu) * solamtron < solamtron / 2)
                {
                    result = Convert.ToString((int)sodu * solamtron);
                }
                else
                {
                    result = Convert.ToString((int)sodu * solamtron + solamtron);
                }
            }
            else if (phuongthuclamtron == RoundingMethod.Up)// 1
            {
                // Any remainder rounds up: 1.0 ft with increment 5 gives 305.
                double sodu = Math.Round(SoGoc * 304.8 / solamtron, 6);
                if (sodu == (int)sodu)
                {
                    result = Convert.ToString(sodu * solamtron);
                }
                else
                {
                    result = Convert.ToString((int)sodu * solamtron + solamtron);
                }
            }
            else // 2 is down
            {
                // Any other method keeps the whole multiple: 1.0 ft with increment 5 gives 300.
                double sodu = Math.Round(SoGoc * 304.8 / solamtron, 6);
                if (sodu == (int)sodu)
                {
                    result = Convert.ToString(sodu * solamtron);
                }
                else
                {
                    result = Convert.ToString((int)sodu * solamtron);
                }
            }


            return result;
        }
        /// <summary>
        /// Absolute cosine of the angle between two vectors, from 0 to 1; zero-length vectors
        /// divide by zero.
        /// </summary>
        public double XoayGoc(XYZ vecto1, XYZ vecto2)
        {
            double a = Math.Abs((vecto1.X * vecto2.X) + (vecto1.Y * vecto2.Y) + (vecto1.Z * vecto2.Z));
            double b = Math.Sqrt((vecto1.X * vecto1.X) + (vecto1.Y * vecto1.Y) + (vecto1.Z * vecto1.Z)) * Math.Sqrt((vecto2.X * vecto2.X) + (vecto2.Y * vecto2.Y) + (vecto2.Z * vecto2.Z));

            return a / b;
        }
        /// <summary>
        /// Orders list1 by effective length (own length plus half of each touching list2 curve),
        /// smallest first, by repeatedly finding the minimum and removing it from list1. The
        /// caller's list1 is emptied, and a non-empty list1 is expected.
        /// </summary>
        public List<Curve> DanhSachCurveTangDan(List<Curve> list1, List<Curve> list2)
        {

            List<Curve> list3 = new List<Curve>();
            do
            {
                double min = 0;
                Curve CvOfMin = null;
                int im = 0;
                for (int i = 0; i < list1.Count; i++)
                {
                    double dodaiduong = list1[i].Length;
                    XYZ endpoint1 = list1[i].GetEndPoint(0);
                    XYZ endpoint2 = list1[i].GetEndPoint(1);
                    foreach (Curve line in list2)
                    {
                        XYZ vt1 = line.GetEndPoint(0);
                        XYZ vt2 = line.GetEndPoint(1);
                        if (SoSanhGiua2Diem(endpoint1, vt1) || SoSanhGiua2Diem(endpoint1, vt2) || SoSanhGiua2Diem(endpoint2, vt1) || SoSanhGiua2Diem(endpoint2, vt2))
                        {
                            dodaiduong = dodaiduong + line.Length / 2;
                        }
                    }
                    if (i == 0)
                    {
                        min = dodaiduong;
                        CvOfMin = list1[i];
                        im = i;
                    }
                    if (min > dodaiduong)
                    {
                        min = dodaiduong;
                        CvOfMin = list1[i];
                        im = i;
                    }
                    // Removal waits for the last index so the minimum is known before the list is
                    // changed.
                    if (i == list1.Count - 1)
                    {
                        list1.Remove(list1[im]);
                    }
                }
                list3.Add(CvOfMin);
            } while (list1.Count != 0);

            return list3;
        }
        /// <summary>
        /// Two passes: the first takes list1.Count entries from list2, each time the one nearest
        /// the value of list1's first item, removing it from list2; the second orders those
        /// ascending by value.
        /// </summary>
        public List<Parameter> DanhSachParaTangDan(List<Parameter> list1, List<Parameter> list2)
        {

            List<Parameter> list3 = new List<Parameter>();
            int soluonglist1;

            do
            {
                soluonglist1 = list1.Count;
                int im = 0;
                double min = 0;
                Parameter pmOfMin = null;
                double solist1 = 0;
                // Reads only the first item of list1, and list1 is never changed, so every round
                // uses the same target value.
                foreach (Parameter item in list1)
                {
                    solist1 = item.AsDouble();
                    break;
                }
                for (int i = 0; i < list2.Count; i++)
                {
                    double para3 = list2[i].AsDouble();
                    double soluongtuychen = Math.Abs(solist1 - para3);
                    if (i == 0)
                    {
                        min = soluongtuychen;
                        pmOfMin = list2[i];
                        im = i;
                    }
                    if (min > soluongtuychen)
                    {
                        min = soluongtuychen;
                        pmOfMin = list2[i];
                        im = i;
                    }
                    if (i == list2.Count - 1)
                    {
                        list2.Remove(list2[im]);
                    }
                }
                list3.Add(pmOfMin);
            } while (list3.Count != soluonglist1);




            List<Parameter> check = new List<Parameter>();
            do
            {

                double min = 0;
                int im = 0;
                Parameter pmOfMin = null;


                for (int i = 0; i < list3.Count; i++)
                {
                    // Null entries are skipped when searching for the minimum.
                    if (list3[i].IsNotNull())
                    {
                        double para3 = list3[i].AsDouble();
                        if (i == 0)
                        {
                            min = para3;
                            pmOfMin = list3[i];
                            im = i;
                        }
                        if (min > para3)
                        {
                            min = para3;
                            pmOfMin = list3[i];
                            im = i;
                        }
                        if (i == list3.Count - 1)
                        {
                            list3.Remove(list3[im]);
                        }
                    }
                }
                check.Add(pmOfMin);
            } while (check.Count != soluonglist1);

            return check;
        }
        /// <summary>
        /// Lets picking accept only elements in the area reinforcement category; elements without a
        /// category are refused.
        /// </summary>
        public class ReinforcementAreasSelectionFilter : ISelectionFilter
        {

            public bool AllowElement(Element element)
            {
                if ((element.Category).IsNotNull())
                {

                    if ((element.Category.Id).IntValue() == (int)BuiltInCategory.OST_AreaRein)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return false;
                }

            }

            /// <summary>
            /// Returning false rejects picks of sub-element references, so only whole elements can
            /// be selected.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }
        /// <summary>
        /// Lets picking accept only elements in the rebar category; elements without a category are
        /// refused.
        /// </summary>
        public class RebarsSelectionFilter : ISelectionFilter
        {

            public bool AllowElement(Element element)
            {
                if ((element.Category).IsNotNull())
                {

                    if ((element.Category.Id).IntValue() == (int)BuiltInCategory.OST_Rebar)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return false;
                }

            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }
        /// <summary>
        /// Holds a length parameter and its distinct values across positions; hook entries leave
        /// the parameter null with a single value.
        /// </summary>
        public class RebarParameterAndValues
        {
            public Parameter parameter { get; set; }
            public ICollection<double> listValue { get; set; }
        }

    }
}
