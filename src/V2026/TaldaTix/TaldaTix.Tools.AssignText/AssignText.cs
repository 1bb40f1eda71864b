/*
 * Copies text from the nearest text note in the active 2D view into a chosen parameter of the
 * elements picked in a dialog. Execute gathers the view's instance elements that have a category
 * and offers only the categories that correctCategory accepts. After the dialog is confirmed, one
 * transaction handles each selected element. For each one it finds a point on the view plane,
 * picks the closest text note, sets the parameter and can draw a detail line between them. The
 * inherited doc, t and progressForm are used throughout.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;

namespace TaldaTix.Tools.AssignText;

[Transaction(TransactionMode.Manual)]
public class AssignText : RevitBaseCommand
{
    public override IRevitBaseCommandResult Execute()
    {
        if (doc.ActiveView.ViewType == ViewType.ThreeD)
            return this.ErrorResult(RevitCommandErrorCode.ONLY_WORK_IN_2D);

        IList<Element> allElementsInView = new List<Element>();
        allElementsInView = GetElementBaseUtils.GetInstanceElementsInView(doc);
        // Elements without a category are dropped, so the Category.Id grouping below never reads a
        // null category.
        allElementsInView = allElementsInView.Where(a => a.Category != null).ToList();

        // Categories are made distinct by Id, keeping the first of each, and only structural
        // framing, foundation or column categories are offered.
        var frmT = new frmAssignText(
            new AssignTextViewModel(
                allElementsInView
                    .Select(a => a.Category)
                    .GroupBy(a => a.Id)
                    .Select(a => a.First())
                    .Where(a => correctCategory(a)).ToList(),
                allElementsInView));
        frmT.ShowDialog();
        
        // The selection is read before the result check but is only used when the dialog returns
        // true.
        IList<Element> allSelectedElements = frmT.viewModel.selectedElements;
        if (frmT.DialogResult == true)
        {
            var targetParameter = frmT.viewModel.currentParameter;
            if (!targetParameter.IsNotNull())
                return this.ErrorResult(RevitCommandErrorCode.INVALID_PARAMETER);
            bool drawDetialLine = frmT.viewModel.CheckDetailLine;
            IList<Element> allText = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_TextNotes)
                .ToElements();
            // The plane's normal is the view direction and it passes through the view origin, so
            // every point is passed through ProjectOnto with this one plane.
            Plane pl_Flat = Plane.CreateByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            t.Start("TaldaTix - Assign Text");
            progressForm.Show();
            foreach (Element element in allSelectedElements)
            {
                XYZ elePoint = null;
                try
                {
                    // An element without a LocationCurve throws here, and the catch falls back to
                    // a LocationPoint. Elements with neither are skipped.
                    Curve curve = (element.Location as LocationCurve).Curve;
                    elePoint = GeometryBaseUtils.trungDiem(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    elePoint = GeometryBaseUtils.ProjectOnto(pl_Flat, elePoint);
                }
                catch
                {
                    if (!(element.Location is LocationPoint locationPoint))
                        continue;
                    elePoint = locationPoint.Point;
                    elePoint = GeometryBaseUtils.ProjectOnto(pl_Flat, elePoint);
                }

                double minDist = 0;
                Element newTextElement = null;
                XYZ closestXYZ = null;
                foreach (Element text in allText)
                {
                    XYZ newText_xyz = (text as TextElement).Coord;
                    newText_xyz = GeometryBaseUtils.ProjectOnto(pl_Flat, newText_xyz);
                    double curDist = elePoint.DistanceTo(newText_xyz);
                    // The first text always wins while newTextElement is null. Because of <=, a
                    // tie goes to the later text.
                    if (newTextElement.IsNull() || curDist <= minDist)
                    {
                        minDist = curDist;
                        newTextElement = text;
                        closestXYZ = newText_xyz;
                    }
                }
                try
                {
                    // When the view has no text notes, newTextElement stays null. This call then
                    // throws, the exception is swallowed and the element keeps its value.
                    element.get_Parameter(targetParameter.Definition).Set((newTextElement as TextElement).Text);
                }
                catch
                {
                }

                if (drawDetialLine && closestXYZ != null)
                {
                    Curve detial_line = Line.CreateBound(elePoint, closestXYZ);
                    doc.Create.NewDetailCurve(doc.ActiveView, detial_line);
                }

                // The step is recomputed on every pass. The loop never runs with zero selected
                // elements, so Count() is never zero here.
                progressForm.viewModel.step = progressForm.viewModel.percentage / allSelectedElements.Count();
                progressForm.viewModel.IncresmentByStep();
            }

            t.Commit();
            progressForm.Close();
        }
        return this.OkResult();
    }

    /// <summary>
    /// Returns true only for structural framing, structural foundation and structural columns.
    /// </summary>
    public bool correctCategory(Category cate)
    {
        bool rt = false;
        if (cate.Id.IntValue() == (int)BuiltInCategory.OST_StructuralFraming)
            rt = true;
        if (cate.Id.IntValue() == (int)BuiltInCategory.OST_StructuralFoundation)
            rt = true;
        if (cate.Id.IntValue() == (int)BuiltInCategory.OST_StructuralColumns) rt = true;
        return rt;
    }
}
