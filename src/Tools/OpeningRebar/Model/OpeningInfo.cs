/*
 * Describes one opening as the options editor sees it: its key, its size in millimetres, which of
 * its four sides have host material, and host outline loops as points.
 */
namespace TaldaTix.Tools.OpeningRebar.Model;

public class OpeningInfo
{
	public string Key { get; set; } = null!;
	public string? HostId { get; set; }
	public bool IsWall { get; set; }
	public double WidthMm { get; set; }
	public double HeightMm { get; set; }
	public bool[] SideHasHost { get; set; } = new bool[4];
	public List<List<System.Windows.Point>> HostLoops { get; set; } = new();

	// Corners 0..3 lie between the sides (0,2), (0,3), (1,3), (1,2), as OpeningRebarGeometry pairs them.
	private static readonly int[][] CornerSides = { new[] { 0, 2 }, new[] { 0, 3 }, new[] { 1, 3 }, new[] { 1, 2 } };

	/// <summary>
	/// A corner counts as hosted only when both of its sides are hosted. For example, corner 2
	/// needs sides 1 and 3 both true.
	/// </summary>
	public bool CornerHasHost(int corner) => SideHasHost[CornerSides[corner][0]] && SideHasHost[CornerSides[corner][1]];
}
