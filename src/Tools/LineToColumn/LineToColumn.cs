/*
 * Turns picked model lines into structural columns. PreExecute keeps the picked curves, and
 * Execute shows the dialog and passes its choices to CreateColumns. CreateColumns groups the
 * curves into closed loops and keeps the loops that GetRectangle reads as rectangles. Inside one
 * transaction it then places a column for each, with a type found or made by GetColumnType.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.LineToColumn
{
    [Transaction(TransactionMode.Manual)]
    public class LineToColumn : RevitBaseCommand
    {
        private List<Curve> listCurve;

        public override IRevitBaseCommandResult PreExecute()
        {
            IList<Reference> references = uiDoc.Selection.PickObjects(ObjectType.Element, new LineToSlab.LineToSlab.LineSelectionFilter(), LanguageModel.Instance.ToolForm.ColumnFromLineForm.Name);
            // Each picked element is read as a ModelCurve, and only its geometry curve is kept for
            // the loop search.
            listCurve = references.Select(x => (doc.GetElement(x) as ModelCurve).GeometryCurve).ToList();
            if (!listCurve.Any())
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            frmLineToColumn frm = new frmLineToColumn(new LineToColumnViewModel(doc));
            frm.ShowDialog();
            LineToColumnViewModel viewModel = frm.viewModel;
            // A closed dialog or an empty type or level choice ends the command without changes,
            // since no transaction has started yet.
            if (frm.DialogResult != true || viewModel.SelectedColumnType == null || viewModel.BaseLevel == null || viewModel.TopLevel == null)
            {
                return this.CancelResult();
            }
            return CreateColumns(listCurve, viewModel.SelectedColumnType, viewModel.WidthParameter, viewModel.HeightParameter, viewModel.BaseLevel, viewModel.TopLevel, viewModel.OffsetFromBase, viewModel.OffsetFromTop, viewModel.Tolerance);
        }

        /// <summary>
        /// A column at each rectangle of the curves: a type of the column's family whose width and height parameters
        /// are the rectangle's sides (the chosen type duplicated when there is none), turned with the rectangle,
        /// from the base level to the top level with the offsets (mm); refused when the curves make no rectangle.
        /// </summary>
        public IRevitBaseCommandResult CreateColumns(List<Curve> curves, FamilySymbol columnType, string widthParameter, string heightParameter, Level baseLevel, Level topLevel, double offsetFromBase, double offsetFromTop, double tolerance)
        {
            double toleranceFt = UnitBaseUtils.MmToFt(tolerance);
            // Loops that are not four-line rectangles are dropped silently. The command fails only
            // when no loop survives, and then before the transaction starts.
            List<(XYZ Center, double Width, double Height, double Angle)> rectangles = LineToSlab.LineToSlab.GetClosedLoops(curves, toleranceFt)
                .Select(x => GetRectangle(x, toleranceFt)).Where(x => x.HasValue).Select(x => x.Value).ToList();
            if (!rectangles.Any())
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.INVALID_DATA);
            }
            t.Start(LanguageModel.Instance.ToolForm.ColumnFromLineForm.Name);
            foreach (var rectangle in rectangles)
            {
                FamilySymbol symbol = GetColumnType(columnType, widthParameter, heightParameter, rectangle.Width, rectangle.Height, toleranceFt);
                if (symbol == null)
                {
                    // Rolling back also discards the columns and duplicated types of earlier
                    // rectangles, so the command is all or nothing.
                    t.RollBack();
                    return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.INVALID_PARAMETER);
                }
                if (!symbol.IsActive) symbol.Activate();
                // The column goes at the rectangle centre in plan but at the base level's
                // elevation, whatever height the lines were drawn at.
                XYZ center = new XYZ(rectangle.Center.X, rectangle.Center.Y, baseLevel.Elevation);
                FamilyInstance column = doc.Create.NewFamilyInstance(center, symbol, baseLevel, StructuralType.Column);
                // The top level and both offsets (mm converted to feet) are set only when the
                // instance has these parameters.
                column.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM)?.Set(topLevel.Id);
                column.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM)?.Set(UnitBaseUtils.MmToFt(offsetFromBase));
                column.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM)?.Set(UnitBaseUtils.MmToFt(offsetFromTop));
                // Turns the column about a vertical axis through its centre so its width follows
                // the first side; near-zero angles are skipped.
                if (Math.Abs(rectangle.Angle) > 1e-9)
                {
                    ElementTransformUtils.RotateElement(doc, column.Id, Line.CreateBound(center, center + XYZ.BasisZ), rectangle.Angle);
                }
            }
            t.Commit();
            return this.OkResult();
        }

        /// <summary>
        /// Centre, sides and angle of a loop of four lines with right corners: the width runs along the first side,
        /// turned by the angle (within ±90°) from the X axis.
        /// </summary>
        public static (XYZ Center, double Width, double Height, double Angle)? GetRectangle(List<Curve> loop, double tolerance)
        {
            if (loop.Count != 4 || loop.Any(x => !(x is Line))) return null;
            List<Line> lines = loop.Cast<Line>().ToList();
            for (int i = 0; i < 4; i++)
            {
                // Each side must be perpendicular to the next, and the modulo checks the fourth
                // against the first.
                if (Math.Abs(lines[i].Direction.DotProduct(lines[(i + 1) % 4].Direction)) > 1e-6) return null;
            }
            if (Math.Abs(lines[0].Length - lines[2].Length) > tolerance || Math.Abs(lines[1].Length - lines[3].Length) > tolerance) return null;
            // The mean of the four start points is the centre: corners (0,0), (4,0), (4,2), (0,2)
            // give (2,1).
            XYZ center = lines.Select(x => x.GetEndPoint(0)).Aggregate((a, b) => a + b) / 4;
            XYZ direction = lines[0].Direction;
            // The angle is folded into (-90°, 90°]. A first side along -X gives 180°, folded to 0,
            // and one along -Y gives -90°, folded to 90°. A rectangle turned by 180° covers the
            // same footprint.
            double angle = Math.Atan2(direction.Y, direction.X);
            if (angle > Math.PI / 2 + 1e-9) angle -= Math.PI;
            if (angle <= -Math.PI / 2 + 1e-9) angle += Math.PI;
            return (center, lines[0].Length, lines[1].Length, angle);
        }

        // The type of the column's family with these sides, else the chosen type duplicated and given them.
        private FamilySymbol GetColumnType(FamilySymbol columnType, string widthParameter, string heightParameter, double width, double height, double tolerance)
        {
            // Returns null when the chosen type lacks either named parameter, which CreateColumns
            // turns into INVALID_PARAMETER.
            if (columnType.LookupParameter(widthParameter) == null || columnType.LookupParameter(heightParameter) == null) return null;
            // Searches every type with the same family name. A type lacking a parameter reads -1
            // there, far from any positive side length. A type duplicated for an earlier rectangle
            // is found here for a later one of the same size.
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(x => x.FamilyName == columnType.FamilyName)
                .FirstOrDefault(x => Math.Abs((x.LookupParameter(widthParameter)?.AsDouble() ?? -1) - width) <= tolerance
                    && Math.Abs((x.LookupParameter(heightParameter)?.AsDouble() ?? -1) - height) <= tolerance);
            if (symbol != null) return symbol;
            // The new type is named by its sides rounded to mm; for example, 0.984 ft by 1.640 ft
            // gives "300 x 500mm".
            symbol = columnType.Duplicate($"{Math.Round(UnitBaseUtils.FtToMm(width))} x {Math.Round(UnitBaseUtils.FtToMm(height))}mm") as FamilySymbol;
            symbol.LookupParameter(widthParameter).Set(width);
            symbol.LookupParameter(heightParameter).Set(height);
            return symbol;
        }
    }
}
