/*
 * Lets the user pick an imported CAD drawing in Revit, lists the layers found in its geometry, and
 * turns the curves on the layers they tick into model lines. Execute walks the import's geometry
 * twice. The first pass, through getListLayerFromCad, gathers the graphics style ids that fill the
 * layer dialog. The second, through getCurveFromGeometryInstance, collects placed curves on the
 * chosen layers, which are created inside one transaction while a progress form advances. Both
 * walkers recurse into nested geometry instances. The private createlistplane overloads group
 * model curves into connected chains by removing curves from a shared list as they are visited,
 * and two helpers pick the longest endpoint-to-endpoint line or the longest arc.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WinFormsApp = System.Windows.Forms.Application;

namespace TaldaTix.Tools.CadToLine
{
    /// <summary>
    /// Manual mode means the command opens and commits its own transaction, which is what the
    /// t.Start and t.Commit pair below does.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CadToLine : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            //Selection select import value from user
            Autodesk.Revit.UI.Selection.ISelectionFilter selFilter = new ImportCadSelectionFilter();
            // The filter limits the pick to import instances, so elemCad below is always an
            // imported drawing when a reference comes back.
            Reference refe = uiDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, selFilter, ManageResourcesLocal.Get("CadToLine_prompt_SelectCad"));
            // With no reference the command stops with an error code before any geometry is read.
            if (refe == null)
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_CAD_DRAWING_BEFORE_RUN);
            }

            ElementId eid = refe.ElementId;
            Element elemCad = doc.GetElement(eid);

            //Import Cad
            Autodesk.Revit.DB.Options options = new Autodesk.Revit.DB.Options();
            // Default options are enough here: the import's top-level geometry holds geometry
            // instances, and the layers live in their symbol geometry.
            GeometryElement geogeomCad = elemCad.get_Geometry(options);
            List<ElementId> listLayerCad = new List<ElementId>();
            foreach (Autodesk.Revit.DB.GeometryObject obj in geogeomCad)
            {
                if (obj is Autodesk.Revit.DB.GeometryInstance)
                {
                    Autodesk.Revit.DB.GeometryInstance geoinstCad = obj as Autodesk.Revit.DB.GeometryInstance;
                    listLayerCad = listLayerCad.Concat(this.getListLayerFromCad(geoinstCad)).ToList();
                }
            }
            // The walk reports one id per geometry object, so a layer appears once per object; for
            // example, three lines on one layer give three equal ids, and Distinct keeps one row
            // per layer.
            listLayerCad = listLayerCad.Distinct().ToList();
            ObservableCollection<LayerModel> layers = new ObservableCollection<LayerModel>();
            foreach (ElementId idl in listLayerCad)
            {
                LayerModel layer = new LayerModel();
                // Every layer starts unticked, so nothing is converted unless the user ticks at
                // least one row.
                layer.Check = false;
                layer.CadLayer = doc.GetElement(idl) as Autodesk.Revit.DB.GraphicsStyle;
                layers.Add(layer);
            }
            frmCadToLine frm = new frmCadToLine(new CadToLineViewModel(layers));
            frm.ShowDialog();
            // The ticked rows are read before the dialog result is checked, but they are used only
            // when the dialog returned true and the list is not empty.
            List<LayerModel> listLayer = frm.viewModel.ListLayer.Where(x => x.Check == true).ToList();
            if (frm.DialogResult == true && listLayer.Any())
            {
                // All model lines are created in this single transaction, so one commit keeps them
                // or none are written.
                t.Start(ManageResourcesLocal.Get("CadToLine_trans_Create3DLine"));
                List<Curve> listCurve = new List<Curve>();
                foreach (Autodesk.Revit.DB.GeometryObject obj in geogeomCad)
                {
                    if (obj is Autodesk.Revit.DB.GeometryInstance)
                    {
                        Autodesk.Revit.DB.GeometryInstance geoinstCad = obj as Autodesk.Revit.DB.GeometryInstance;
                        // The same geometry is walked again, now filtered to the ids of the ticked
                        // layers.
                        listCurve = listCurve.Concat(getCurveFromGeometryInstance(geoinstCad, doc, listLayer.Select(x => x.CadLayer.Id).ToList())).ToList();
                    }
                }

                double per = 0;
                double revCadToLine = 100;
                int countNum = listCurve.Count();
                // Each created curve advances the bar by 100 divided by the curve count; with 4
                // curves each step is 25, and the bar reaches 100 after the last one.
                double percercent = revCadToLine / countNum;

                progressForm.Show();
                foreach (Curve curve1 in listCurve)
                {
                    ModelLineBaseUtils.CreateModelLine(curve1, doc);
                    per = per + percercent;
                    progressForm.viewModel.incresment(per);
                }
                progressForm.Close();
                t.Commit();
            }

            return this.OkResult();
        }

        public class ImportCadSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            /// <summary>
            /// Only import instances can be highlighted or picked; every other element is refused.
            /// </summary>
            public bool AllowElement(Element element)
            {
                if (element is ImportInstance)
                    return true;
                return false;
            }

            public bool AllowReference(Reference refer, Autodesk.Revit.DB.XYZ point)
            {
                // References are always refused, so the user picks whole elements and never faces
                // or edges.
                return false;
            }
        }

        public List<Curve> getCurveFromGeometryInstance(Autodesk.Revit.DB.GeometryInstance inst, Document doc, List<ElementId> listLayerChecked)
        {
            List<Curve> listCurveCad = new List<Curve>();

            // The origin and the three basis vectors below rebuild the instance's transform, which
            // moves each symbol-space curve to where the import sits in the model.
            Autodesk.Revit.DB.XYZ ptSelected = inst.Transform.Origin;
            foreach (GeometryObject geoObj in inst.SymbolGeometry)
            {
                if (geoObj is Solid)
                {
                    foreach (Face fc in ((Autodesk.Revit.DB.Solid)geoObj).Faces)
                    {
                        // Faces on unticked layers are skipped; for a ticked face, every edge of
                        // every edge loop becomes one placed curve.
                        if (!listLayerChecked.Contains(fc.GraphicsStyleId)) continue;
                        Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
                        tf.Origin = ptSelected;
                        tf.BasisX = inst.Transform.BasisX;
                        tf.BasisY = inst.Transform.BasisY;
                        tf.BasisZ = inst.Transform.BasisZ;

                        foreach (EdgeArray lists in fc.EdgeLoops)
                        {
                            foreach (Edge edgs in lists)
                            {
                                Curve cv2 = edgs.AsCurve().CreateTransformed(tf);
                                listCurveCad.Add(cv2);
                            }
                        }
                    }
                }
                // This test starts a new if chain after the Solid test. A Solid matches none of
                // the branches below, so each object is handled by at most one branch.
                if (geoObj is Line)
                {
                    if (listLayerChecked.Contains(geoObj.GraphicsStyleId))
                    {
                        Autodesk.Revit.DB.Line geometryLine = geoObj as Line;
                        if (geometryLine != null)
                        {
                            Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
                            tf.Origin = ptSelected;
                            tf.BasisX = inst.Transform.BasisX;
                            tf.BasisY = inst.Transform.BasisY;
                            tf.BasisZ = inst.Transform.BasisZ;
                            Curve cv2 = geometryLine.CreateTransformed(tf);
                            listCurveCad.Add(cv2);
                        }
                    }
                }
                else if (geoObj is Autodesk.Revit.DB.Arc)
                {
                    if (listLayerChecked.Contains(geoObj.GraphicsStyleId))
                    {
                        Autodesk.Revit.DB.Arc geometryLine = geoObj as Autodesk.Revit.DB.Arc;
                        if (geometryLine != null)
                        {
                            Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
                            tf.Origin = ptSelected;
                            tf.BasisX = inst.Transform.BasisX;
                            tf.BasisY = inst.Transform.BasisY;
                            tf.BasisZ = inst.Transform.BasisZ;
                            Curve cv2 = geometryLine.CreateTransformed(tf);
                            listCurveCad.Add(cv2);
                        }
                    }
                }
                else if (geoObj is Autodesk.Revit.DB.GeometryInstance)
                {
                    Autodesk.Revit.DB.GeometryInstance geoInst = geoObj as Autodesk.Revit.DB.GeometryInstance;
                    // The recursive call already applies the nested instance's own transform. Its
                    // curves then receive this instance's transform, so transforms compose from
                    // the innermost instance outward.
                    listCurveCad = listCurveCad.Concat(getCurveFromGeometryInstance(geoInst, doc, listLayerChecked).Select(c => c.CreateTransformed(inst.Transform))).ToList();
                }
                // Poly line
                else if ((geoObj is PolyLine))
                {
                    // Polylines on unticked layers are skipped entirely.
                    if (!listLayerChecked.Contains(geoObj.GraphicsStyleId)) continue;
                    {
                        Autodesk.Revit.DB.PolyLine inPlane = geoObj as PolyLine;

                        // Check if null
                        if (inPlane != null)
                        {
                            IList<XYZ> pts = inPlane.GetCoordinates();

                            // Create lines
                            for (int j = 0; j < pts.Count(); j++)
                            {
                                // Every point except the last starts a segment to the next one, so
                                // a polyline of 4 points gives 3 lines.
                                if (j != pts.Count() - 1)
                                {
                                    // CreateBound throws when two consecutive points are too
                                    // close; the empty catch drops only that segment and keeps the
                                    // rest of the polyline.
                                    try
                                    {
                                        Autodesk.Revit.DB.Line geometryLine = Autodesk.Revit.DB.Line.CreateBound
                                            (pts[j], pts[j + 1]);

                                        // Move every curve of the PolyLine to the position of the inport
                                        Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
                                        tf.Origin = ptSelected;
                                        tf.BasisX = inst.Transform.BasisX;
                                        tf.BasisY = inst.Transform.BasisY;
                                        tf.BasisZ = inst.Transform.BasisZ;

                                        Curve cvAc = geometryLine.CreateTransformed(tf);
                                        listCurveCad.Add(cvAc);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }

            return listCurveCad;
        }

        /// <summary>
        /// Returns the graphics style id of every non-instance object in the symbol geometry,
        /// recursing into nested instances, with duplicates kept for the caller to remove.
        /// </summary>
        public List<ElementId> getListLayerFromCad(Autodesk.Revit.DB.GeometryInstance inst)
        {
            List<ElementId> listLayerCad = new List<ElementId>();
            {
                foreach (GeometryObject obj in inst.SymbolGeometry)
                {
                    if (obj is Autodesk.Revit.DB.GeometryInstance)
                    {
                        Autodesk.Revit.DB.GeometryInstance geoInst = obj as Autodesk.Revit.DB.GeometryInstance;
                        List<ElementId> elementIdcads = this.getListLayerFromCad(geoInst);
                        listLayerCad = listLayerCad.Concat(elementIdcads).ToList();
                    }
                    else
                    {
                        // Objects whose style id value is -1 carry no layer and add nothing to the
                        // list.
                        if (obj.GraphicsStyleId.IntValue() == -1)
                            continue;
                        listLayerCad.Add(obj.GraphicsStyleId);
                    }
                }
            }
            return listLayerCad;
        }

        /// <summary>
        /// Create list curve
        /// </summary>
        private List<List<Curve>> createlistplane(IList<Autodesk.Revit.DB.ModelCurve> listModelCurves, Autodesk.Revit.DB.Document doc)
        {
            // Builds one chain per starting arc or line: the starting curve followed by every
            // curve the recursive overload reaches from it. Along the way the overload removes
            // visited curves from listModelCurves, so the caller's list is emptied of arcs and
            // lines as the loop runs.
            List<List<Curve>> listLine = new List<List<Curve>>();
            TaldaTix.Tools.ProgressForm.frmProgress frm = new ProgressForm.frmProgress();
            double per = 0;
            double councurrent = listModelCurves.Count();
            frm.Show();
            for (int j = 0; j < listModelCurves.Count(); j++)
            {
                Autodesk.Revit.DB.Element moc = listModelCurves[j];
                // This id list is built from the current list, which still holds moc, so the Any
                // check below is true whenever it is reached.
                var listIdCurves = listModelCurves.ToList().Select(x => x.Id).ToList();
                if (moc is Autodesk.Revit.DB.ModelArc || moc is Autodesk.Revit.DB.ModelLine)
                {
                    List<Curve> listLinqe1 = new List<Curve>();
                    Curve geometryLine1 = (moc as Autodesk.Revit.DB.ModelCurve).GeometryCurve;
                    listLinqe1.Add(geometryLine1);
                    // The recursive call removes moc from the list, which shifts the next curve
                    // into slot j, so j steps back to revisit that slot. Other element types are
                    // never removed, so the loop moves past them.
                    j = j - 1;
                    if (listIdCurves.Any())
                    {
                        foreach (Element elem in createlistplane(moc, listModelCurves, doc))
                        {
                            Curve geometryLine = (elem as Autodesk.Revit.DB.ModelCurve).GeometryCurve;
                            listLinqe1.Add(geometryLine);
                        }
                    }
                    listLine.Add(listLinqe1);
                }
                // Progress is the share of curves already removed; for example, with 10 curves and
                // 4 removed it reports 40.
                per = ((councurrent - listModelCurves.Count()) / councurrent) * 100;
                frm.viewModel.incresment(per);
                // DoEvents lets the progress form repaint while this loop holds the thread.
                WinFormsApp.DoEvents();
            }
            frm.Close();
            return listLine;
        }

        private List<Element> createlistplane(Autodesk.Revit.DB.Element el, IList<Autodesk.Revit.DB.ModelCurve> listModelCurves, Autodesk.Revit.DB.Document doc)
        {
            List<Element> listLinq = new List<Element>();
            Curve GeometryCurve = (el as Autodesk.Revit.DB.ModelCurve).GeometryCurve;
            Autodesk.Revit.DB.ModelCurve melems = listModelCurves.Where(x => x.Id == el.Id).FirstOrDefault();
            // Removing el from the shared list marks it as visited for every level of the
            // recursion and for the caller's loop.
            listModelCurves.Remove(melems);
            if (!listModelCurves.Any())
            {
                return listLinq;
            }
            var listId = listModelCurves.ToList().Select(x => x.Id).ToList();
            // The candidates are looked up only among curves still in the list, so curves taken by
            // earlier chains are not offered again.
            IList<Autodesk.Revit.DB.Element> contactFaces = GetElementBaseUtils.GetElementContact(el, listId, doc);
            if (contactFaces.Any())
            {
                foreach (Element element in contactFaces)
                {
                    // Curves added by deeper calls are merged into listLinq, so this check also
                    // skips curves reached further along the chain.
                    if (listLinq.Any(x => x.Id == element.Id))
                        continue;
                    if (element is Autodesk.Revit.DB.ModelArc || element is Autodesk.Revit.DB.ModelLine)
                    {
                        Curve geometryCurve = (element as Autodesk.Revit.DB.ModelCurve).GeometryCurve;
                        IntersectionResultArray intersectionArray = new IntersectionResultArray();
                        SetComparisonResult comparisonResult = GeometryCurve.Intersect(geometryCurve, out intersectionArray);
                        // Only candidates whose intersection result is Disjoint or Subset join the
                        // chain; any other result skips the candidate.
                        if (comparisonResult != SetComparisonResult.Disjoint && comparisonResult != SetComparisonResult.Subset)
                        {
                            continue;
                        }
                        listLinq.Add(element);
                        // The search is depth first: the recursive call removes the candidate and
                        // adds everything reachable from it before the next candidate is tried.
                        List<Element> listLinq1 = createlistplane(element, listModelCurves, doc);
                        listLinq = listLinq.Concat(listLinq1).ToList();
                    }
                }
            }
            return listLinq;
        }

        /// <summary>
        /// Longest line between any two end points of the curves
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        private Autodesk.Revit.DB.Curve changeLineToCurve(List<Autodesk.Revit.DB.Curve> curves)
        {
            // Both endpoints of every curve are pooled, so the result can join points taken from
            // different curves.
            List<Autodesk.Revit.DB.XYZ> pts = new List<Autodesk.Revit.DB.XYZ>();
            List<Autodesk.Revit.DB.Curve> curves2 = new List<Autodesk.Revit.DB.Curve>();
            foreach (Autodesk.Revit.DB.Curve curve in curves)
            {
                pts.Add(curve.GetEndPoint(0));
                pts.Add(curve.GetEndPoint(1));
            }
            // Every ordered pair of distinct indices is tried; with 2 curves, 4 points give 12
            // attempts, each segment being built once in each direction.
            for (int j = 0; j < pts.Count(); j++)
            {
                for (int i = 0; i < pts.Count(); i++)
                {
                    if (i != j)
                    {
                        // Coincident points, such as a corner shared by two curves, make
                        // CreateBound throw; that pair is skipped.
                        try
                        {
                            curves2.Add(Autodesk.Revit.DB.Line.CreateBound
                                (pts[j], pts[i]));
                        }
                        catch { }
                    }
                }
            }
            // The longest of the segments that were built is returned.
            return curves2.OrderByDescending(x => x.Length).First();
        }

        private Autodesk.Revit.DB.Curve addtoLastQue(List<Autodesk.Revit.DB.Curve> curves)
        {
            // Only arcs are considered, and the longest one among them is returned.
            return curves.Where(x => x is Autodesk.Revit.DB.Arc).ToList().OrderByDescending(x => x.Length).First();
        }
    }
}
