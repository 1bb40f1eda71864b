/*
 * Runs the foundation rebar dialog: it picks which foundation kinds to show, supplies the option
 * lists for its combo boxes, validates the entered settings and saves them as JSON. The
 * constructor stores the caller's preview builder, caption and optional section describer, turns
 * the kinds collection into one Has… flag per kind, builds the labelled lists and then calls Load.
 * Load replaces the default Settings with the saved file only when it parses and every per-kind
 * part is present. The create command runs IsValid, which checks only the kinds shown. It then
 * calls Save and closes the window with DialogResult true, or warns and leaves the dialog open.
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
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.FoundationRebar.ViewModel;

public class FoundationRebarViewModel : BaseViewModel
{
    /// <summary>
    /// Load and Save both pass this name to SaveSettingJsonPath, so they read and write the same
    /// file for this form.
    /// </summary>
    private const string FormName = "frmFoundationRebar";
    
    private readonly ICommand _createCommand;
    private readonly FoundationRebarFormModel _strings = LanguageModel.Instance.ToolForm.FoundationRebarForm;
    private readonly MeshRebarFormModel _meshStrings = LanguageModel.Instance.ToolForm.MeshRebarForm;
    private FoundationRebarSettings _settings = new();
    private string _title = LanguageModel.Instance.ToolForm.FoundationRebarForm.Title;

    private readonly Func<FoundationRebarSettings, Model3DGroup> _buildPreview;
    private readonly string _previewCaption;
    private readonly bool _hasFootings;
    private readonly bool _hasStrips;
    private readonly bool _hasBeams;
    private readonly bool _hasPiles;
    private readonly bool _hasSlabs;

    /// <summary>
    /// Each standard diameter becomes a value/label pair, for example 16 becomes (16, "ф16").
    /// </summary>
    private readonly List<KeyValuePair<int, string>> _diameters = RebarTypeUtils.StandardDiametersMm
        .Select(a => new KeyValuePair<int, string>(a, $"ф{a}"))
        .ToList();

    private readonly List<KeyValuePair<MeshMajorDirection, string>> _majorDirections;

    private readonly List<KeyValuePair<PileTieStyle, string>> _pileTieStyles;

    private readonly Func<FoundationRebarSettings, List<TieSection>> _describeSections;
    

    public ICommand CreateCommand => _createCommand;
    public FoundationRebarFormModel Strings => _strings;
    public MeshRebarFormModel MeshStrings => _meshStrings;
    /// <summary>
    /// Only Load replaces this object; the dialog edits it in place.
    /// </summary>
    public FoundationRebarSettings Settings { get => _settings; private set => _settings = value; }
    public string Title { get => _title; set => _title = value; }

    public Func<FoundationRebarSettings, Model3DGroup> BuildPreview => _buildPreview;
    public string PreviewCaption => _previewCaption;
    public bool HasFootings => _hasFootings;
    public bool HasStrips => _hasStrips;
    public bool HasBeams => _hasBeams;
    public bool HasPiles => _hasPiles;
    public bool HasSlabs => _hasSlabs;
    /// <summary>
    /// Always false, so the solid-view option is reported as unsupported here.
    /// </summary>
    public bool SolidInViewSupported => false;
    public List<KeyValuePair<int, string>> Diameters => _diameters;
    public List<KeyValuePair<MeshMajorDirection, string>> MajorDirections => _majorDirections;
    public List<KeyValuePair<PileTieStyle, string>> PileTieStyles => _pileTieStyles;
    public Func<FoundationRebarSettings, List<TieSection>> DescribeSections => _describeSections;
    
    public FoundationRebarViewModel(
                                    Func<FoundationRebarSettings, Model3DGroup> buildPreview,
                                    string previewCaption,
                                    ICollection<FoundationKind> kinds,
                                    Func<FoundationRebarSettings, List<TieSection>> describeSections = null)

    {
        // describeSections may be null because its parameter defaults to null; it is stored as
        // given.
        _describeSections = describeSections;
        _buildPreview = buildPreview;
        _previewCaption = previewCaption;
        // Each flag is a membership test, so listing a kind twice changes nothing and a kind left
        // out hides its settings and skips its checks in IsValid.
        _hasFootings = kinds.Contains(FoundationKind.Footing);
        _hasStrips = kinds.Contains(FoundationKind.Strip);
        _hasBeams = kinds.Contains(FoundationKind.Beam);
        _hasPiles = kinds.Contains(FoundationKind.Pile);
        _hasSlabs = kinds.Contains(FoundationKind.Slab);
        _pileTieStyles = new List<KeyValuePair<PileTieStyle, string>>
        {
            new(PileTieStyle.Spiral, Strings.TieStyleSpiral),
            new(PileTieStyle.Hoops, Strings.TieStyleHoops)
        };
        _majorDirections = new List<KeyValuePair<MeshMajorDirection, string>>
        {
            new(MeshMajorDirection.LongestEdge, MeshStrings.MajorDirectionLongestEdge),
            new(MeshMajorDirection.ProjectX, MeshStrings.MajorDirectionX),
            new(MeshMajorDirection.ProjectY, MeshStrings.MajorDirectionY)
        };
        // The command gets the dialog window as its parameter, which Create needs to set the
        // result and close.
        _createCommand = new RelayCommand<Window>(Create);
        // Runs last, so a saved file replaces the defaults created by the field initializer.
        Load();
    }
    
    /// <summary>
    /// Invalid input only shows a warning and keeps the window open; Save runs only after IsValid
    /// passes.
    /// </summary>
    private void Create(Window a)
    {
        if (!IsValid())
        {
            BsDialog.Warn(Strings.InvalidValues, Strings.Title);
            return;
        }

        Save();

        // The caller sees true only on this path; closing the window any other way skips Save.
        a.DialogResult = true;
        a.Close();
    }

    /// <summary>
    /// Checks each shown kind in turn and returns false at the first broken rule, so a hidden
    /// kind's values are never checked.
    /// </summary>
    public bool IsValid()
    {
        // An inactive direction always passes; for example, Active false with SpacingMm 0 is
        // accepted, while Active true with 0 fails.
        Func<MeshDirectionSettings, bool> activeSpacingInvalid = a => a.Active && a.SpacingMm <= 0;

        if (HasFootings)
        {
            FootingRebarSettings h = Settings.Footing;

            MeshDirectionSettings[] directions =
            [
                h.BottomLong, h.BottomShort, h.TopLong, h.TopShort
            ];

            if (directions.Any(activeSpacingInvalid))
            {
                return false;
            }

            // Zero legs are allowed, which matches the TopLegMm default of 0.
            if (h.BottomLegMm < 0 || h.TopLegMm < 0)
            {
                return false;
            }

            // The count is checked only while side ties are on, so a count of 0 with ties off
            // still passes.
            if (h.SideTiesActive)
            {
                if (h.SideTieCount < 1 || h.SideTieCount > 20)
                {
                    return false;
                }
            }
        }

        if (HasStrips)
        {
            StripRebarSettings t = Settings.Strip;

            MeshDirectionSettings[] directions =
            [
                t.Transverse, t.Longitudinal, t.TopLongitudinal
            ];

            if (directions.Any(activeSpacingInvalid))
            {
                return false;
            }

            if (t.TransverseLegMm < 0)
            {
                return false;
            }
        }

        if (HasBeams)
        {
            FoundationBeamRebarSettings b = Settings.Beam;

            // Bar counts from 0 to 20 are accepted, so a beam may have no bottom or top bars, but
            // stirrup spacing must be above zero.
            if (b.BottomCount < 0 || b.BottomCount > 20 || b.TopCount < 0 || b.TopCount > 20)
            {
                return false;
            }

            if (b.StirrupSpacingMm <= 0)
            {
                return false;
            }
        }

        if (HasPiles)
        {
            PileRebarSettings p = Settings.Pile;

            if (p.BarSpacingMm <= 0)
            {
                return false;
            }

            if (p.MinBarCount < 1 || p.MinBarCount > 60)
            {
                return false;
            }

            // Both tie spacings must be positive, even when the pile uses the other tie style or
            // has no head zone.
            if (p.TieSpacingMm <= 0 || p.HeadTieSpacingMm <= 0)
            {
                return false;
            }

            if (p.SpiralFinishingTurns < 0 || p.SpiralFinishingTurns > 5)
            {
                return false;
            }

            // Zero is allowed for these lengths; only negative values fail.
            if (p.HeadZoneMm < 0 || p.ProjectionMm < 0 || p.MicropileMaxMm < 0)
            {
                return false;
            }
        }

        if (HasSlabs)
        {
            MeshRebarSettings s = Settings.Slab;

            MeshDirectionSettings[] directions =
            [
                s.Layer1Major, s.Layer1Minor, s.Layer2Major, s.Layer2Minor
            ];

            // A slab needs at least one active direction across both layers; with all four
            // inactive there would be no mesh to place.
            if (!directions.Any(a => a.Active))
            {
                return false;
            }

            if (directions.Any(activeSpacingInvalid))
            {
                return false;
            }

            // Edge spacing and leg length must be above zero only while edge bars are on.
            if (s.EdgeBarsActive)
            {
                if (s.EdgeSpacingMm <= 0 || s.EdgeLegLengthMm <= 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Any failure, such as a missing file, malformed JSON or a read error, leaves the default
    /// settings in place with no message.
    /// </summary>
    private void Load()
    {
        try
        {
            string path = StringExtensions.SaveSettingJsonPath(FormName);
            
            if (!System.IO.File.Exists(path))
                return;
            
            // Properties missing from the JSON keep their field-initializer defaults, but an
            // explicit null replaces a sub-object with null, which is why each part is checked
            // next.
            FoundationRebarSettings settings = JsonSerializer.Deserialize<FoundationRebarSettings>(System.IO.File.ReadAllText(path));
            
            if (settings.IsNotNull() 
                && settings.Footing is not null 
                && settings.Strip is not null 
                && settings.Beam is not null 
                && settings.Pile is not null 
                && settings.Slab is not null)
            {
                Settings = settings;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Writes all of Settings, including kinds the dialog did not show, so their values carry over
    /// to the next run. A failed write is ignored and Create still closes the dialog.
    /// </summary>
    private void Save()
    {
        try
        {
            System.IO.File.WriteAllText(StringExtensions.SaveSettingJsonPath(FormName), JsonSerializer.Serialize(Settings));
        }
        catch (Exception)
        {
        }
    }
}
