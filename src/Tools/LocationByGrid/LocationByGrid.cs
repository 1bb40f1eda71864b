/*
 * Tags elements with their nearest grid intersection. PreExecute keeps the selected elements that
 * have a category and a point, and it computes every grid crossing in plan. Execute then works in
 * one transaction: for each element it finds the closest crossing and writes that crossing's name
 * into the element's Comments.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.LocationByGrid
{
    /// <summary>
    /// Writes the nearest grid intersection of each selected element (e.g. "B-3") into its Comments.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LocationByGrid : RevitBaseCommand
    {
        List<Element> listElement { get; set; }
        List<KeyValuePair<XYZ, string>> listIntersection { get; set; }

        public override IRevitBaseCommandResult PreExecute()
        {
            var selectedIds = uiDoc.Selection.GetElementIds();
            // GetPoint runs here only to drop elements with no location and no bounding box, so
            // Execute can count on a point.
            listElement = selectedIds.Select(x => doc.GetElement(x)).Where(x => x != null && x.Category != null && GetPoint(x) != null).ToList();
            if (listElement.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }
            listIntersection = GetGridIntersections(new FilteredElementCollector(doc).OfClass(typeof(Grid)).Cast<Grid>().ToList());
            if (listIntersection.Count == 0)
            {
                return this.ErrorResult(RevitCommandErrorCode.INVALID_REF_LOCATION);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            t.Start(LanguageModel.Instance.RibbonPanel.SupportPanel.LocationByGridName);
            foreach (var element in listElement)
            {
                XYZ point = GetPoint(element);
                // Dropped to elevation 0 to match the crossings, which are computed on flattened
                // grid lines.
                point = new XYZ(point.X, point.Y, 0);
                // The nearest crossing is taken however far away it is; PreExecute has already
                // ensured that the list is not empty.
                var nearest = listIntersection.OrderBy(x => x.Key.DistanceTo(point)).First();
                var parameter = element.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
                // Elements without a writable Comments parameter are passed over silently.
                if (parameter != null && !parameter.IsReadOnly)
                {
                    parameter.Set(nearest.Value);
                }
            }
            t.Commit();
            return this.OkResult();
        }

        /// <summary>
        /// The points where two grids cross in plan, named by the two grids, letters first ("B-3").
        /// </summary>
        public List<KeyValuePair<XYZ, string>> GetGridIntersections(List<Grid> listGrid)
        {
            var result = new List<KeyValuePair<XYZ, string>>();
            for (int i = 0; i < listGrid.Count; i++)
            {
                // Each unordered pair of grids is tested once.
                for (int j = i + 1; j < listGrid.Count; j++)
                {
                    var line1 = FlattenLine(listGrid[i].Curve);
                    var line2 = FlattenLine(listGrid[j].Curve);
                    // Curved grids yield no line and are skipped.
                    if (line1 == null || line2 == null) continue;
                    // Bound lines report Overlap only where the segments themselves cross, so
                    // grids that would meet only if extended give no crossing.
                    if (line1.Intersect(line2, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null || results.Size == 0) continue;
                    // Ordering on whether a name parses as an integer puts non-numeric names
                    // first. Because the sort is stable, it otherwise keeps the pair's order: "3"
                    // and "B" give "B-3", while "1" and "2" give "1-2".
                    var name = string.Join("-", new[] { listGrid[i].Name, listGrid[j].Name }.OrderBy(x => int.TryParse(x, out _)));
                    result.Add(new KeyValuePair<XYZ, string>(results.Cast<IntersectionResult>().First().XYZPoint, name));
                }
            }
            return result;
        }

        private static Line FlattenLine(Curve curve)
        {
            if (curve is not Line) return null;
            XYZ p0 = curve.GetEndPoint(0), p1 = curve.GetEndPoint(1);
            return Line.CreateBound(new XYZ(p0.X, p0.Y, 0), new XYZ(p1.X, p1.Y, 0));
        }

        private static XYZ GetPoint(Element element)
        {
            if (element.Location is LocationPoint locationPoint) return locationPoint.Point;
            // For curve-based elements the two end points go to trungDiem. Otherwise the bounding
            // box corners do, and an element without a bounding box has no point.
            if (element.Location is LocationCurve locationCurve) return GeometryBaseUtils.trungDiem(locationCurve.Curve.GetEndPoint(0), locationCurve.Curve.GetEndPoint(1));
            var box = element.get_BoundingBox(null);
            return box == null ? null : GeometryBaseUtils.trungDiem(box.Min, box.Max);
        }
    }
}
