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
}
