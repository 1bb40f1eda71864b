/*
 * Global opening-rebar settings plus a per-opening override map. Each lookup method checks the
 * opening's override slot first and falls back to the global value when the key, the entry or the
 * slot is missing.
 */
namespace TaldaTix.Tools.OpeningRebar.Model;

public class OpeningRebarSettings
{
	public double MinSizeMm { get; set; } = 300;

	public bool Head { get; set; } = true;
	public bool Sill { get; set; } = true;
	public bool Jambs { get; set; } = true;

	public bool UBarsActive { get; set; } = true;
	public int UBarDiameterMm { get; set; } = 10;
	public double UBarSpacingMm { get; set; } = 150;
	public double UBarLegMm { get; set; } = 400;

	public bool MainActive { get; set; } = true;
	public int MainDiameterMm { get; set; } = 16;
	public int MainCount { get; set; } = 2;
	public double MainSpacingMm { get; set; } = 100;
	public double MainExtensionMm { get; set; } = 600;

	public bool DiagonalActive { get; set; } = true;
	public int DiagonalDiameterMm { get; set; } = 12;
	public int DiagonalCount { get; set; } = 2;
	public double DiagonalSpacingMm { get; set; } = 100;
	public double DiagonalLengthMm { get; set; } = 1200;

	public double ExtraCoverMm { get; set; } = 0;

	public bool UnobscuredInView { get; set; } = true;
	public bool SolidInView { get; set; } = true;

	/// <summary>
	/// The overrides are excluded from JSON, so serialized settings carry only the global values.
	/// </summary>
	[System.Text.Json.Serialization.JsonIgnore]
	public Dictionary<string, OpeningOverride> Overrides { get; set; } = new();

	public OpeningOverride? OverrideFor(string? key) =>
		key != null && Overrides.TryGetValue(key, out var ov) ? ov : null;

	/// <summary>
	/// For walls, side 1 follows Head, side 0 follows Sill, and sides 2 and 3 follow Jambs. Every
	/// side of a non-wall opening is on unless an override turns it off.
	/// </summary>
	public bool SideEnabled(string? key, int side, bool isWall)
	{
		var ov = OverrideFor(key)?.Sides[side];
		if (ov != null) return ov.Value;

		if (isWall)
		{
			if (side == 1) return Head;
			if (side == 0) return Sill;
			return Jambs;
		}
		return true;
	}

	/// <summary>
	/// Corners default to enabled when there is no override.
	/// </summary>
	public bool CornerEnabled(string? key, int corner) =>
		OverrideFor(key)?.Corners[corner] ?? true;

	public int SideDiameterMm(string? key, int side) =>
		OverrideFor(key)?.MainDiameterMm[side] ?? MainDiameterMm;

	public int SideCount(string? key, int side) =>
		OverrideFor(key)?.MainCount[side] ?? MainCount;

	/// <summary>
	/// Only the two view-visibility flags are passed on to the mesh builder settings.
	/// </summary>
	public MeshRebar.Model.MeshRebarSettings BuilderSettings() => new()
	{
		UnobscuredInView = UnobscuredInView,
		SolidInView = SolidInView
	};
}
