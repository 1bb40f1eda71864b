/*
 * Holds per-opening choices in four-slot arrays indexed by side or corner, where null means the
 * global setting applies.
 */
namespace TaldaTix.Tools.OpeningRebar.Model;

public class OpeningOverride
{
	public bool?[] Sides { get; set; } = new bool?[4];
	public bool?[] Corners { get; set; } = new bool?[4];
	public int?[] MainDiameterMm { get; set; } = new int?[4];
	public int?[] MainCount { get; set; } = new int?[4];

	/// <summary>
	/// Each array is copied, so edits to the clone do not reach the source.
	/// </summary>
	public OpeningOverride Clone() => new()
	{
		Sides = (bool?[])Sides.Clone(),
		Corners = (bool?[])Corners.Clone(),
		MainDiameterMm = (int?[])MainDiameterMm.Clone(),
		MainCount = (int?[])MainCount.Clone()
	};
}
