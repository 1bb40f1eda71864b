/*
 * Plain data for one bar: its key, its section position and its diameter, in millimetres.
 */
namespace TaldaTix.Tools.RebarCanvas;

public class SectionBar
{
    public string Key { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double DiameterMm { get; set; }
}
