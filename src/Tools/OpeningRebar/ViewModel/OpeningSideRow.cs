/*
 * A view-model row for one side of one opening. Its setters write into the shared settings'
 * override map, and its getters read back through it.
 */
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.OpeningRebar.Model;

namespace TaldaTix.Tools.OpeningRebar.ViewModel;

public class OpeningSideRow : BaseViewModel
{
	private readonly OpeningRebarSettings _settings;
	private readonly OpeningInfo _opening;

	public int Index { get; }
	public string Label { get; }
	public bool HasHost => _opening.SideHasHost[Index];

	public OpeningSideRow(OpeningRebarSettings settings, OpeningInfo opening, int index, string label)
	{
		_settings = settings;
		_opening = opening;
		Index = index;
		Label = label;
	}

	/// <summary>
	/// The override entry is created on the first edit, so openings with no edits leave no entry in
	/// the map.
	/// </summary>
	private OpeningOverride EnsureOverride()
	{
		if (!_settings.Overrides.TryGetValue(_opening.Key, out var ov))
		{
			ov = new OpeningOverride();
			_settings.Overrides[_opening.Key] = ov;
		}
		return ov;
	}

	public bool Enabled
	{
		get => _settings.SideEnabled(_opening.Key, Index, _opening.IsWall);
		// Any assignment stores an explicit override, even one equal to the default.
		set { EnsureOverride().Sides[Index] = value; OnPropertyChanged(nameof(Enabled)); }
	}

	public int DiameterMm
	{
		// Shows 0 rather than the global diameter when no override exists. Setting 0 or less
		// clears the slot, so the global value applies again.
		get => _settings.OverrideFor(_opening.Key)?.MainDiameterMm[Index] ?? 0;
		set { EnsureOverride().MainDiameterMm[Index] = value <= 0 ? null : value; OnPropertyChanged(nameof(DiameterMm)); }
	}

	public string CountText
	{
		get => _settings.OverrideFor(_opening.Key)?.MainCount[Index]?.ToString() ?? "";
		// Text that does not parse as an integer, such as "", clears the count override.
		set { EnsureOverride().MainCount[Index] = int.TryParse(value, out var n) ? n : null; OnPropertyChanged(nameof(CountText)); }
	}

	/// <summary>
	/// Raises change notices for all three values after the settings were changed elsewhere.
	/// </summary>
	public void Refresh()
	{
		OnPropertyChanged(nameof(Enabled));
		OnPropertyChanged(nameof(DiameterMm));
		OnPropertyChanged(nameof(CountText));
	}
}
