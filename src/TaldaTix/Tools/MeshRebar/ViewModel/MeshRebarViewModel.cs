/*
 * Holds the state of the floor or wall mesh rebar form. The kind chosen at construction switches
 * every caption between floor and wall texts, and one MeshRebarSettings object carries the inputs.
 * The constructor builds the major-direction choices and then loads any settings saved earlier for
 * this kind from a JSON file. The create command validates the settings, saves them back to the
 * same file and closes the window with a true dialog result. The preview delegate passed in is
 * exposed for the view, which calls IsValid before using it.
 */
using System;
using System.Collections.Generic;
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
using TaldaTix.Tools.MeshRebar.Model;

namespace TaldaTix.Tools.MeshRebar.ViewModel;

public class MeshRebarViewModel : BaseViewModel
{
    /// <summary>
    /// Prefix of the settings file name. The kind is appended to it, so floor and wall forms keep
    /// separate saved settings.
    /// </summary>
    private const string FormName = "frmMeshRebar";

    private readonly ICommand _createCommand;
    private readonly MeshRebarFormModel _strings = LanguageModel.Instance.ToolForm.MeshRebarForm;
    private readonly MeshRebarKind _kind;
    private MeshRebarSettings _settings = new();

    private readonly Func<MeshRebarSettings, Model3DGroup> _buildPreview;
    private readonly string _previewCaption;

    /// <summary>
    /// Diameter choices from the standard list, each paired with a label made of a prefix and the
    /// millimetre value.
    /// </summary>
    private readonly List<KeyValuePair<int, string>> _diameters = RebarTypeUtils.StandardDiametersMm
        .Select(a => new KeyValuePair<int, string>(a, $"ф{a}"))
        .ToList();

    private readonly List<KeyValuePair<MeshMajorDirection, string>> _majorDirections;

    public ICommand CreateCommand => _createCommand;
    public MeshRebarFormModel Strings => _strings;
    public MeshRebarSettings Settings { get => _settings; private set => _settings = value; }
    public bool IsWall => _kind == MeshRebarKind.Wall;
    public string Title => IsWall ? Strings.WallTitle : Strings.FloorTitle;
    public string Layer1 => IsWall ? Strings.WallLayer1 : Strings.FloorLayer1;
    public string Layer2 => IsWall ? Strings.WallLayer2 : Strings.FloorLayer2;
    public string Major => IsWall ? Strings.WallMajor : Strings.FloorMajor;
    public string Minor => IsWall ? Strings.WallMinor : Strings.FloorMinor;
    public string EdgeBars => IsWall ? Strings.WallEdgeBars : Strings.FloorEdgeBars;
    public string EdgeBarsHint => IsWall ? Strings.WallEdgeBarsHint : Strings.FloorEdgeBarsHint;

    public Func<MeshRebarSettings, Model3DGroup> BuildPreview => _buildPreview;
    public string PreviewCaption => _previewCaption;
    public List<KeyValuePair<int, string>> Diameters => _diameters;
    public List<KeyValuePair<MeshMajorDirection, string>> MajorDirections => _majorDirections;

    public MeshRebarViewModel(MeshRebarKind kind, Func<MeshRebarSettings, Model3DGroup> buildPreview, string previewCaption)
    {
        _kind = kind;
        _buildPreview = buildPreview;
        _previewCaption = previewCaption;
        // Built in the constructor rather than at declaration because a field initializer cannot
        // read the instance's Strings.
        _majorDirections = new List<KeyValuePair<MeshMajorDirection, string>>
        {
            new(MeshMajorDirection.LongestEdge, Strings.MajorDirectionLongestEdge),
            new(MeshMajorDirection.ProjectX, Strings.MajorDirectionX),
            new(MeshMajorDirection.ProjectY, Strings.MajorDirectionY)
        };
        _createCommand = new RelayCommand<Window>(Create);
        // Load runs last so saved settings replace the defaults from the field initializer. A
        // missing or unreadable file leaves the defaults in place.
        Load();
    }

    /// <summary>
    /// Command handler; the window arrives as the command parameter. Invalid input shows a warning
    /// and leaves the window open with nothing saved.
    /// </summary>
    private void Create(Window a)
    {
        if (!IsValid())
        {
            BsDialog.Warn(Strings.InvalidValues, Title);
            return;
        }

        // Save is called only from here, after validation has passed.
        Save();

        a.DialogResult = true;
        a.Close();
    }

    /// <summary>
    /// Valid when at least one of the four layer directions is active, every active direction has a
    /// positive spacing, and both edge spacing and leg length are positive if edge bars are on.
    /// Inactive directions may hold any spacing. For example, all four directions off fails, while
    /// one active at 200 with the others off at 0 passes.
    /// </summary>
    public bool IsValid()
    {
        MeshDirectionSettings[] directions =
        [
            Settings.Layer1Major, Settings.Layer1Minor, Settings.Layer2Major, Settings.Layer2Minor
        ];

        if (!directions.Any(a => a.Active) || directions.Any(a => a.Active && a.SpacingMm <= 0))
        {
            return false;
        }

        if (Settings.EdgeBarsActive && (Settings.EdgeSpacingMm <= 0 || Settings.EdgeLegLengthMm <= 0))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads the kind-specific JSON file. IO or deserialization errors are swallowed and a null
    /// result is ignored, so in either case Settings keeps its current value.
    /// </summary>
    private void Load()
    {
        try
        {
            string path = StringExtensions.SaveSettingJsonPath(FormName + _kind);

            if (!System.IO.File.Exists(path))
                return;

            MeshRebarSettings settings = JsonSerializer.Deserialize<MeshRebarSettings>(System.IO.File.ReadAllText(path));

            if (settings.IsNotNull())
            {
                Settings = settings;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Writes the whole settings object as JSON to the kind-specific path. Any failure is
    /// swallowed, so the window still closes.
    /// </summary>
    private void Save()
    {
        try
        {
            System.IO.File.WriteAllText(StringExtensions.SaveSettingJsonPath(FormName + _kind), JsonSerializer.Serialize(Settings));
        }
        catch (Exception)
        {
        }
    }
}
