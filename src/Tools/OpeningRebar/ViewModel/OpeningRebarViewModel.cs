/*
 * Holds the state behind the opening rebar dialog: settings loaded from a JSON file at
 * construction, the openings with display labels, and four side rows for the selected opening.
 * Per-opening choices live in Settings.Overrides keyed by each opening's Key; ToggleCorner,
 * ResetOpening and ApplyToAllOpenings edit that dictionary and then raise OpeningChanged so the
 * view redraws. Changing SelectedOpening rebuilds the side rows and subscribes to their
 * PropertyChanged, which raises OpeningChanged too. Create validates, writes the settings back to
 * the same file and closes the window with a true dialog result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.OpeningRebar.Model;

namespace TaldaTix.Tools.OpeningRebar.ViewModel;

public class OpeningRebarViewModel : BaseViewModel
{
    private const string SettingsName = "frmOpeningRebar";

    private readonly ICommand _createCommand;

    private readonly OpeningRebarFormModel _strings = LanguageModel.Instance.ToolForm.OpeningRebarForm;

    private readonly MeshRebarFormModel _meshStrings = LanguageModel.Instance.ToolForm.MeshRebarForm;

    private readonly System.Func<OpeningRebarSettings, Model3DGroup> _buildPreview;

    private readonly string _previewCaption;

    private readonly bool _hasWalls;

    private OpeningRebarSettings _settings = new();

    /// <summary>
    /// Diameter choices paired with display text, e.g. 12 becomes "Ø12".
    /// </summary>
    private readonly List<System.Collections.Generic.KeyValuePair<int,string>> _diameters = RebarTypeUtils.StandardDiametersMm.Select(x =>
        new System.Collections.Generic.KeyValuePair<int, string>(x, $"Ø{x}")).ToList();
    
    private readonly List<OpeningInfo> _openings;

    private readonly List<System.Collections.Generic.KeyValuePair<OpeningInfo, string>> _openingItems;

    private readonly List<System.Collections.Generic.KeyValuePair<int, string>> _sideDiameters;

    private readonly ObservableCollection<OpeningSideRow> _sideRows = new();

    public OpeningRebarViewModel(System.Func<OpeningRebarSettings, Model3DGroup> buildPreview, string previewCaption,
        bool hasWalls, List<OpeningInfo> openings)
    {
        _buildPreview = buildPreview;
        _previewCaption = previewCaption;
        _hasWalls = hasWalls;

        _createCommand = new RelayCommand<Window>(Create);

        LoadSettings();

        // Side diameter choices put a 0 entry labelled with Strings.FormDefault ahead of the
        // standard diameters.
        _sideDiameters = new List<System.Collections.Generic.KeyValuePair<int, string>> { new(0, Strings.FormDefault) }.Concat(Diameters).ToList();

        // A null list is treated as empty, so HasOpenings is false and SelectedOpening stays null.
        _openings = openings ?? new List<OpeningInfo>();
        // Labels number openings from 1 and round the size; e.g. the second opening, a 1200.4 ×
        // 2100.6 wall opening, is formatted with 2, the wall text, its HostId, 1200 and 2101.
        _openingItems = Openings.Select((o, n) => new System.Collections.Generic.KeyValuePair<OpeningInfo, string>(o,
            string.Format(Strings.OpeningItem, n + 1, o.IsWall ? Strings.Wall : Strings.Floor, o.HostId,
                System.Math.Round(o.WidthMm), System.Math.Round(o.HeightMm)))).ToList();
        // Set last, once the lists exist; the setter builds the side rows and raises
        // OpeningChanged, which has no subscribers yet at this point.
        SelectedOpening = Openings.FirstOrDefault();
    }

    public ICommand CreateCommand => _createCommand;

    public OpeningRebarFormModel Strings => _strings;

    public MeshRebarFormModel MeshStrings => _meshStrings;

    public OpeningRebarSettings Settings
    {
        get => _settings;
        private set => _settings = value;
    }

    public System.Func<OpeningRebarSettings, Model3DGroup> BuildPreview => _buildPreview;

    public string PreviewCaption => _previewCaption;

    public bool HasWalls => _hasWalls;

    public bool SolidInViewSupported => false;

    public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> Diameters => _diameters;

    public System.Collections.Generic.List<OpeningInfo> Openings => _openings;

    public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<OpeningInfo, string>> OpeningItems => _openingItems;

    public bool HasOpenings => Openings.Any();

    public ObservableCollection<OpeningSideRow> SideRows => _sideRows;

    public event System.Action OpeningChanged;

    public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> SideDiameters => _sideDiameters;

    public OpeningInfo SelectedOpening
    {
        get => _selectedOpening;
        set
        {
            _selectedOpening = value;
            OnPropertyChanged(nameof(SelectedOpening));
            SideRows.Clear();
            if (value is not null)
            {
                // Exactly four rows, side indices 0–3, matching the four-element state arrays the
                // canvas draws.
                for (var side = 0; side < 4; side++)
                    SideRows.Add(new OpeningSideRow(Settings, value, side, SideLabel(value, side)));

                foreach (var row in SideRows)
                    row.PropertyChanged += OnSideRowChanged;
            }

            OpeningChanged?.Invoke();
        }
    }

    private OpeningInfo _selectedOpening;

    /// <summary>Label for one opening side: fixed names for wall openings, numbered edges otherwise.</summary>
    public string SideLabel(OpeningInfo opening, int side)
    {
        // Wall sides map 0 to sill, 1 to head, 2 to left jamb and 3 to right jamb; a wall side
        // outside 0–3 throws IndexOutOfRangeException.
        if (opening.IsWall)
            return new[] { Strings.Sill, Strings.Head, Strings.LeftJamb, Strings.RightJamb }[side];

        return string.Format(Strings.EdgeFormat, side + 1);
    }

    public void ToggleCorner(int corner)
    {
        if (SelectedOpening is null)
            return;

        var ovr = GetOrCreateOverride(SelectedOpening);
        // The stored value inverts what Settings.CornerEnabled currently reports for this corner,
        // so each click flips the corner state shown.
        ovr.Corners[corner] = !Settings.CornerEnabled(SelectedOpening.Key, corner);
        OpeningChanged?.Invoke();
    }

    /// <summary>Drops this opening's override → back to the defaults for everything.</summary>
    public void ResetOpening()
    {
        if (SelectedOpening is null)
            return;

        // After the key is gone, rows are refreshed because their values are read from Settings.
        Settings.Overrides.Remove(SelectedOpening.Key);
        foreach (var row in SideRows)
            row.Refresh();

        OpeningChanged?.Invoke();
    }

    /// <summary>Copies this opening's override onto every other opening.</summary>
    public void ApplyToAllOpenings()
    {
        if (SelectedOpening is null)
            return;

        // When the selected opening has no override, the loop removes the others' overrides
        // instead; otherwise each other opening gets its own Clone rather than a shared reference.
        var source = Settings.OverrideFor(SelectedOpening.Key);
        // ReferenceEquals skips the selected opening itself.
        foreach (var other in Openings.Where(o => !ReferenceEquals(o, SelectedOpening)))
        {
            if (source is null)
                Settings.Overrides.Remove(other.Key);
            else
                Settings.Overrides[other.Key] = source.Clone();
        }

        OpeningChanged?.Invoke();
    }

    private OpeningOverride GetOrCreateOverride(OpeningInfo a)
    {
        // Creates and stores an empty override on first use, so changes made through the returned
        // object are kept in Settings.
        if (!Settings.Overrides.TryGetValue(a.Key, out var ovr))
        {
            ovr = new OpeningOverride();
            Settings.Overrides[a.Key] = ovr;
        }

        return ovr;
    }

    private void Create(Window a)
    {
        // Invalid values show a warning and leave the window open without saving.
        if (!IsValid())
        {
            BsDialog.Warn(Strings.InvalidValues, Strings.Title);
            return;
        }

        // Settings are written only here, after validation has passed.
        SaveSettings();
        a.DialogResult = true;
        a.Close();
    }

    /// <summary>Checks the default settings and the main bar counts of the per-opening overrides.</summary>
    public bool IsValid()
    {
        var s = Settings;
        // At least one bar type must be active.
        if (!s.UBarsActive && !s.MainActive && !s.DiagonalActive)
            return false;

        if (s.MinSizeMm < 0 || s.ExtraCoverMm < 0)
            return false;

        if (s.UBarsActive && (s.UBarSpacingMm <= 0 || s.UBarLegMm <= 0))
            return false;

        // Main count must be 1–10; spacing is checked only from two bars up, so MainCount 1 with
        // spacing 0 passes while MainCount 3 with spacing 0 fails.
        if (s.MainActive && (s.MainCount < 1 || s.MainCount > 10 || s.MainExtensionMm < 0
                             || s.MainCount > 1 && s.MainSpacingMm <= 0))
            return false;

        if (s.DiagonalActive && (s.DiagonalCount < 1 || s.DiagonalCount > 10 || s.DiagonalLengthMm <= 0
                                 || s.DiagonalCount > 1 && s.DiagonalSpacingMm <= 0))
            return false;

        // Each override holds a collection of main counts; every one, across all openings and not
        // only the selected one, must be 1–10.
        if (s.MainActive && s.Overrides.Values.SelectMany(o => o.MainCount).Any(v => v is < 1 or > 10))
            return false;

        // An override count above 1 also needs a positive default spacing; e.g. default MainCount
        // 1, MainSpacingMm 0 and an override count of 2 fails here though the default check
        // passed.
        if (s.MainActive && s.MainSpacingMm <= 0 && s.Overrides.Values.SelectMany(o => o.MainCount).Any(value => value > 1))
            return false;

        return true;
    }

    private void LoadSettings()
    {
        try
        {
            // A missing file, a null result or any exception while reading or parsing leaves the
            // default settings in place.
            var path = $"{SettingsName}".SaveSettingJsonPath();
            if (!System.IO.File.Exists(path))
                return;

            var loaded = JsonSerializer.Deserialize<OpeningRebarSettings>(System.IO.File.ReadAllText(path));
            if (loaded.IsNotNull())
                Settings = loaded!;
        }
        catch (System.Exception)
        {
        }
    }

    private void SaveSettings()
    {
        try
        {
            var path = $"{SettingsName}".SaveSettingJsonPath();
            // Write errors are swallowed, so Create still closes the window when the file could
            // not be saved.
            System.IO.File.WriteAllText(path, JsonSerializer.Serialize(Settings));
        }
        catch (System.Exception)
        {
        }
    }

    private void OnSideRowChanged(object s, PropertyChangedEventArgs a)
    {
        // A property change on any side row raises OpeningChanged, which the view uses to redraw
        // the canvas.
        OpeningChanged?.Invoke();
    }
}
