/*
 * Places the rebar of a single column by reading its geometry, skipping a column the licence check
 * turns down, and then choosing a drawing path by section shape. Circle and polygon columns use
 * the shape-aware overloads, and any other shape uses the B, H, X, Y based ones.
 */
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Tools.ColumnRebar.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.ColumnRebar
{
    public partial class ColumnRebar
    {
        /// <summary>
        /// Places the bars of one column as the window set them: the main bars and stirrups of its shape,
        /// then the support ties picked on its section. A column the command does not cover is left alone.
        /// </summary>
        internal void Post(Element element, ColumnRebarViewModel viewModel)
        {
            // Only a FamilyInstance can host the bars; any other element throws with the localized
            // NotRebarHost text, and the caller must handle it.
            if (!(element is FamilyInstance instance)) { throw new InvalidOperationException(LanguageModel.Instance.ToolForm.ColumnRebarForm.NotRebarHost); }
            var geometry = ColumnGeometry.Read(instance, rebarLog);
            // The column is skipped, not failed, when IsLicensed turns down the IsRebarFriendly
            // result; rebarLog may be null, so ?. makes logging optional.
            if (!IsLicensed(IsRebarFriendly(geometry)))
            {
                rebarLog?.Write($"柱 {element.Id}（{DescribeSection(geometry)}）不在本命令范围内，已跳过。");
                return;
            }
            var cover = RebarHostUtils.GetCover(element);
            switch (geometry.Shape)
            {
                case ColumnShape.Circle:
                    renderMainBarOfType1(viewModel, element, geometry, cover, geometry.Base, geometry.Length);
                    RenderCircleStirrups(viewModel, element, geometry, cover);
                    int roundDiameter = viewModel.DiameterMm(viewModel.MainRebarViewModel.RoundDiameterSelectedIndex);
                    // Support points are keyed by position: for example, three points give R0, R1
                    // and R2, each paired with the one diameter of the selected round-bar index.
                    // Index keys cannot repeat, so ToDictionary never meets a duplicate.
                    RenderSectionSupportStirrups(viewModel, element, geometry, GetCenterPointRebarOfPolygonColumnOrCircleColumn(viewModel, geometry, cover)
                        .Select((point, index) => (Key: "R" + index.ToString(), Point: point))
                        .ToDictionary(bar => bar.Key, bar => (bar.Point, roundDiameter)));
                    break;
                case ColumnShape.Polygon:
                    RenderMainBarOfType2(viewModel, element, geometry, cover, 0, geometry.Length);
                    // Each tie loop is passed as a function of offset that moves every curve along
                    // the axis, so the stirrup helper can build that loop at any height.
                    foreach (var loop in GetPolygonTieLoops(viewModel, geometry, cover))
                    {
                        renderStirrupBarType1(viewModel, doc, element, geometry.Length, geometry.Axis,
                            offset => loop.Select(curve => curve.CreateTransformed(Transform.CreateTranslation(geometry.Axis * offset))).ToList(), geometry.Shape);
                    }
                    // Keys and diameters come from the helper; two bars with the same key would
                    // make ToDictionary throw ArgumentException.
                    RenderSectionSupportStirrups(viewModel, element, geometry, GetCenterPointAndRadiusToRenderType2(viewModel, geometry, cover)
                        .ToDictionary(bar => bar.Key, bar => (bar.Point, bar.Diameter)));
                    break;
                // Any other shape uses the overloads taking doc, B, H, cover, Length, Base, X and
                // Y, with stirrups built from arc loops at each offset.
                default:
                    renderMainBarOfType1(viewModel, doc, element, geometry.B, geometry.H, cover, geometry.Length, geometry.Base, geometry.X, geometry.Y);
                    renderMainBarOfType2(viewModel, doc, element, geometry.B, geometry.H, cover, geometry.Length, geometry.Base, geometry.X, geometry.Y);
                    renderMainBarOfType3(viewModel, doc, element, geometry.B, geometry.H, cover, geometry.Length, geometry.Base, geometry.X, geometry.Y);
                    renderStirrupBarType1(viewModel, doc, element, geometry.Length, geometry.Axis, offset => ConvertArcLoopsToCurveLoops(viewModel, geometry, cover, offset), geometry.Shape);
                    RenderSupportStirrup(viewModel, doc, element, geometry.B, geometry.H, cover, geometry.Length, geometry.Base, geometry.X, geometry.Y);
                    break;
            }
            // This line is reached only when every step above returns; an exception from any
            // render call skips this success line.
            rebarLog?.Write($"柱 {element.Id}（{DescribeSection(geometry)}）钢筋已布置。");
        }
    }
}
