/*
 * Holds one column cross-section in millimetres, with its outline, tie polylines and bars, which
 * the stirrup view passes on to the rebar canvas when it redraws.
 */
using TaldaTix.Tools.RebarCanvas;
using System.Collections.Generic;
using System.Windows;

namespace TaldaTix.Tools.ColumnRebar.Model;

/// <summary>
/// 画布当前断面的数据，尺寸单位为 mm。
/// </summary>
public class ColumnCanvasSection
{
    public double WidthMm { get; set; }
    public double HeightMm { get; set; }
    public double CoverMm { get; set; }
    public double StirrupDiameterMm { get; set; }

    public List<List<Point>> Outline { get; set; }
    public List<List<Point>> Ties { get; set; }
    public List<SectionBar> Bars { get; set; }
}
